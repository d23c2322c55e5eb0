// Stand-in for the Unity engine: Transform (hierarchy and local/world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		Vector3 mLocalPosition = Vector3.zero, mLocalScale = Vector3.one;
		Quaternion mLocalRotation = Quaternion.identity;

		internal Transform() { }

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == mParent) return;
			for (Transform t = p; t != null; t = t.mParent) if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Player.ChangeHierarchy(gameObject, () =>
			{
				if (mParent != null) mParent.children.Remove(this);
				mParent = p;
				if (p != null) p.children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }
		internal void AttachQuietly(Transform p) { mParent = p; p.children.Add(this); }
		internal void Detach() { if (mParent != null) mParent.children.Remove(this); mParent = null; }

		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.mParent) if (t == p) return true; return false; }
		public int GetSiblingIndex() { return mParent != null ? mParent.children.IndexOf(this) : 0; }
		public void SetAsLastSibling() { if (mParent != null) { mParent.children.Remove(this); mParent.children.Add(this); } }
		public void SetAsFirstSibling() { if (mParent != null) { mParent.children.Remove(this); mParent.children.Insert(0, this); } }

		// A path of child names, "a/b/c", inactive children included.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part == "") continue;
				if (part == "..") { t = t.mParent; if (t == null) return null; continue; }
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public bool hasChanged { get; set; } = true;
		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return mParent != null ? mParent.TransformPoint(mLocalPosition) : mLocalPosition; }
			set { localPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return mParent != null ? mParent.rotation * mLocalRotation : mLocalRotation; }
			set { localRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return mParent != null ? Vector3.Scale(mParent.lossyScale, mLocalScale) : mLocalScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
			return mParent != null ? mParent.TransformPoint(v) : v;
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = mParent != null ? mParent.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(mLocalRotation) * (v - mLocalPosition);
			return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 d) { Translate(d, Space.Self); }
		public void Translate(Vector3 d, Space space) { position += space == Space.World ? d : TransformDirection(d); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = mLocalRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space space) { Rotate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space space)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (space == Space.Self) localRotation = mLocalRotation * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 p) { LookAt(p, Vector3.up); }
		public void LookAt(Vector3 p, Vector3 worldUp) { rotation = Quaternion.LookRotation(p - position, worldUp); }
	}
}
