/*
 * Callbacks a button uses to ask its host to act: send a value for a control ID, open a page
 * (optionally as a modal), go back (pageID defaults to null), request the next page, close a modal
 * or show an activity message.
 */
using SelteTec.UI.CustomRenderers;

using SelteTec.Data;
using SelteTec.Data.API;

namespace SelteTec.Contracts
{
	public interface IButtonActionReciever
	{
		void OnButtonRequestsSendCommand(string controlID, object value);
		void OnButtonRequestsGoToPageID(string pageID, bool launchModal = false);
		void OnButtonRequestsGoBack(string pageID = null);
		void OnButtonRequestsCallForNextPage(string controlID);
        void OnButtonRequestsCloseModal();
        void OnButtonRequestsShowActivityMessage(string text = null);
    }
}
