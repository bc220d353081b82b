/*
 * Namespaced clock selector; RealTime is value 0, the enum's default.
 */
namespace AnimationContainers
{
    /// <summary>
    /// Defines whether to use real time or scaled game time.
    /// </summary>
    public enum TimeMode
    {
        RealTime,
        GameTime
    }
}
