/*
 * How a displayed message looks: text colour and whether the text is shown in upper case. The
 * icon is not shown.
 */
using UnityEngine;

public class MessageStyle
{
	public Color color;
	public bool uppercase;

	public MessageStyle(Color color, bool uppercase, MessageIcon icon)
	{
		this.color = color;
		this.uppercase = uppercase;
	}
}
