/*
 * Makes the steering sprites (the exSprites under this object) transparent while the game
 * recorder is in stateTransparent (rewinding) and opaque otherwise. Checkpoints also force a look
 * through SetState while they run an animation.
 */
using UnityEngine;

namespace ParkingGame.CustomAddons
{
	public class MakeSpriteTransparentWithGameRecorderState : MonoBehaviour
	{
		public GameStateRecorder.RecorderState stateTransparent = GameStateRecorder.RecorderState.Rewinding;
		public float transparentAlpha = 0.3f;

		public bool isTransparent { get; private set; }

		#region Unity methods
		void Start()
		{
			GameStateRecorder.Instance.StateChanged += SetState;
		}

		void OnDestroy()
		{
			if (GameStateRecorder.Instance != null)
			{
				GameStateRecorder.Instance.StateChanged -= SetState;
			}
		}
		#endregion

		public void SetState(GameStateRecorder.RecorderState state)
		{
			isTransparent = state == stateTransparent;
			foreach (exSprite sprite in GetComponentsInChildren<exSprite>(true))
			{
				Color color = sprite.color;
				color.a = isTransparent ? transparentAlpha : 1f;
				sprite.color = color;
			}
		}
	}
}
