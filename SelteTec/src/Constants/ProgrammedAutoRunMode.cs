/*
 * Auto-run mode choice, setpoint or fire rate; Setpoint is the default.
 */
namespace SelteTec.Constants
{
    public enum ProgrammedAutoRunMode
    {
        Setpoint,
        FireRate
    }
}
