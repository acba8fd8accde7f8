/*
 * Trending graph logging option; the zero default is Unknown.
 */
namespace SelteTec.Constants.Trending
{
    public enum GraphOptionType
    {
        Unknown,
        FastLogging,
        SlowLogging
    }
}
