/*
 * Base stack for the form cells. It keeps the control ID and refresh flag that every value change
 * is sent with, and pairs focus and unfocus with pausing and resuming the current page's refresh.
 * Subclasses call SendControlCommand from their own event handlers, and call the focus methods
 * around editing.
 */
using System;
using SelteTec.Classes;
using SelteTec.Contracts;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicCell : StackLayout
    {
        public string ControlID { get; set; }
        public bool RefreshPageAfterSendingData { get; set; }
        public Label RightLabel { get; set; }

        public DynamicCell() : base()
        {

        }

        protected void SendControlCommand(Object value)
        {
            // The value goes out under this cell's ControlID; whether the page refreshes
            // afterwards is set by RefreshPageAfterSendingData.
            User.Instance.SendJsonControlCommand(ControlID, value, RefreshPageAfterSendingData);
        }

        protected double GetRightLabelWidth()
        {
            if (RightLabel != null)
            {
                // The label's laid-out width, which stays at its unmeasured value until layout has
                // run. Without a label, the result is 0.
                return RightLabel.Width;
            }

            return 0;
        }

        /// <summary>
        /// Pauses the current page's refreshing; OnFormElementUnFocused resumes it, so calls must
        /// come in pairs.
        /// </summary>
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
    }
}
