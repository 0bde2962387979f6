using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds objects as a complete Unity scene holds them. A component's public references left unset
/// get a new child object named after the field (filled the same way), arrays get the size set for
/// their field name, windows start hidden, and each parameterless *Action method of the game's
/// classes gets a child button named after it that calls it.
/// </summary>
public class SceneFiller
{
	const int maxDepth = 8;
	const int clipSeconds = 90;

	// Types never made for an unset field: a data object or a link the code or the builder sets.
	static readonly HashSet<Type> notMade = new HashSet<Type>
	{
		typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Roller), typeof(CarData),
		typeof(TimeLockOverlay)		// spawned by the code from its prefab
	};

	// *Action methods that are not a button's: the back key's.
	static readonly HashSet<string> notButtons = new HashSet<string> { "EscapeButtonAction", "EscapeAction" };

	readonly Type buttonType;
	readonly Dictionary<string, int> arraySizes;
	readonly List<Type> path = new List<Type>();

	/// <param name="buttonType">the button for *Action methods (MenuButton in the menu, Button in the race)</param>
	/// <param name="arraySizes">array sizes by field name (others are empty)</param>
	public SceneFiller(Type buttonType, Dictionary<string, int> arraySizes)
	{
		this.buttonType = buttonType;
		this.arraySizes = arraySizes;
	}

	/// <summary>
	/// A new object named name under parent with a T, set by the caller first, then filled.
	/// </summary>
	public T Add<T>(Transform parent, string name, Action<T> set = null) where T : Component
	{
		T component = Child(name, parent).AddComponent<T>();
		if (set != null)
			set(component);
		Fill(component, false);
		return component;
	}

	/// <summary>
	/// A button named methodName under parent that calls methodName on control.
	/// </summary>
	public Component Button(MonoBehaviour control, string methodName, Transform parent, Type type = null)
	{
		Component button = Child(methodName, parent).AddComponent(type ?? buttonType);
		button.GetType().GetField("control").SetValue(button, control);
		button.GetType().GetField("methodToCall").SetValue(button, methodName);
		Fill(button, false);
		return button;
	}

	public static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// The first object named name below t (t included), or null.
	/// </summary>
	static Transform Find(Transform t, string name)
	{
		if (t.gameObject.name == name)
			return t;
		foreach (Transform child in t)
		{
			Transform found = Find(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	void Fill(Component c, bool inListItem)
	{
		inListItem |= c is ScrollListItem;
		path.Add(c.GetType());
		foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.IsInitOnly || field.DeclaringType.Assembly == typeof(Object).Assembly)
				continue;
			object value = field.GetValue(c);
			Type type = field.FieldType;
			if (type.IsArray)
			{
				if (value == null)
				{
					int size;
					arraySizes.TryGetValue(field.Name, out size);
					Array array = Array.CreateInstance(type.GetElementType(), size);
					for (int i = 0; i < size; i++)
						array.SetValue(Make(type.GetElementType(), field.Name + i, c.transform, inListItem), i);
					field.SetValue(c, array);
				}
			}
			else if (value == null || (value is Object o && o == null))
			{
				object made = Make(type, field.Name, c.transform, inListItem);
				if (made != null)
					field.SetValue(c, made);
			}
		}
		if (c is MonoBehaviour behaviour)
			AddButtons(behaviour, inListItem);
		if (c is Window)
			c.gameObject.SetActive(false);
		path.RemoveAt(path.Count - 1);
	}

	object Make(Type type, string name, Transform parent, bool inListItem)
	{
		if (type == typeof(Material))
			return new Material((Shader)null) { name = name };
		if (type == typeof(Sprite))
			return new Sprite { name = name };
		if (type == typeof(AudioClip))
			return AudioClip.Create(name, 44100 * clipSeconds, 1, 44100, false);
		if (type == typeof(GameObject) || type == typeof(Transform))
		{
			GameObject go = Child(name, parent);
			go.AddComponent<MeshRenderer>();
			return type == typeof(GameObject) ? go : go.transform;
		}
		if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || notMade.Contains(type)
			|| path.Contains(type) || path.Count >= maxDepth)
			return null;
		Component component = Child(name, parent).AddComponent(type);
		if (!(component is Renderer))
			component.gameObject.AddComponent<MeshRenderer>();	// what is seen has a renderer
		Fill(component, inListItem);
		return component;
	}

	void AddButtons(MonoBehaviour control, bool inListItem)
	{
		HashSet<string> done = new HashSet<string>();
		for (Type t = control.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name.EndsWith("Action") && !m.IsSpecialName && m.GetParameters().Length == 0
					&& !notButtons.Contains(m.Name) && !m.Name.StartsWith("Debug") && done.Add(m.Name)
					&& Find(control.transform, m.Name) == null)
				{
					Button(control, m.Name, control.transform, inListItem ? typeof(MenuRollerButton) : null);
				}
			}
		}
	}
}
