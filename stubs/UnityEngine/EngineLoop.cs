// Stand-in-only frame loop (no such class in Unity): the host calls Step/Run/RunUntil to play frames, Reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FixedStep = 1f / 30f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroys = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Task> requests = new List<Task>();
		internal static int frameCount;
		internal static float time;
		static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal float at;
			internal float repeatRate;

			internal Invocation(MonoBehaviour owner, string methodName, float at, float repeatRate)
			{
				this.owner = owner;
				this.methodName = methodName;
				this.at = at;
				this.repeatRate = repeatRate;
			}
		}

		// One frame: the keys pressed go down, Start, Update, invokes and coroutines, end-of-frame coroutines, destroys, level load; then time advances.
		public static void Step()
		{
			Input.NextFrame();
			foreach (MonoBehaviour b in LiveBehaviours())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) {
					b.started = true;
					CallMagic(b, "Start");
				}
			foreach (MonoBehaviour b in LiveBehaviours())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
					CallMagic(b, "Update");
			RunInvokes();
			WaitForDownloads();
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Ready())
					c.Advance();
			foreach (Coroutine c in coroutines.ToArray())
				if (c.waitEndOfFrame) {
					c.waitEndOfFrame = false;
					c.Advance();
				}
			while (pendingDestroys.Count > 0) {
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in batch)
					o.DestroyNow();
			}
			Application.LoadPendingLevel();
			coroutines.RemoveAll(c => c.done || c.owner == null);
			frameCount++;
			time += FixedStep;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
				Step();
		}

		// Steps until done() is true (checked before each frame); false if maxFrames passed first.
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (done())
					return true;
				Step();
			}
			return done();
		}

		// Destroys every object (scene objects and registered assets), forgets LevelLoaded handlers, sets time and level back to 0.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if ((object)go.transform.parent == null)
					go.DestroyNow();
			objects.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			Resources.Clear();
			Application.ResetLevel();
			frameCount = 0;
			time = 0f;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.isAsset && !go.destroyed)
					yield return go;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		// Stand-in only: a plug-in's request in flight, which frames wait on as on a WWW download.
		public static void WaitFor(Task request)
		{
			requests.Add(request);
		}

		// A frame that waits on a download lasts up to one step of real time, as a real frame would.
		static void WaitForDownloads()
		{
			requests.RemoveAll(t => t.IsCompleted);
			List<Task> pending = new List<Task>(requests);
			foreach (Coroutine c in coroutines)
				if (c.waitWWW != null && !c.waitWWW.isDone && c.owner != null)
					pending.Add(c.waitWWW.task);
			if (pending.Count > 0)
				Task.WaitAny(pending.ToArray(), (int)(FixedStep * 1000f));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray()) {
				while (inv.owner != null && inv.at <= time) {
					MethodInfo m = FindMethod(inv.owner.GetType(), inv.methodName, false);
					if (m == null) {
						Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
						invokes.Remove(inv);
						break;
					}
					Call(inv.owner, m, null);
					if (inv.repeatRate < 0f) {
						invokes.Remove(inv);
						break;
					}
					inv.at += Math.Max(inv.repeatRate, 0.0001f);
				}
				if (inv.owner == null)
					invokes.Remove(inv);
			}
		}

		// Most derived method of that name (any access); withOneParameter also accepts a method taking one argument.
		internal static MethodInfo FindMethod(Type type, string name, bool withOneParameter)
		{
			MethodInfo found;
			(Type, string) key = (type, name + (withOneParameter ? "/1" : ""));
			if (methodCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int count = m.GetParameters().Length;
					if (m.Name == name && (count == 0 || (withOneParameter && count == 1))) {
						found = m;
						break;
					}
				}
			methodCache[key] = found;
			return found;
		}

		// Calls Awake/Start/Update/OnDestroy if the component has one; an IEnumerator result runs as a coroutine.
		internal static void CallMagic(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, false);
			if (m == null)
				return;
			IEnumerator routine = Call(c, m, null) as IEnumerator;
			if (routine != null && c is MonoBehaviour)
				StartCoroutine((MonoBehaviour)c, routine);
		}

		// An exception thrown by a script is logged and the frame goes on, as in Unity.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			c.Advance();
			return c;
		}
	}
}
