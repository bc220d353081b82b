// Stand-in for the ad network's rewarded-video service. The host sets whether a video is ready and
// how the player ends the video shown next (watched to the end, refused, or closed early).
using System;

public static class AdNetwork
{
	public enum VideoResult { Closed, Refused, Watched }

	public static bool VideoAvailable;
	public static VideoResult NextVideoResult;

	/// <summary>
	/// Plays a rewarded video and reports how the player ended it.
	/// </summary>
	public static void ShowVideo(Action<VideoResult> finished)
	{
		finished(NextVideoResult);
	}
}
