/*
 * Event record categories; Normal is the zero default value.
 */
namespace SelteTec.Constants
{
    public enum UnitEventRecordType
    {
        Normal,
        Fault,
        Warning,
        Neutral
    }
}
