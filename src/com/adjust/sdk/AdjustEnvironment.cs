/*
 * Adjust SDK environment: Sandbox as 0 or Production as 1.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production,
    }
}
