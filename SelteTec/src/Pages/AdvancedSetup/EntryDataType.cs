/*
 * Kinds of value a setup entry holds or shows, from switches and numbers through time units and
 * strings to read-only fields, links and pickers; values run explicitly 0 to 17.
 */
namespace SelteTec.Pages.AdvancedSetup
{
    public enum EntryDataType
    {
        Switch = 0,
        IntIncDec = 1,
        Integer = 2,
        Float = 3,
        Temperature = 4,
        Percentage = 5,
        Hours = 6,
        Minutes = 7,
        Seconds = 8,
        Time = 9,
        String = 10,
        KBPS = 11,
        IPAddress = 12,
        Volts = 13,
        Milliamps = 14,
        ReadOnly = 15,
        Link = 16,
        Picker = 17
    }
}
