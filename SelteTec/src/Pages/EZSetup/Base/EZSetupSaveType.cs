/*
 * Whether a save comes from a new setup or a loaded profile.
 */
namespace SelteTec.Pages.EZSetup.Base
{
    public enum EZSetupSaveType
    {
        NewSetup = 0,
        LoadProfile = 1
    }
}
