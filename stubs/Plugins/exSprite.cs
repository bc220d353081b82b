// Stand-in for ex2D's exSprite, the plain 2D sprite component. Nothing is drawn here; it holds its
// colour (MakeSpriteTransparentWithGameRecorderState fades it), and the game finds it and reaches its game object.
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
}
