/*
 * Connection status values, with NoData at -1 kept apart from NotConnected at 0.
 */
namespace SelteTec.Pages.EZSetup
{
    public enum BSTStatusID
    {
        NoData = -1,
        NotConnected = 0,
        Connected = 1,
        Manager = 2
    }
}
