/*
 * Which call is refreshing data points: first history call, later history call or live data.
 */
namespace SelteTec.Pages.Trending
{
    public enum DataPointRefreshMode
    {
        FirstHistoryCall = 0,
        SubsequentHistoryCall = 1,
        LiveDataCall = 2
    }
}
