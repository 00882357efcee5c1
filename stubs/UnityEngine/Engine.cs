// Stand-in for the game engine (not the engine itself): the frame loop, lifecycle calls, coroutines, invokes,
// destruction at the end of the frame and scene loading through loaders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<float, Action>> timed = new List<KeyValuePair<float, Action>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Component> deferred;
		static string pendingScene;
		internal static string activeScene = "";
		internal static bool inFrame;
		static float fixedTime;

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList())
				foreach (GameObject d in Tree(c.gameObject)) yield return d;
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
		}

		internal static void ChangeActivity(GameObject g, Action change)
		{
			List<GameObject> before = Tree(g).Where(x => x.activeInHierarchy).ToList();
			change();
			Deactivate(before.Where(x => !x.activeInHierarchy).ToList());
			Activate(Tree(g).Where(x => x.activeInHierarchy && !before.Contains(x)).ToList());
		}

		internal static void Activate(IEnumerable<GameObject> gos)
		{
			foreach (GameObject g in gos.ToList())
				foreach (Component c in g.components.ToList()) Activate(c);
		}

		internal static void Activate(Component c)
		{
			if (deferred != null) { deferred.Add(c); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void Deactivate(List<GameObject> gos)
		{
			foreach (GameObject g in gos)
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					coroutines.RemoveAll(co => co.owner == mb);
					if (mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable");
				}
		}

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methodCache[key] = m;
		}
		internal static bool HasMethod(object target, string name) { return Find(target.GetType(), name) != null; }

		// Calls a method by name (private ones too), as the engine does for its messages; an exception is logged
		// and the frame goes on.
		internal static object Call(object target, string name, object arg = null, bool mustExist = false)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
			{
				if (mustExist) Debug.LogError("Method " + name + " not found on " + target);
				return null;
			}
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static void Later(float delay, Action a) { timed.Add(new KeyValuePair<float, Action>(Time.time + delay, a)); }

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				List<GameObject> tree = Tree(g).ToList();
				Deactivate(tree.Where(x => x.activeInHierarchy).ToList());
				foreach (GameObject x in tree)
				{
					foreach (MonoBehaviour mb in x.components.OfType<MonoBehaviour>().ToList())
						if (mb.awoken) Call(mb, "OnDestroy");
					foreach (Component c in x.components) Forget(c);
					x.destroyed = true;
					objects.Remove(x);
				}
				g.transform.parentT?.children.Remove(g.transform);
				g.transform.parentT = null;
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Forget(Component c)
		{
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method = null)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, method = method };
			co.stack.Push(routine);
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.waitingFor = null;
			co.endOfFrame = false;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
				if (!moved) { co.stack.Pop(); continue; }
				object cur = top.Current;
				co.resumeFrame = Time.frameCount + 1;
				if (cur is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				else if (cur is WaitForEndOfFrame) { co.endOfFrame = inFrame; co.resumeFrame = inFrame ? Time.frameCount : co.resumeFrame; }
				else if (cur is Coroutine || cur is CustomYieldInstruction) co.waitingFor = cur;
				else if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
				return;
			}
			co.done = true;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.endOfFrame != endOfFrame || Time.frameCount < co.resumeFrame || Time.time < co.waitUntil) return false;
			if (co.waitingFor is Coroutine c) return c.done;
			if (co.waitingFor is CustomYieldInstruction y) return !y.keepWaiting;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!coroutines.Contains(co) || !Ready(co, endOfFrame)) continue;
				Advance(co);
				if (co.done) coroutines.Remove(co);
			}
		}

		static void Each(string method, Func<MonoBehaviour, bool> which)
		{
			foreach (MonoBehaviour mb in Behaviours().ToList())
				if (!mb.destroyed && mb.isActiveAndEnabled && which(mb)) Call(mb, method);
		}

		internal static void Step(float dt)
		{
			inFrame = true;
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started && b.isActiveAndEnabled).ToList())
			{
				mb.started = true;
				if (!mb.destroyed && mb.isActiveAndEnabled && Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
			}
			fixedTime += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			// No cap applies, so a long dt runs every fixed step that fits, while the engine
			// limits this catch-up with its maximum delta time.
			while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				// Only deltaTime is switched for the fixed steps, so Time.time keeps the frame's
				// value, where the engine gives the fixed time inside FixedUpdate.
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate", b => b.started);
			}
			Time.deltaTime = frameDelta;
			Each("Update", b => b.started);
			foreach (Invocation i in invokes.Where(x => x.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method, null, true);
			}
			foreach (KeyValuePair<float, Action> t in timed.Where(x => x.Key <= Time.time).ToList())
			{
				timed.Remove(t);
				t.Value();
			}
			RunCoroutines(false);
			Each("LateUpdate", b => b.started);
			RunCoroutines(true);
			foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			inFrame = false;
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
			Input.EndFrame();
			PlayerPrefs.Flush();
		}

		internal static void LoadScene(string name)
		{
			// Outside a frame the scene loads at once, while the engine always finishes a scene
			// load in a later frame.
			if (inFrame) { pendingScene = name; return; }
			if (!scenes.TryGetValue(name, out Action loader))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject g in objects.Where(x => x.transform.parent == null && !x.keptOnLoad).ToList()) DestroyNow(g);
			activeScene = name;
			deferred = new List<Component>();
			try { loader(); }
			finally
			{
				List<Component> built = deferred;
				deferred = null;
				foreach (Component c in built) Activate(c);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.Where(x => x.transform.parent == null).ToList()) DestroyNow(g);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			timed.Clear();
			pendingScene = null;
			fixedTime = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}
	}
}
