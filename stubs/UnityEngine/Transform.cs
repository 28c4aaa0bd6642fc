// Stands in for the Unity engine: where an object stands and what hangs under it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// Parent scale and rotation are ignored here, unlike Unity, where the parent's scale
			// multiplies the local position.
			get { return parent is null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent is null ? value : value - parent.position; }
		}

		public void SetParent(Transform tparent)
		{
			Vector3 worldPosition = position;
			if (!(parent is null))
			{
				parent.children.Remove(this);
			}
			parent = tparent;
			if (!(parent is null))
			{
				parent.children.Add(this);
			}
			position = worldPosition;
		}

		public Transform Find(string tname)
		{
			return children.Find(c => c.gameObject.name == tname && !c.gameObject.destroyed);
		}

		public Transform FindChild(string tname)
		{
			return Find(tname);
		}

		public void Translate(Vector3 translation)
		{
			localPosition = localPosition + translation;
		}
	}

	public class RectTransform : Transform
	{
	}
}
