/*
 * Keys for stored preferences; values are implicit, 0 and 1 in declaration order, so reordering
 * members changes them.
 */
namespace SelteTec.DRANEDOR.Utils
{
    public enum PreferenceKey
    {
        AppHasBeenLaunchedAtLeastOnce,
        TrendingGraphTypeMenuState
    }
}
