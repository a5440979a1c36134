// Stand-in for Unity's player loop and Time. Stand-in-only members (StandIn) let the host and the
// tests run one frame at a time and clear the world between tests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		internal static double now;
		internal static double realNow;
		public static float time => (float)now;
		public static float timeSinceLevelLoad => (float)now;
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup => (float)realNow;
	}

	/// <summary>Stand-in-only: runs the player loop for the host and the tests.</summary>
	public static class StandIn
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float rate;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		public const float frameTime = 1f / 60f;
		private static double fixedTimeLeft;
		public static bool quitCalled;

		public static IEnumerable<GameObject> AllObjects() => Tree(roots.Select(g => g.transform));

		/// <summary>These transforms' objects and all below them, depth first.</summary>
		internal static IEnumerable<GameObject> Tree(IEnumerable<Transform> tops)
		{
			Stack<Transform> open = new Stack<Transform>(tops.Reverse());
			while(open.Count > 0)
			{
				Transform t = open.Pop();
				yield return t.gameObject;
				for(int i = t.children.Count - 1; i >= 0; i--) open.Push(t.children[i]);
			}
		}

		/// <summary>One frame of 1/60 s real time: Start for new behaviours, FixedUpdate every 0.02 s of
		/// scaled time, Update, due invokes, coroutines; then the input of this frame is cleared.</summary>
		public static void RunFrame()
		{
			Time.realNow += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			fixedTimeLeft += Time.deltaTime;

			foreach(MonoBehaviour behaviour in Running().Where(b => !b.started).ToList())
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			for(; fixedTimeLeft >= 0.02 - 1e-9; fixedTimeLeft -= 0.02)
			{
				foreach(MonoBehaviour behaviour in Running().ToList()) behaviour.Call("FixedUpdate");
			}
			foreach(MonoBehaviour behaviour in Running().ToList())
			{
				if(behaviour.started) behaviour.Call("Update");
			}
			foreach(Invocation invocation in invokes.ToList())
			{
				if(!invokes.Contains(invocation) || invocation.due > Time.now + 1e-6) continue;
				if(invocation.rate > 0f) invocation.due += invocation.rate;
				else invokes.Remove(invocation);
				invocation.target.Call(invocation.method);
			}
			foreach(MonoBehaviour behaviour in Running().ToList())
			{
				foreach(var routine in behaviour.coroutines.ToList())
				{
					if(behaviour.coroutines.Contains(routine) && !routine.MoveNext()) behaviour.coroutines.Remove(routine);
				}
			}
			Input.Clear();
		}

		static IEnumerable<MonoBehaviour> Running() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled);

		/// <summary>Clears the world for a test: objects, invokes, time, input and the prefs held in memory.</summary>
		public static void ResetWorld()
		{
			roots.Clear();
			invokes.Clear();
			Time.now = 0;
			Time.timeScale = 1f;
			fixedTimeLeft = 0;
			quitCalled = false;
			Input.Clear();
			PlayerPrefs.UseFile(null);
		}
	}
}
