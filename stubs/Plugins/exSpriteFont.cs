// Stand-in for ex2D's exSpriteFont, a text sprite: it holds its text and gradient colours. Nothing
// is drawn, so Commit has no mesh to rebuild.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;

	public void Commit()
	{
	}
}
