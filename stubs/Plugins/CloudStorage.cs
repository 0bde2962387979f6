// Stand-in for the cloud save service: a key-value text file, one escaped "key<TAB>value" line each.
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class CloudStorage
{
	public static string FilePath = "cloud.txt";

	public static void Save(string key, string value)
	{
		Dictionary<string, string> entries = ReadAll();
		entries[key] = value;
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, string> entry in entries)
		{
			text.Append(Escape(entry.Key)).Append('\t').Append(Escape(entry.Value)).Append('\n');
		}
		File.WriteAllText(FilePath, text.ToString());
	}

	// Returns null when the key was never saved.
	public static string Load(string key)
	{
		string value;
		return ReadAll().TryGetValue(key, out value) ? value : null;
	}

	private static Dictionary<string, string> ReadAll()
	{
		Dictionary<string, string> entries = new Dictionary<string, string>();
		if (File.Exists(FilePath))
		{
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab >= 0)
				{
					entries[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			}
		}
		return entries;
	}

	private static string Escape(string text)
	{
		return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	private static string Unescape(string text)
	{
		StringBuilder result = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\\' && i + 1 < text.Length)
			{
				c = text[++i];
				c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
			}
			result.Append(c);
		}
		return result.ToString();
	}
}
