// Stand-in for the Unity engine: Transform (hierarchy and local/world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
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
		/// <summary>
		/// This stub's world scale is the plain product of the local scales up the chain and
		/// ignores rotation, whereas Unity takes it from the world matrix, so rotated parents with
		/// non-uniform scale skew it there.
		/// </summary>
		public Vector3 lossyScale { get { return mParent != null ? Vector3.Scale(mParent.lossyScale, mLocalScale) : mLocalScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
			return mParent != null ? mParent.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = mParent != null ? mParent.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(mLocalRotation) * (v - mLocalPosition);
			return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
		}

	}
}
