/*
 * Marker for the recorded state of one object, as kept by its IObjectStateRecorder.
 */
public interface IObjectState
{
}
