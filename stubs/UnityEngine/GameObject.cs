// Stand-in for the game engine (not the engine itself): game objects, their components and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)AddBare(typeof(Transform));
			Engine.objects.Add(this);
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool bare)
		{
			this.name = name;
			Engine.objects.Add(this);
		}
		internal void SetTransform(Transform t) { transform = t; }
		internal Component AddBare(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			if (c is Transform tr && transform == null) transform = tr;
			Cloner.FillSerialized(c);
			components.Add(c);
			return c;
		}

		internal void SetActiveQuietly(bool value) { activeSelfValue = value; }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (activeSelfValue == value || destroyed) return;
			Engine.ChangeActivity(this, () => activeSelfValue = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			if (destroyed) return null;
			if (typeof(Transform).IsAssignableFrom(t)) return transform.ReplaceWith(t);
			Component c = AddBare(t);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string typeName) { return components.FirstOrDefault(c => c.GetType().Name == typeName && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			// Inactive parents are searched too, unlike the engine, which skips inactive objects
			// by default.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour && !c.destroyed && Engine.HasMethod(c, methodName))
				{
					received = true;
					Engine.Call(c, methodName, value);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = Engine.objects.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
				Transform t = root ? root.transform.Find(parts[1]) : null;
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// An undefined tag gives null here, unlike the engine, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}
}
