using System.Globalization;

public static class Helper
{
	// Invariant digits with a space between thousands, for "n0" amounts: 1 400 000.
	public static NumberFormatInfo numberFormatter = CreateNumberFormatter();

	private static NumberFormatInfo CreateNumberFormatter()
	{
		NumberFormatInfo format = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
		format.NumberGroupSeparator = " ";
		return format;
	}

	// 1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st...
	public static string IntToOrdinal(int number)
	{
		string suffix = "th";
		if (number % 100 < 11 || number % 100 > 13)
		{
			switch (number % 10)
			{
				case 1: suffix = "st"; break;
				case 2: suffix = "nd"; break;
				case 3: suffix = "rd"; break;
			}
		}
		return number + suffix;
	}

	// m:ss, or h:mm:ss from an hour on: 0:05, 12:30, 1:05:09.
	public static string SecondsToTimeString(int seconds)
	{
		int hours = seconds / 3600;
		int minutes = seconds / 60 % 60;
		int rest = seconds % 60;
		if (hours > 0)
		{
			return string.Format("{0}:{1:00}:{2:00}", hours, minutes, rest);
		}
		return string.Format("{0}:{1:00}", minutes, rest);
	}
}
