// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (UnityEngine): static calls go by reflection to a registered stand-in class.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal Type type;

		// Lets go of the class; it can't be called after it.
		public void Dispose()
		{
			type = null;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)Invoke(methodName, args);
		}

		object Invoke(string methodName, object[] args)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.GetParameters().Length == args.Length) {
					try {
						return m.Invoke(null, args);
					} catch (TargetInvocationException e) {
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						throw;
					}
				}
			throw new Exception("AndroidJavaException: java.lang.NoSuchMethodError: no static method " + methodName + " with " + args.Length + " arguments in " + type.FullName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static Dictionary<string, Type> classes = new Dictionary<string, Type>();

		// Stand-in only: the type whose static methods answer for the Java class of that name.
		public static void Register(string className, Type type)
		{
			classes[className] = type;
		}

		public AndroidJavaClass(string className)
		{
			if (!classes.TryGetValue(className, out type))
				throw new Exception("AndroidJavaException: java.lang.ClassNotFoundException: " + className + " (no stand-in registered)");
		}
	}
}
