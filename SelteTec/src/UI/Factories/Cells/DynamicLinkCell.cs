/*
 * Cell that opens a page when tapped. The page is built from LinkPageID and DeviceItemID and
 * pushed on the cell's navigation stack.
 */
using SelteTec.Classes;
using SelteTec.Pages;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicLinkCell : DynamicCell
    {
        public string LinkPageID { get; set; }
        public string DeviceItemID { get; set; }
        public TapGestureRecognizer TapGesture { get; set; }

        public DynamicLinkCell() : base()
        {
            // Created here with its handler, but it fires only once it is attached to a view's
            // GestureRecognizers.
            this.TapGesture = new TapGestureRecognizer();
            this.TapGesture.Tapped += (s, e) =>
            {
                this.NavigateToPage();
            };
        }

        #region Events

        public void NavigateToPage()
        {
            BasePage page = TemplatedPageFactory.GetPageInstanceWithID(this.LinkPageID, this.DeviceItemID);
            // The push is not awaited, so NavigateToPage returns before the new page appears.
            this.Navigation.PushAsync(page);
        }

        #endregion
    }
}
