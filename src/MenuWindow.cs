/*
 * One menu or popup window, named by its GameObject. It sits on a child of the MenuManager's
 * object and is active while open; windowType tells how MenuManager stacks it.
 */
using UnityEngine;

public class MenuWindow : MonoBehaviour
{
	public MenuWindowType windowType;
}
