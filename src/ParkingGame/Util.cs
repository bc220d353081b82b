/*
 * Bounds and screen helpers: the world bounds of an object's renderers, and the world width an
 * orthographic camera shows.
 */
using UnityEngine;

namespace ParkingGame
{
	public static class Util
	{
		/// <summary>
		/// Bounds around every renderer in the object's hierarchy; a zero-size box at its position
		/// when it has none.
		/// </summary>
		public static Bounds CalculateObjectBounds(GameObject obj)
		{
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
			if (renderers.Length == 0)
			{
				return new Bounds(obj.transform.position, Vector3.zero);
			}

			Bounds bounds = renderers[0].bounds;
			for (int i = 1; i < renderers.Length; i++)
			{
				bounds.Encapsulate(renderers[i].bounds);
			}
			return bounds;
		}

		public static float ScreenWorldWidth(Camera cam)
		{
			return cam.orthographicSize * 2f * cam.aspect;
		}
	}
}
