/*
 * Screen animations; PlayFadout darkens the screen until two thirds of the given time, the moment a
 * hidden change happens, and clears it by the end. Runs on real time, so pausing does not hold it.
 */
using System.Collections;
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class AnimationManager : MonoBehaviour
	{
		public static AnimationManager Instance { get; private set; }

		/// <summary>
		/// 0 clear, 1 fully dark.
		/// </summary>
		public float FadeAmount { get; private set; }

		IEnumerator fade;

		#region Unity methods
		void Awake()
		{
			Instance = this;
		}
		#endregion

		public void PlayFadout(float time)
		{
			if (fade != null)
			{
				StopCoroutine(fade);
			}
			fade = Fade(time);
			StartCoroutine(fade);
		}

		IEnumerator Fade(float time)
		{
			float darkAt = time * 2f / 3f;
			for (float t = 0f; t < time; t += Time.unscaledDeltaTime)
			{
				FadeAmount = t < darkAt ? t / darkAt : 1f - (t - darkAt) / (time - darkAt);
				yield return null;
			}
			FadeAmount = 0f;
		}
	}
}
