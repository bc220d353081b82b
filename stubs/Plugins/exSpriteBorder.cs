// Stand-in for ex2D's exSpriteBorder, a 9-slice border sprite: it holds its size and colour.
// Nothing is drawn, so Commit has no mesh to rebuild.
using UnityEngine;

public class exSpriteBorder : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;
	public Color color = Color.white;

	public void Commit()
	{
	}
}
