// Stand-in for the game engine (not the engine itself): Instantiate's copy of an object with its children and
// components. Public and [SerializeField] fields are copied (arrays and lists as new copies, serializable
// classes deeply), references into the copied tree point at the copies; other fields keep their initialisers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Type[] core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object asset = original.CopyAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			Transform t = copy.transform;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			else
			{
				t.localPosition = src.transform.position;
				t.localRotation = src.transform.rotation;
				t.localScale = src.transform.lossyScale;
			}
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			Engine.Activate(Engine.Tree(copy).Where(g => g.activeInHierarchy).ToList());
			return (Object)map[original];
		}

		// As the engine's serializer does for a component: a serialized field (public or [SerializeField]) holding a
		// string, an array, a list or a serializable class is never null.
		internal static void FillSerialized(object o, int depth = 0)
		{
			for (Type t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					// Nesting deeper than 7 levels is left unfilled here, while the engine's
					// serializer goes down to its depth limit of 10.
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || depth > 7) continue;
					bool plain = ft.IsClass && ft.IsSerializable && !ft.IsAbstract && ft.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft);
					if (f.GetValue(o) == null)
					{
						if (ft == typeof(string)) f.SetValue(o, "");
						else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
						else if (plain) f.SetValue(o, Activator.CreateInstance(ft, true));
					}
					if (plain && f.GetValue(o) != null) FillSerialized(f.GetValue(o), depth + 1);
					if (f.GetValue(o) is Array a) foreach (object e in a) if (e != null && !(e is Object) && !e.GetType().IsValueType && !(e is string)) FillSerialized(e, depth + 1);
				}
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) g.SetActiveQuietly(false);
			map[src] = g;
			foreach (Component c in src.components.Where(x => !x.destroyed)) map[c] = g.AddBare(c.GetType());
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Transform ft)
			{
				Transform tt = (Transform)to;
				tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
			}
			if (from is Behaviour fb) ((Behaviour)to).SetEnabledQuietly(fb.enabled);
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && !core.Contains(t); t = t.BaseType)
				CopyDeclared(t, from, to, map, engineType);
		}

		static void CopyDeclared(Type t, object from, object to, Dictionary<object, object> map, bool all)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized) continue;
				if (!all && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (Map(f.GetValue(from), map, out object v)) f.SetValue(to, v);
			}
		}

		static bool Map(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { result = map.TryGetValue(o, out object m) ? m : o; return true; }
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { Map(a.GetValue(i), map, out object e); n.SetValue(e, i); }
				result = n;
				return true;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) { Map(e, map, out object m); n.Add(m); }
				result = n;
				return true;
			}
			if (type.IsSerializable && !(v is Delegate))
			{
				object n = Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, v, n, map, false);
				result = n;
				return true;
			}
			return false;
		}
	}
}
