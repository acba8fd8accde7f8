/*
 * A stack-based container that acts as the receiver for AEBottomButton requests. It turns those
 * requests into user-level actions: sending a command under its own ControlID, opening a templated
 * page normally or modally, popping back to a page by ID, requesting the next page and closing a
 * modal. Its focus handlers pause and resume the current page's refreshing in the same way as the
 * form cells.
 */
using System;
using SelteTec.Classes;
using SelteTec.Contracts;
using SelteTec.Pages;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.DynamicViews
{
    public class DynamicView : StackLayout, IButtonActionReciever
    {
        public string ControlID { get; set; }
        public bool RefreshPageAfterSendingData { get; set; }

        public DynamicView() : base()
        {
            this.VerticalOptions = LayoutOptions.FillAndExpand;
        }

        protected void SendControlCommand(Object value)
        {
            User.Instance.SendJsonControlCommand(ControlID, value, RefreshPageAfterSendingData);
        }

        /// <summary>
        /// async void, so callers cannot await the push. A modal page goes through RootPage;
        /// otherwise the page is pushed on this view's Navigation.
        /// </summary>
        protected async void LaunchPageWithID(string pageID, string deviceItemID = null, bool launchModal = false)
        {
            User user = User.Instance;
            BasePage pageToView = TemplatedPageFactory.GetPageInstanceWithID(pageID, deviceItemID);

            if (launchModal)
            {
                RootPage.Instance.DisplayModalPage(pageToView, true);
            }
            else
            {          
                await Navigation.PushAsync(pageToView);
            }
        }

        #region IButtonActionReciever

        public void OnButtonRequestsSendCommand(string controlID, Object value)
        {
            // The controlID argument is not used; the command is sent under this view's ControlID.
            SendControlCommand(value);
        }

        public void OnButtonRequestsGoToPageID(string pageID, bool launchModal = false)
        {
            LaunchPageWithID(pageID, null, launchModal);
        }
      
        /// <summary>
        /// Nothing happens when the user has no current page.
        /// </summary>
        public void OnButtonRequestsGoBack(string pageID = null)
        {
            User user = User.Instance;
            if (user.currentPage != null)
            {
                user.currentPage.PopToPageWithID(pageID);
            }
        }

        public void OnButtonRequestsCallForNextPage(string controlID)
        {
            User user = User.Instance;
            // Sends this view's ControlID rather than the argument.
            user.SendJsonRequestNextPage(this.ControlID);
        }

        public async void OnButtonRequestsCloseModal()
        {
            User user = User.Instance;
            // The modal is popped only while the user has a current page.
            if (user.currentPage != null)
            {
                await Navigation.PopModalAsync();
            }
        }

        public void OnButtonRequestsShowActivityMessage(string text = null)
        {
        }

        public void OnFormElementFocused(object sender, EventArgs args)
        {
            User user = User.Instance;
            user.PauseCurrentPageRefreshing();
        }

        public void OnFormElementUnFocused(object sender, EventArgs args)
        {
            User user = User.Instance;
            user.ResumeCurrentPageRefreshing();
        }

        #endregion
    }
}
