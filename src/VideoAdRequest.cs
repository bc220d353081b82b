/*
 * Rewarded videos from the ad network, by the game situation that offers them (VideoAdVariant).
 * ShowVideoAd reports whether the player watched the video to the end; with no video ready it
 * reports false at once.
 */
using System;

public static class VideoAdRequest
{
	public enum VideoAdVariant { CRASH }

	public static bool IsVideoAdAvailable(VideoAdVariant variant)
	{
		return AdNetwork.VideoAvailable;
	}

	public static void ShowVideoAd(VideoAdVariant variant, Action<bool> finished)
	{
		if (!IsVideoAdAvailable(variant))
		{
			finished(false);
			return;
		}
		AdNetwork.ShowVideo(result => finished(result == AdNetwork.VideoResult.Watched));
	}
}
