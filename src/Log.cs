using UnityEngine;

/// <summary>
/// This is a wrapper class of UnityEngine.Debug class.
/// It has the same function prototype as the native Unity class.
/// Each function only forwards to UnityEngine.Debug
/// when the flag 'Globals.allowDebugLog' is true.
/// </summary>
public sealed class Log
{
   public static void Debug(object message)
   {
       // Every overload does nothing while Globals.allowDebugLog is false.
       if(Globals.allowDebugLog)
           UnityEngine.Debug.Log(message);
   }

   public static void Debug(object message, Object context)
   {
       // The context is accepted for signature parity but not forwarded. The Warning overload with
       // a context behaves the same way.
       if(Globals.allowDebugLog)	
           UnityEngine.Debug.Log(message);
   }

   public static void Warning(object message)
   {
       if(Globals.allowDebugLog)
           UnityEngine.Debug.LogWarning(message);
   }

   public static void Warning(object message, Object context)
   {
       if(Globals.allowDebugLog)	
           UnityEngine.Debug.LogWarning(message);
   }

   public static void Exception(System.Exception exception)
   {
       if(Globals.allowDebugLog)	
           UnityEngine.Debug.LogException(exception);
   }

   public static void Exception(System.Exception exception, Object context)
   {
       // Unlike Debug and Warning, the Exception and Error overloads pass the context through.
       if(Globals.allowDebugLog)	
           UnityEngine.Debug.LogException(exception, context);
   }

   public static void Error(object message)
   {
       if(Globals.allowDebugLog)
           UnityEngine.Debug.LogError(message);
   }

   public static void Error(object message, Object context)
   {
       if(Globals.allowDebugLog)
           UnityEngine.Debug.LogError(message, context);
   }

}
