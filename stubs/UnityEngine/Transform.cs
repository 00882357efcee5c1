// Stand-in for the game engine (not the engine itself): the transform hierarchy, positions composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		Quaternion localRotationValue = Quaternion.identity;
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = Quaternion.Normalize(value); } }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p != null && p.IsChildOf(this)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.ChangeActivity(gameObject, () =>
			{
				parentT?.children.Remove(this);
				parentT = p;
				p?.children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		/// <summary>
		/// This is a component-wise product of the scales up the chain, without the skew that
		/// rotated parents add in Unity's lossyScale.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}

		// Adding a RectTransform to an object turns its Transform into one, keeping place and family.
		internal Component ReplaceWith(Type t)
		{
			if (GetType() == t || t.IsInstanceOfType(this)) return this;
			Transform n = (Transform)Activator.CreateInstance(t, true);
			n.go = go;
			n.localPosition = localPosition; n.localRotation = localRotation; n.localScale = localScale;
			n.parentT = parentT;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = n;
			foreach (Transform c in children) { c.parentT = n; n.children.Add(c); }
			go.components[go.components.IndexOf(this)] = n;
			go.SetTransform(n);
			destroyed = true;
			return n;
		}
	}
}
