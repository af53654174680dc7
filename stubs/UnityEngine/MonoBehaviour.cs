// Stand-in for Unity's MonoBehaviour and coroutines (Coroutine, YieldInstruction, WaitForSeconds, AsyncOperation).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Engine bookkeeping (never copied by Instantiate).
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			foreach (MethodInfo m in Lifecycle.Methods(GetType(), methodName))
			{
				int n = m.GetParameters().Length;
				if (n > 1) continue;
				var routine = Lifecycle.Invoke(this, m, n == 1 ? new[] { value } : null) as IEnumerator;
				return routine == null ? null : Coroutine.Start(this, routine, methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Coroutine.running) if (c.owner == this && c.routine == routine) c.done = true; }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Coroutine.running) if (c.owner == this && c.methodName == methodName) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction { }

	// A running coroutine: resumed by EngineLoop once what it yielded is satisfied.
	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		int yieldFrame;
		float resumeAt;
		Coroutine waitFor;
		WWW waitWww;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.inScene || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running)
				if (c.owner == (object)owner) c.done = true;
		}

		void Advance()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (System.Exception e)
			{
				done = true;
				Debug.LogException(e);
				return;
			}
			object y = routine.Current;
			yieldFrame = Time.frameCount;
			waitFor = null;
			waitWww = null;
			resumeAt = 0;
			// Any other yielded value, an AsyncOperation included, only waits for the next frame
			// here, while Unity holds the coroutine on an AsyncOperation until the operation is
			// done.
			if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			else if (y is Coroutine c) waitFor = c;
			else if (y is IEnumerator nested) waitFor = Start(owner, nested, null);
			else if (y is WWW www) waitWww = www;
		}

		bool Ready => Time.frameCount > yieldFrame && Time.time >= resumeAt
			&& (waitFor == null || waitFor.done) && (waitWww == null || waitWww.isDone);

		// One pass per frame: resume every coroutine whose wait is over; drop the finished and orphaned ones.
		internal static void ResumeAll()
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				MonoBehaviour b = co.owner;
				if (b.destroyed || b.go == null || !b.go.inScene || !b.go.activeInHierarchy) { co.done = true; continue; }
				if (co.Ready) co.Advance();
			}
			running.RemoveAll(c => c.done);
		}
	}
}
