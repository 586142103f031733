// Stand-in for Unity's Transform (UnityEngine): the object tree and local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentField;
		Quaternion rotation = Quaternion.identity;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// Re-parents; local values are kept (the stand-in has no world space).
		public Transform parent
		{
			get { return parentField; }
			set {
				if ((object)parentField != null)
					parentField.children.Remove(this);
				parentField = value;
				if ((object)value != null)
					value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Finds a child by name, or a descendant by a path "a/b".
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) {
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		// Old API: angle in radians.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			rotation = rotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
	}
}
