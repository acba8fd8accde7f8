/*
 * Custom font faces by family and weight; values are implicit, so reordering members changes their
 * numbers.
 */
namespace SelteTec.UI.Factories
{
    public enum CustomFont
    {
        Helvetica_45_Light,
        Helvetica_55_Roman,
        Helvetica_57_Condensed,
        Helvetica_65_Medium,
        Helvetica_75_Bold,
        Brutal_Light,
        Brutal_Regular,
        Brutal_Medium
    }
}
