/*
 * Trending page mode: none, fast logging graphs or slow logging graphs.
 */
namespace SelteTec.Pages.Trending
{
    public enum TrendingPageMode
    {
        None = 0,
        FastLoggingGraphs = 1,
        SlowLoggingGraphs = 2
    }
}
