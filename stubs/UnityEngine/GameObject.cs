// Stand-in for the Unity engine: game objects, their components and activity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Func<GameObject> prefabBuilder;		// set on prefab assets only
		internal bool keptOnLoad;
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.Register(this);
		}

		internal GameObject(string name, Func<GameObject> builder)
		{
			this.name = name;
			prefabBuilder = builder;
			Attach(new Transform());
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return active && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				Engine.ActivityChanged(this);
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			// Unity refuses to add a second Transform and logs an error. This stub attaches any
			// Component type, a second Transform included.
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			Engine.ComponentAdded(component);
			return component;
		}

		void Attach(Component component)
		{
			component.go = this;
			components.Add(component);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.gameObject.components)
			{
				if (c is T match)
					found.Add(match);
			}
			foreach (Transform child in t.children)
				Collect(child, includeInactive, found);
		}

		/// <summary>
		/// Calls the named method, private ones too, on every script of this object; an inactive
		/// object gets no messages.
		/// </summary>
		public void SendMessage(string methodName)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && Engine.Call(mb, methodName))
					received = true;
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
	}
}
