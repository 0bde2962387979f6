using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// A fresh game in this process, driven through the Player's Host. The game keeps static state
/// (Global.Init runs once, static instances), so the Player, the game and the engine stand-in are
/// loaded anew in a load context of their own for each game: every game starts as a new process would.
/// Its types are reached by name (Static, SetStatic) and its objects through dynamic.
/// </summary>
public sealed class FreshGame
{
	sealed class Context : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			bool own = name.Name == "Player" || name.Name == "Game" || name.Name == "UnityEngine";
			return own ? LoadFromAssemblyPath(path) : null;
		}
	}

	readonly Assembly[] assemblies;

	/// <summary>
	/// Starts the game (the Loader scene) with these preference and cloud files, after the optional
	/// set-up (e.g. of the engine's statics).
	/// </summary>
	public FreshGame(string prefsPath, string cloudPath, Action<FreshGame> setUp = null)
	{
		Context context = new Context();
		Assembly player = context.LoadFromAssemblyName(new AssemblyName("Player"));
		assemblies = new Assembly[]
		{
			player, context.LoadFromAssemblyName(new AssemblyName("Game")), context.LoadFromAssemblyName(new AssemblyName("UnityEngine"))
		};
		setUp?.Invoke(this);
		Host("Start", prefsPath, cloudPath);
	}

	public void Step(float seconds)
	{
		Host("Step", seconds);
	}

	public void Tap(string name, int n = 1)
	{
		Host("Tap", name, n);
	}

	public void Drag(string name, float dx, float dy)
	{
		Host("Drag", name, dx, dy);
	}

	public void Release()
	{
		Host("Release");
	}

	public void Back()
	{
		Host("Back");
	}

	public void Pause(bool paused)
	{
		Host("Pause", paused);
	}

	public string Screen()
	{
		return (string)Host("Screen");
	}

	public void Quit()
	{
		Host("Quit");
	}

	/// <summary>
	/// A static field or property of a type of the game, the Player or the engine (by full name).
	/// </summary>
	public dynamic Static(string type, string member)
	{
		Type t = Type(type);
		FieldInfo field = t.GetField(member);
		return field != null ? field.GetValue(null) : t.GetProperty(member).GetValue(null);
	}

	public void SetStatic(string type, string member, object value)
	{
		Type t = Type(type);
		FieldInfo field = t.GetField(member);
		if (field != null)
			field.SetValue(null, value);
		else
			t.GetProperty(member).SetValue(null, value);
	}

	/// <summary>
	/// Calls a public static method of a type of the game (the overload with that many arguments).
	/// </summary>
	public dynamic Call(string type, string method, params object[] args)
	{
		MethodInfo m = Array.Find(Type(type).GetMethods(), x => x.Name == method && x.GetParameters().Length == args.Length);
		try
		{
			return m.Invoke(null, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	/// <summary>
	/// A new object of a type of the game.
	/// </summary>
	public dynamic New(string type, params object[] args)
	{
		return Activator.CreateInstance(Type(type), args);
	}

	/// <summary>
	/// The exceptions thrown by the game's callbacks so far.
	/// </summary>
	public int ExceptionCount
	{
		get { return Static("UnityEngine.Engine", "Exceptions").Count; }
	}

	/// <summary>
	/// A type of the game, the Player or the engine by full name.
	/// </summary>
	public Type Type(string name)
	{
		foreach (Assembly a in assemblies)
		{
			Type t = a.GetType(name);
			if (t != null)
				return t;
		}
		throw new ArgumentException("no type " + name);
	}

	object Host(string method, params object[] args)
	{
		try
		{
			return Type("Host").GetMethod(method).Invoke(null, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}
}
