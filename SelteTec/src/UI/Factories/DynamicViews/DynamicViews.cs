/*
 * Bridges generated controls to the base view's command sending. Each class carries the
 * configuration its control is drawn from (range, current value, decimal places) and a handler
 * that is subscribed to that control's change event. When the event fires, the handler reads the
 * sender's current value and hands it to SendControlCommand. For table rows, the handler instead
 * either opens a page or sends the row's stored value. The handlers cast the sender without
 * checking, so each one must only be attached to the matching control type.
 */
using System;
using SelteTec.UI.Factories.SliderView;
using SelteTec.DRANEDOR.Utils;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories.LargeNumericEntry;

namespace SelteTec.UI.Factories.DynamicViews
{
    public class DynamicDataTableView : DynamicView
    {
        public DynamicDataTableView() : base()
        {
        }

        /// <summary>
        /// A row with a pageID takes priority and opens that page with the row's deviceItemID.
        /// Otherwise the row's controlValue is sent only when this table has a ControlID, and a row
        /// with neither does nothing.
        /// </summary>
        public void OnRowSelected(object sender, EventArgs args) {
            DynamicDataTableViewRow row = sender as DynamicDataTableViewRow;
            if(row.pageID != null) {
                LaunchPageWithID (row.pageID, row.deviceItemID, false);
            }
            else if(this.ControlID != null && row.controlValue != null){
                SendControlCommand (row.controlValue);
            }
        }
    }

    /// <summary>
    /// Plain layout row that carries its tap payload, either the page to open or the value to send,
    /// which OnRowSelected reads.
    /// </summary>
    public class DynamicDataTableViewRow : Xamarin.Forms.StackLayout
    {
        public string pageID { get; set; }
        public string deviceItemID { get; set; }
        public string controlValue { get; set; }

        public DynamicDataTableViewRow() : base()
        {
        }
    }

    public class DynamicIncDecView: DynamicView
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public double Value{ get; set; }
        public int DecimalPlace { get; set; }

        public DynamicIncDecView(){
        }

        public void OnIncDecValueChanged(object sender, System.EventArgs args) {
            IncDecView incDecView = sender as IncDecView;
            // In that mode the control never changes Value; DumbValue holds the pressed direction,
            // -1 or +1, so that is what gets sent.
            if (incDecView.DumbModeEnabled) {
                SendControlCommand ((object)incDecView.DumbValue);
            }
            else {
                SendControlCommand ((object)incDecView.Value);
            }
        }
    }

    public class DynamicLargeNumericEntryView: DynamicView
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public double Value{ get; set; }
        public int DecimalPlace { get; set; }

        public DynamicLargeNumericEntryView(){
        }

        public void OnIncDecValueChanged(object sender, System.EventArgs args) {
            LargeNumericEntryView incDecView = sender as LargeNumericEntryView;
            SendControlCommand ((object)incDecView.Value);
        }
    }

    public class DynamicOffsetSliderView: DynamicView
    {
        public double ValueRange { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Value { get; set; }
        public int DecimalPlace { get; set; }

        public DynamicOffsetSliderView(){
        }

        public void OnOffsetSliderValueChanged(object sender, System.EventArgs args) {
            SliderView.SliderView offsetSliderView = sender as SliderView.SliderView;
            // The slider's formatted string is sent here, not its numeric Value.
            string offset = offsetSliderView.StringValue;
            SendControlCommand (offset);
        }
    }

    public class DynamicSliderView: DynamicView
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public double Value { get; set; }
        public int DecimalPlace { get; set; }

        public DynamicSliderView(){
        }

        public void OnSliderValueChanged(object sender, System.EventArgs args) {
            SliderView.SliderView offsetSliderView = sender as SliderView.SliderView;
            string offset = offsetSliderView.StringValue;
            SendControlCommand (offset);
        }
    }
}
