/*
 * Build kinds, with NONE at 0 ahead of DEVELOPMENT and RELEASE.
 */
namespace BuildVersionInfo
{
    public enum BuildInfoType
    {
        NONE,

        DEVELOPMENT,

        RELEASE
    };
}
