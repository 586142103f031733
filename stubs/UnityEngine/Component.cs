// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): magic methods, coroutines, Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }

		internal override string GetName() { return gameObjectField.name; }
		internal override void SetName(string value) { gameObjectField.name = value; }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }

		internal void CallAwake()
		{
			if (awoken)
				return;
			awoken = true;
			EngineLoop.CallMagic(this, "Awake");
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			// No OnDisable is called first; Unity calls OnDisable before OnDestroy for an enabled
			// component on an active object.
			if (awoken)
				EngineLoop.CallMagic(this, "OnDestroy");
			destroyed = true;
			gameObjectField.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			// Only stores the flag; Unity also calls OnEnable or OnDisable when this changes on an
			// active object.
			set { enabledField = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine);
		}

		// The named method (any access) must return an IEnumerator.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, false);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation(this, methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation(this, methodName, Time.time + time, repeatRate));
		}
	}
}
