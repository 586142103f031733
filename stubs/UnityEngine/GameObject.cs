// Stand-in for Unity's GameObject (UnityEngine): components, active state, Find and SendMessage; draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool dontDestroyOnLoad;
		// An asset (a prefab registered with Resources.Register) is not part of the scene.
		internal bool isAsset;
		Transform transformField;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transformField = new Transform();
			transformField.gameObjectField = this;
			components.Add(transformField);
			EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return transformField; } }

		public bool activeSelf { get { return activeSelfField; } }

		internal bool activeInHierarchy
		{
			get {
				Transform parent = transformField.parent;
				return activeSelfField && ((object)parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			activeSelfField = value;
			if (value && activeInHierarchy)
				AwakeTree();
		}

		// Calls Awake on the components of active objects in this hierarchy that have not had it yet.
		internal void AwakeTree()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				c.CallAwake();
			foreach (Transform child in transformField.children.ToArray())
				child.gameObject.AwakeTree();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentUnawoken(componentType);
			if (activeInHierarchy)
				c.CallAwake();
			return c;
		}

		internal Component AddComponentUnawoken(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		// Searches this object and its children, active objects only, as Unity does by default.
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found)
		{
			if (!activeSelfField)
				return;
			foreach (Component c in components)
				if (c is T)
					found.Add((T)(object)c);
			foreach (Transform child in transformField.children)
				child.gameObject.CollectInChildren(found);
		}

		// Calls the named method (any access) on every MonoBehaviour of this object, with value when it takes a parameter.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				MethodInfo m = EngineLoop.FindMethod(c.GetType(), methodName, true);
				if (m == null)
					continue;
				received = true;
				EngineLoop.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by a path "a/b" (a leading "/" means a root object).
		public static GameObject Find(string name)
		{
			string first = name;
			string rest = null;
			bool rootOnly = name.StartsWith("/");
			if (rootOnly)
				name = name.Substring(1);
			int slash = name.IndexOf('/');
			first = slash < 0 ? name : name.Substring(0, slash);
			if (slash >= 0)
				rest = name.Substring(slash + 1);
			foreach (GameObject go in EngineLoop.SceneObjects()) {
				if (go.name != first || !go.activeInHierarchy)
					continue;
				if (rootOnly && (object)go.transform.parent != null)
					continue;
				if (rest == null)
					return go;
				Transform t = go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			foreach (Transform child in transformField.children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray())
				c.DestroyNow();
			destroyed = true;
			transformField.parent = null;
			EngineLoop.objects.Remove(this);
		}
	}
}
