// Stand-in for the cross-promotion service: the "more games" page and the advert icons it shows
// over the screens. The host sets what is available and whether icons are on screen.
public static class CrossPromotion
{
	public static bool MoreGamesAvailable;
	public static bool IconsAvailable;
	public static bool IconsShown;

	public static void HideIcons()
	{
		IconsShown = false;
	}
}
