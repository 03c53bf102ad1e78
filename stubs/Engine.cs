// Not engine API: the frame driver of the stand-in engine in UnityEngine.cs, which the example
// and the tests call to do the engine's part. It holds the running scene, builds scenes with the
// builders registered for their index, and runs frames: OnEnable, Start, FixedUpdate and Update,
// then Invoke timers, coroutines and LeanTween's tweens on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>Slack for float timers, far below one frame.</summary>
		internal const float Epsilon = 0.0001f;

		/// <summary>Every object of the running scene, in the order they were made.</summary>
		public static readonly List<GameObject> Scene = new List<GameObject>();
		public static bool Quitted;
		internal static int pending = -1;
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static bool building;

		class Routine
		{
			public IEnumerator body;
			public float wait;
		}

		public static IEnumerable<KeyValuePair<string, int>> Saves { get { return PlayerPrefs.saved; } }

		public static void Register(int index, Action builder)
		{
			builders[index] = builder;
		}

		/// <summary>Drops the running scene and builds the scene of that index now.</summary>
		public static void Load(int index)
		{
			pending = -1;
			Scene.Clear();
			routines.Clear();
			LeanTween.tweens.Clear();
			building = true;
			builders[index]();
			building = false;
			foreach (GameObject go in Scene.ToArray())
			{
				if (go.transform.parent == null)
				{
					Enable(go);
				}
			}
		}

		/// <summary>One frame of that many seconds, before timeScale.</summary>
		public static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Routine[] due = routines.ToArray();
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.started && Live(script))
				{
					script.started = true;
					if (Call(script, "Start") is IEnumerator routine)
					{
						StartCoroutine(routine);
					}
				}
			}
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.started && Live(script))
				{
					Call(script, "FixedUpdate");
					Call(script, "Update");
				}
			}
			foreach (Routine routine in due)
			{
				routine.wait -= Time.deltaTime;
				if (routine.wait <= Epsilon)
				{
					Step(routine);
				}
			}
			LeanTween.Advance(Time.deltaTime);
			if (pending >= 0)
			{
				Load(pending);
			}
		}

		/// <summary>OnEnable for the scripts of an object that has become active, and of its active children.</summary>
		internal static void Enable(GameObject go)
		{
			if (building || !go.activeInHierarchy || !Scene.Contains(go))
			{
				return;
			}
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour script && script.enabled)
				{
					Call(script, "OnEnable");
				}
			}
			for (int i = 0; i < go.transform.childCount; i++)
			{
				Enable(go.transform.GetChild(i).gameObject);
			}
		}

		/// <summary>Runs the routine to its first yield now, as the engine does.</summary>
		internal static void StartCoroutine(IEnumerator body)
		{
			Routine routine = new Routine { body = body };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			try
			{
				if (routine.body.MoveNext())
				{
					routine.wait = routine.body.Current is WaitForSeconds seconds ? seconds.seconds : 0;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e, "coroutine");
			}
			routines.Remove(routine);
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in Scene.ToArray())
			{
				foreach (Component component in go.components)
				{
					if (component is MonoBehaviour script)
					{
						scripts.Add(script);
					}
				}
			}
			return scripts;
		}

		static bool Live(MonoBehaviour script)
		{
			return script.enabled && script.gameObject.activeInHierarchy;
		}

		internal static bool Has(MonoBehaviour script, string methodName)
		{
			return Array.Exists(script.GetType().GetMethods(Flags), m => m.Name == methodName);
		}

		/// <summary>Calls a callback by name, public or not; an exception is printed and play goes on.</summary>
		internal static object Call(MonoBehaviour script, string methodName, object value = null)
		{
			try
			{
				MethodInfo method = script.GetType().GetMethod(methodName, Flags);
				if (method == null)
				{
					return null;
				}
				return method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (Exception e)
			{
				Report(e is TargetInvocationException ? e.InnerException : e, script.GetType().Name + "." + methodName);
				return null;
			}
		}

		static void Report(Exception e, string where)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
		}
	}
}
