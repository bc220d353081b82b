/*
 * Base of a button that runs a command: Awake subscribes HandlePressed to the Button on the same
 * object, and subclasses run their command in HandlePressed.
 */
using UnityEngine;

[RequireComponent(typeof(Button))]
public class ButtonCommand : MonoBehaviour
{
	#region Unity methods
	protected virtual void Awake()
	{
		GetComponent<Button>().Pressed += HandlePressed;
	}
	#endregion

	protected virtual void HandlePressed(Button button)
	{
	}
}
