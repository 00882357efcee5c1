// Stand-in for the game engine (not the engine itself): the object model that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		int id = nextId++;
		internal Object CopyAsset() { Object o = (Object)MemberwiseClone(); o.id = nextId++; return o; }
		internal bool destroyed;
		internal bool keptOnLoad;
		public virtual string name { get; set; } = "";
		public virtual int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			if (!aLive || !bLive) return aLive == bLive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return id; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, position, rotation); }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!obj) return;
			if (t > 0f) Engine.Later(t, () => Destroy(obj));
			else Engine.pendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// Unity keeps only root objects here and warns for others, but this stub marks the root of
		/// whatever hierarchy holds the object.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keptOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Only components are searched here, so asking for GameObject gives an empty array, while
		/// Unity returns the active GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : ""; } set { if (go != null) go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public Component GetComponent(string t) { return go.GetComponent(t); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(method, value, options); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, null, options); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (go != null && go.activeInHierarchy && !destroyed) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		internal void SetEnabledQuietly(bool value) { _enabled = value; }
		public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object r = Engine.Call(this, methodName, value, true);
			return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(Coroutine routine) { Engine.coroutines.RemoveAll(c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.owner == this && c.Holds(routine)); }
		public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.method == methodName); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float waitUntil;
		internal int resumeFrame;
		internal bool done, endOfFrame;
		internal bool Holds(IEnumerator e) { return stack.Contains(e); }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}
