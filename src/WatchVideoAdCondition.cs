/*
 * The "watch a video" button of a continue offer: when pressed it shows a rewarded video of its
 * variant. Watching it to the end fulfils the condition and closes the offer's menu; no video,
 * refusing or closing it early fails it.
 */
public class WatchVideoAdCondition : ButtonConditionAsync
{
	public VideoAdRequest.VideoAdVariant variant = VideoAdRequest.VideoAdVariant.CRASH;

	protected override void CheckCondition()
	{
		VideoAdRequest.ShowVideoAd(variant, HandleVideoFinished);
	}

	void HandleVideoFinished(bool watched)
	{
		if (watched)
		{
			ConditionFullfilled();
			MenuManager.Instance.CloseMenu(GetComponentInParent<MenuWindow>().name);
		}
		else
		{
			ConditionFailed();
		}
	}
}
