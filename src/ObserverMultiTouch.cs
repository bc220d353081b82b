/*
 * A multi-finger touch as the input system hands it to MultiTouchDelegate handlers; nothing in
 * the game reads from it.
 */
public class ObserverMultiTouch
{
}
