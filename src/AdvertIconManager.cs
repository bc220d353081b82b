/*
 * The advert icons of the cross-promotion service: whether there are icons to show, whether an
 * element's screen variant is the one remote configuration picked, and hiding the icons on screen.
 */
public class AdvertIconManager
{
	public static AdvertIconManager Instance { get; } = new AdvertIconManager();

	public bool IconsAvailable()
	{
		return CrossPromotion.IconsAvailable;
	}

	public bool ScreenVariantMatch(AdIconScreenVariant variant)
	{
		return (int)variant == PluginManagerUtil.GetRemoteParameterInt(RemoteParamName.SET_MENU_VARIANT.ToString(), 0);
	}

	/// <summary>
	/// Hides every icon on screen at once; the delay is always given as 0.
	/// </summary>
	public void HideAllIcons(int delay)
	{
		CrossPromotion.HideIcons();
	}
}
