// Stand-in for the Unity engine: the object model. A destroyed object compares equal to null and tests false.
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Objects are destroyed at the end of the frame, as the engine does.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		/// <summary>
		/// A prefab is built anew by the builder that the start registered for it.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			if (prefab != null && prefab.prefabBuilder != null)
			{
				GameObject copy = Engine.Build(prefab.prefabBuilder);
				copy.name = prefab.name + "(Clone)";
				return copy;
			}
			throw new ArgumentException("Instantiate: not a prefab: " + original);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keptOnLoad = true;
		}
	}
}
