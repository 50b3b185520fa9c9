// Stand-in for the Unity engine (not to be had here): the transform hierarchy with Unity's
// conventions for positions, rotations, Euler angles, Translate, Rotate and RotateAround.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Kept of unit length, as the engine keeps it, so repeated turns do not drift.</summary>
		public Quaternion localRotation
		{
			get => localRot;
			set { localRot = value.normalized; }
		}

		public Transform parent => parentT;

		/// <summary>Keeps the world position and rotation, as Unity's parent setter does.</summary>
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			// Unity's SetParent keeps the world scale as well, changing localScale to do so. This
			// stub restores only the position and rotation and leaves localScale as it was, so a
			// scaled parent changes the child's world size.
			position = pos;
			rotation = rot;
		}

		internal void Detach() => parentT?.children.Remove(this);

		internal void CopyFrom(Transform t, Transform newParent)
		{
			parentT = newParent;
			newParent?.children.Add(this);
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
		}

		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		/// <summary>
		/// Unity's Find also takes a slash-separated path down through nested children. This stub
		/// compares n only with the names of direct children, so a path finds nothing.
		/// </summary>
		public Transform Find(string n) => children.Find(c => c.gameObject.name == n);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 inParent = parentT == null ? w : parentT.InverseTransformPoint(w);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get => rotation * Vector3.right;
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get => rotation * Vector3.up;
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parentT == null ? local : parentT.localToWorldMatrix * local;
			}
		}

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(Vector3 v, Space space)
		{
			position += space == Space.World ? v : rotation * v;
		}

		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
		public void Rotate(Vector3 euler, Space space)
		{
			if (space == Space.Self)
				localRotation = localRotation * Quaternion.Euler(euler);
			else
				rotation = Quaternion.Euler(euler) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform { }
}
