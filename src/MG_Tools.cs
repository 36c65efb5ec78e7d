using System;
using System.Collections.Generic;
using UnityEngine;

namespace MG_Tools
{
	/// <summary>A path of points, such as the stars of one figure of the stars minigame.</summary>
	[Serializable]
	public class PathVector3
	{
		public List<Vector3> path = new List<Vector3>();

		public Vector3 this[int index]
		{
			get { return path[index]; }
		}
	}

	public static class MG_Tool_Functions
	{
		/// <summary>
		/// Whether a screen point falls on the object's collider as the camera sees it: within the radius of a
		/// sphere collider, or within the box of any other.
		/// </summary>
		public static bool MeshCast(GameObject obj, Vector3 screenPos)
		{
			Collider collider = obj.GetComponent<Collider>();
			if (collider == null || !collider.enabled) return false;
			Bounds bounds = collider.bounds;
			float dx = screenPos.x - bounds.center.x, dy = screenPos.y - bounds.center.y;
			if (collider is SphereCollider)
			{
				float r = bounds.size.x / 2f;
				return dx * dx + dy * dy <= r * r;
			}
			return Mathf.Abs(dx) <= bounds.size.x / 2f && Mathf.Abs(dy) <= bounds.size.y / 2f;
		}
	}
}
