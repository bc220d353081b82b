/*
 * Abstract generic base holding gizmo settings: a label offset, colors per group and a point
 * toggle.
 */
using UnityEngine;

public abstract class ControlPointPlotterEditor<T, U> : MonoBehaviour
{
	public Vector3 labelOffset = Vector3.one * 2f;

	public Color[] groupColor = new Color[]{
		Color.yellow,
		Color.cyan,
		Color.green,
		Color.magenta,
		Color.blue
	};

	public bool drawPointGizmos = true;
}
