// Stand-in for the Unity engine: components, behaviours and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public Renderer renderer
		{
			get { return go.GetComponent<Renderer>(); }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					if (this is MonoBehaviour mb)
						Engine.Refresh(mb);
				}
			}
		}
	}

	public enum Space
	{
		Self
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		/// <summary>
		/// A new parent keeps the local values; activity follows the new parent.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				// Unity's setter instead keeps the world position and recomputes the local values.
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				Engine.ActivityChanged(gameObject);
			}
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		/// <summary>
		/// World position: the parents' positions added up (no rotation or scale applied).
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void Rotate(float x, float y, float z)
		{
			// Adds the angles raw: 350 plus 20 stays 370, where Unity's quaternion-based rotation
			// reads back as 10.
			localEulerAngles += new Vector3(x, y, z);
		}
	}
}
