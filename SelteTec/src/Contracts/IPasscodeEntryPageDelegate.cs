/*
 * Receives an entered passcode together with the control ID it belongs to.
 */
namespace SelteTec.Contracts
{
    public interface IPasscodeEntryPageDelegate
    {
        void OnPasscodeEntered(string controlID, string passcode);        
    }
}
