/*
 * How a displayed message looks: text colour, whether the text is shown in upper case, and an
 * icon.
 */
using UnityEngine;

public class MessageStyle
{
	public Color color;
	public bool uppercase;
	public MessageIcon icon;

	public MessageStyle(Color color, bool uppercase, MessageIcon icon)
	{
		this.color = color;
		this.uppercase = uppercase;
		this.icon = icon;
	}
}
