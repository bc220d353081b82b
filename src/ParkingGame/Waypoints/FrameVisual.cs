/*
 * The transparent outline frame around a parking spot: a renderer scaled to Size whose material
 * colour is Color (DefaultColor at start); visibility 0 hides it.
 */
using UnityEngine;

namespace ParkingGame.Waypoints
{
	public class FrameVisual : MonoBehaviour
	{
		public Color defaultColor = new Color(1f, 1f, 1f, 0.5f);

		public Color DefaultColor
		{
			get { return defaultColor; }
		}

		public Color Color
		{
			get { return GetComponent<Renderer>().material.color; }
			set { GetComponent<Renderer>().material.color = value; }
		}

		public Vector3 Size
		{
			set { transform.localScale = value; }
		}

		public float visibility
		{
			set { GetComponent<Renderer>().enabled = value > 0f; }
		}

		#region Unity methods
		void Awake()
		{
			Color = defaultColor;
		}
		#endregion
	}
}
