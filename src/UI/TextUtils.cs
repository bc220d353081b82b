/*
 * Text formatting for the HUD.
 */
using UnityEngine;

namespace UI
{
	public static class TextUtils
	{
		/// <summary>
		/// Whole seconds as minutes:seconds, e.g. 75.4 -> "1:15"; negative times show as "0:00".
		/// </summary>
		public static string TimeFormater(float seconds)
		{
			int total = Mathf.FloorToInt(Mathf.Max(seconds, 0f));
			return string.Format("{0}:{1:00}", total / 60, total % 60);
		}
	}
}
