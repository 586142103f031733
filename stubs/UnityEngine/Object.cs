// Stand-in for Unity's Object (UnityEngine): names, "fake null" after destruction, Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		// A destroyed Object compares equal to null, as in Unity.
		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Memberwise copy used by Instantiate for assets (materials, textures...).
		internal virtual Object CloneAsset()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			Object clone;
			GameObject go = original as GameObject;
			if (go != null)
				clone = CloneHierarchy(go);
			else if (original is Component)
				clone = CloneHierarchy(((Component)original).gameObject).GetComponent(original.GetType());
			else {
				clone = original.CloneAsset();
				clone.name = original.name + "(Clone)";
			}
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		// Copies the hierarchy, its components and their fields (all but [NonSerialized] ones; arrays, lists and
		// dictionaries are copied too); references into the original hierarchy are
		// pointed at the copies; then the copies are awoken.
		static GameObject CloneHierarchy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> clones = new List<Component>();
			GameObject root = CloneObject(original, null, map, clones);
			root.name = original.name + "(Clone)";
			foreach (Component c in clones)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false))
							f.SetValue(c, Remap(f.GetValue(c), map));
			root.AwakeTree();
			return root;
		}

		static GameObject CloneObject(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> clones)
		{
			GameObject go = new GameObject(original.name);
			go.activeSelfField = original.activeSelfField;
			Transform from = original.transform;
			Transform to = go.transform;
			to.parent = parent;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[original] = go;
			map[from] = to;
			foreach (Component c in original.components) {
				if (c is Transform)
					continue;
				Component copy = go.AddComponentUnawoken(c.GetType());
				// Copies every instance field declared from the component's type up to Component,
				// private ones included, unless it is [NonSerialized]. Unity's Instantiate skips
				// private fields without [SerializeField] and does not copy dictionaries, leaving
				// both as the new component's initializers set them.
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false))
							f.SetValue(copy, f.GetValue(c));
				map[c] = copy;
				clones.Add(copy);
			}
			for (int i = 0; i < from.childCount; i++)
				CloneObject(from.GetChild(i).gameObject, to, map, clones);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) {
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : value;
			}
			Array array = value as Array;
			if (array != null && array.Rank == 1) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value == null ? null : value.GetType();
			if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in (IDictionary)value)
					copy[e.Key] = Remap(e.Value, map);
				return copy;
			}
			if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			EngineLoop.pendingDestroys.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null)
				return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			// The flag is set on any GameObject, child or root; Unity's DontDestroyOnLoad works
			// only for root GameObjects and logs a warning otherwise.
			if (go != null)
				go.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.SceneObjects()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				typed.SetValue(found[i], i);
			return (Object[])typed;
		}
	}
}
