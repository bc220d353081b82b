/*
 * A touch button. The input system (the host) calls Press when it is tapped, which raises
 * Pressed with this button.
 */
using System;
using UnityEngine;

public class Button : MonoBehaviour
{
	public event Action<Button> Pressed;

	public void Press()
	{
		if (Pressed != null)
		{
			Pressed(this);
		}
	}
}
