// Stand-in for Unity's yield instructions (UnityEngine): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Finished at once: the stand-in has nothing to load or unload in the background.
	public class AsyncOperation : YieldInstruction
	{
	}

	// A running coroutine; it stops when its MonoBehaviour is destroyed.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		IEnumerator routine;
		internal bool done;
		internal bool waitEndOfFrame;
		int waitFrame;
		float resumeAt;
		Coroutine waitCoroutine;
		internal WWW waitWWW;
		Coroutine waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// True when the current yield value lets the routine go on in this frame's coroutine pass.
		internal bool Ready()
		{
			if (done || owner == null || waitEndOfFrame || waitCoroutine != null)
				return false;
			if (waitWWW != null)
				return waitWWW.isDone;
			return EngineLoop.frameCount > waitFrame && EngineLoop.time >= resumeAt;
		}

		internal void Advance()
		{
			if (done)
				return;
			if (owner == null) {
				done = true;
				return;
			}
			waitCoroutine = null;
			waitWWW = null;
			resumeAt = 0f;
			waitFrame = EngineLoop.frameCount;
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				Finish();
				return;
			}
			object current = routine.Current;
			if (current is WaitForSeconds)
				resumeAt = EngineLoop.time + ((WaitForSeconds)current).seconds;
			else if (current is WaitForEndOfFrame)
				waitEndOfFrame = true;
			else if (current is WWW)
				waitWWW = (WWW)current;
			else if (current is Coroutine)
				WaitFor((Coroutine)current);
			else if (current is IEnumerator)
				WaitFor(EngineLoop.StartCoroutine(owner, (IEnumerator)current));
		}

		void WaitFor(Coroutine other)
		{
			if (other.done)
				return;
			waitCoroutine = other;
			other.waiter = this;
		}

		// A coroutine waiting on this one goes on at once.
		void Finish()
		{
			done = true;
			if (waiter != null && waiter.waitCoroutine == this)
				waiter.Advance();
		}
	}
}
