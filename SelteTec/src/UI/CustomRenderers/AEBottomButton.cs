/*
 * A Xamarin.Forms button reads its role from a JSON button description and turns each tap into one
 * request to a parent IButtonActionReciever. ConfigureWithJSON picks the mode and flags:
 * next-page, page link, back, or a plain command with an optional activity message, modal closing,
 * confirmation, disabled state and color. On a tap, OnButtonPressed first shows the confirmation
 * dialog if one is set. It then either raises OnClicked or dispatches to the parent according to
 * the mode. Deactivate and Activate switch between a grey, half-transparent look and an animated
 * green one.
 */
using System;
using System.Threading.Tasks;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class AEBottomButton : Button
    {
        /// <summary>
        /// Receiver set by ConfigureWithJSON. While it is null and OnClicked has no handlers, a tap
        /// does nothing after the optional confirmation.
        /// </summary>
        private IButtonActionReciever parentPage;

        public AEBottomButtonMode buttonMode { get; private set; }
        public string controlID { get; private set; }
        public Object controlValue { get; private set; }
        public string pageLinkButtonPageID { get; private set; }
        public bool pageLinkButtonLaunchesModal { get; private set; }
        public string backButtonPageID { get; private set; }
        public bool canCloseModal { get; private set; }
        public bool showActivityMessage { get; private set; }
        public string activityMessage { get; private set; }

        /// <summary>
        /// Set together with the four texts below by AddConfirmation. When true, a tap acts only if
        /// the user takes the dialog's accept choice.
        /// </summary>
        private bool confirmFirst;
        private string confirmationTitle;
        private string confirmationMessage;
        private string confirmationAcceptTitle;
        private string confirmationCancelTitle;

        /// <summary>
        /// If any handler is attached, a tap raises only this event and the parent receiver is
        /// skipped, whatever the mode.
        /// </summary>
        public event EventHandler OnClicked;

        public AEBottomButton()
        {
            this.buttonMode = AEBottomButtonMode.Normal;
            this.Clicked += OnButtonPressed;
        }

        /// <summary>
        /// Enables the confirmation dialog and also clears canCloseModal, so a button that confirms
        /// never asks to close a modal.
        /// </summary>
        public void AddConfirmation(string title, string message, string acceptText, string cancelText)
        {
            this.confirmationTitle = title;
            this.confirmationMessage = message;
            this.confirmationAcceptTitle = acceptText;
            this.confirmationCancelTitle = cancelText;
            this.confirmFirst = true;
            this.canCloseModal = false;
        }

        public void ConfigureWithJSON(IButtonActionReciever parent, JsonButton json)
        {
            this.parentPage = parent;

            this.controlID = json.cid;
            this.controlValue = json.cidv;

            // Only the first true branch applies, in the order next, activity message, page link,
            // back. For example, with inb and pid both set the button becomes a NextButton and
            // pageLinkButtonPageID stays null. The isb branch keeps the Normal mode and only adds
            // the message.
            if (json.inb == true)
            {
                this.buttonMode = AEBottomButtonMode.NextButton;
            }
            else if (json.isb == true)
            {
                this.showActivityMessage = true;
                this.activityMessage = json.sm;
            }
            else if (json.pid != null)
            {
                this.buttonMode = AEBottomButtonMode.PageLinkButton;
                this.pageLinkButtonPageID = json.pid ?? "";
                if (json.pidim == true)
                {
                    this.pageLinkButtonLaunchesModal = true;
                }
            }
            else if (json.bpid != null)
            {
                this.buttonMode = AEBottomButtonMode.BackButton;
                this.backButtonPageID = json.bpid ?? "";
            }

            if (json.ccm == true)
            {
                this.canCloseModal = true;
            }

            // Checked after ccm, so a confirmation clears a close-modal flag that was set just
            // above.
            if (json.con != null)
            {
                JsonButtonConfirmation wco = json.con;
                this.AddConfirmation(wco.t, wco.m, wco.a, wco.c);
            }

            // Deactivate paints the button grey, but the bc check below can still change that
            // color. With d true and bc "red", the button ends up disabled, red and at half
            // opacity.
            if (json.d == true)
            {
                this.Deactivate();
            }

            // Only "red" and "grey" are recognised; any other value leaves the current background.
            if (json.bc != null)
            {
                if (json.bc == "red")
                {
                    this.BackgroundColor = Colors.red;
                }
                else if (json.bc == "grey")
                {
                    this.BackgroundColor = Colors.grey;
                }
            }
        }

        private async void OnButtonPressed(Object sender, EventArgs args)
        {
            if (this.confirmFirst)
            {
                // DisplayAlert yields true for the accept choice, so cancelling ends the tap here.
                if (! await RootPage.Instance.DisplayAlert(this.confirmationTitle, this.confirmationMessage, this.confirmationAcceptTitle, this.confirmationCancelTitle))
                {
                    return;
                }
            }

            if (this.OnClicked != null)
            {
                this.OnClicked(this, args);
            }
            else if (this.parentPage != null)
            {
                // Back and page-link taps only navigate. The activity message and modal closing
                // below apply only to Normal and Next buttons.
                if (this.buttonMode == AEBottomButtonMode.BackButton)
                {
                    this.parentPage.OnButtonRequestsGoBack(this.backButtonPageID);
                }
                else if (this.buttonMode == AEBottomButtonMode.PageLinkButton)
                {
                    this.parentPage.OnButtonRequestsGoToPageID(this.pageLinkButtonPageID, this.pageLinkButtonLaunchesModal);
                }
                else
                {
                    if (this.buttonMode == AEBottomButtonMode.NextButton)
                    {
                        this.parentPage.OnButtonRequestsCallForNextPage(this.controlID);
                    }
                    else
                    {
                        this.parentPage.OnButtonRequestsSendCommand(this.controlID, this.controlValue);
                    }

                    // The activity message takes precedence over closing the modal; with both
                    // flags set, only the message is requested.
                    if (this.showActivityMessage)
                    {
                        this.parentPage.OnButtonRequestsShowActivityMessage(this.activityMessage);
                    }
                    else if (this.canCloseModal)
                    {
                        this.parentPage.OnButtonRequestsCloseModal();
                    }
                }
            }
        }

        #region State

        public void Deactivate()
        {
            this.IsEnabled = false;
            this.BackgroundColor = Colors.grey;
            this.Opacity = 0.5;
        }

        /// <summary>
        /// AnimateIn is started without being awaited, so Activate returns while the button is
        /// still fading in.
        /// </summary>
        public void Activate()
        {
            this.IsEnabled = true;
            this.BackgroundColor = Colors.green;
            AnimateIn();
        }

        /// <summary>
        /// Passing false always replays the fade-in animation, even when the button is already
        /// active.
        /// </summary>
        public void SetIsDeactivated(bool isDeactive)
        {
            if (isDeactive == true)
            {
                this.Deactivate();
            }
            else
            {
                this.Activate();
            }
        }

        #endregion
        /// <summary>
        /// Resets to invisible at 90% size and waits 200 ms. It then scales to full size over 200
        /// ms while fading in over 330 ms, so the entrance ends about 530 ms after the call.
        /// </summary>
        private async Task AnimateIn()
        {
            this.Opacity = 0.0f;
            this.Scale = 0.9;

            await Task.Delay(200);
            await Task.WhenAll(this.ScaleTo(1.0, 200, Easing.CubicOut), 
			                   this.FadeTo(1.0, 330, Easing.CubicOut));
        }
    }
}
