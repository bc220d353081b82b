/*
 * One touch as the input system hands it to touch handlers; the game's handlers read nothing from
 * it.
 */
public class ObserverTouch
{
}
