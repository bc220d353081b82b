/*
 * The on-screen checkpoint countdown text (an exSpriteFont on this object or a child). The
 * current counter is reachable through the static instance.
 */
using UnityEngine;

public class CheckPointCounter : MonoBehaviour
{
	public static CheckPointCounter instance;

	exSpriteFont font;

	#region Unity methods
	void Awake()
	{
		instance = this;
		font = GetComponentInChildren<exSpriteFont>(true);
	}
	#endregion

	public string GetText()
	{
		return font.text;
	}

	public void SetText(string text)
	{
		font.text = text;
	}

	public void SetFontActive(bool active)
	{
		font.gameObject.SetActive(active);
	}
}
