// Stand-in for the Unity engine's player loop (UnityEngine, UnityEngine.SceneManagement): the one
// scene that is loaded, the messages it sends to MonoBehaviours by reflection, coroutines, game
// time, and Host, the part a host program uses to register scenes, run frames and feed input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	internal static class Loop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static bool building;
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>A copy of the live objects; destroying one removes it from the list.</summary>
		internal static List<GameObject> Objects() { return new List<GameObject>(objects); }

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in Objects())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour b && b.awoken && !b.destroyed && go.activeInHierarchy)
						yield return b;
		}

		/// <summary>Sends Awake to the components of an active object (and its children) that have not had it.</summary>
		internal static void Awaken(GameObject go)
		{
			if (building || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour && !c.awoken)
				{
					c.awoken = true;
					Send(c, "Awake");
				}
			foreach (Transform child in go.transform)
				Awaken(child.gameObject);
		}

		/// <summary>Calls the message if the script has it, public or not; an exception is logged and the frame goes on.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			Type type = c.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				messages[(type, message)] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void LoadPending()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject go in Objects())
				Host.MarkDestroyed(go);
			coroutines.Clear();
			destroyQueue.Clear();
			building = true;
			try
			{
				scenes[scene]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in Objects())
				Awaken(go);
		}
	}

	/// <summary>The host's side of the engine: what Unity's player does for a scene.</summary>
	public static class Host
	{
		/// <summary>What OnGUI drew in the last frame, one line a draw.</summary>
		public static readonly List<string> guiDraws = new List<string>();

		public static void RegisterScene(string name, Action build) { Loop.scenes[name] = build; }

		/// <summary>All live objects of the loaded scene, in creation order.</summary>
		public static List<GameObject> SceneObjects() { return Loop.Objects(); }

		/// <summary>One frame: pending scene load, Start, physics, Update, coroutines, OnGUI, destroys.</summary>
		public static void Frame()
		{
			// While a web request is out, frames keep pace with real time, as on a device.
			if (WWW.pending > 0)
				Thread.Sleep(16);
			if (Loop.pendingScene != null)
				Loop.LoadPending();
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
			foreach (MonoBehaviour b in Loop.Behaviours())
				if (!b.started)
				{
					b.started = true;
					Loop.Send(b, "Start");
				}
			Rigidbody.Step(Time.deltaTime);
			foreach (MonoBehaviour b in Loop.Behaviours())
				Loop.Send(b, "Update");
			foreach (Coroutine co in Loop.coroutines.ToList())
			{
				if (co.owner.destroyed)
					co.done = true;
				else if (!co.done && co.Ready)
					co.Step();
			}
			Loop.coroutines.RemoveAll(co => co.done);
			guiDraws.Clear();
			foreach (MonoBehaviour b in Loop.Behaviours())
				Loop.Send(b, "OnGUI");
			foreach (Object o in Loop.destroyQueue.ToList())
				MarkDestroyed(o);
			Loop.destroyQueue.Clear();
			Input.EndFrame();
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
				Frame();
		}

		internal static void MarkDestroyed(Object o)
		{
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform)
					MarkDestroyed(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				go.transform.SetParent(null);
				Loop.objects.Remove(go);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
			o.destroyed = true;
		}
	}

	public static class Time
	{
		/// <summary>Fixed: every frame is 1/60 s of game time.</summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Takes effect at the start of the next frame; a scene the host never registered is an error.</summary>
		public static void LoadScene(string sceneName)
		{
			if (!Loop.scenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Loop.pendingScene = sceneName;
		}
	}
}
