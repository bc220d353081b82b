/*
 * The stretchable target area of a waypoint: a renderer scaled to Size, shown by Enabled, drawn in
 * color with its alpha scaled by Visibility.
 */
using UnityEngine;

namespace ParkingGame.Waypoints
{
	public class WaypointVisual : MonoBehaviour
	{
		public Color color = new Color(0f, 1f, 0f, 0.5f);

		Vector3 size;

		public bool Enabled
		{
			get { return GetComponent<Renderer>().enabled; }
			set { GetComponent<Renderer>().enabled = value; }
		}

		public Vector3 Position
		{
			set { transform.position = value; }
		}

		public Vector3 Size
		{
			get { return size; }
			set
			{
				size = value;
				transform.localScale = value;
			}
		}

		public float Visibility
		{
			set
			{
				Color shown = color;
				shown.a *= value;
				GetComponent<Renderer>().material.color = shown;
			}
		}
	}
}
