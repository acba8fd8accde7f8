/*
 * Cell that forwards each change of a SegmentView's Value as a control command under its
 * ControlID.
 */
using System;
using SelteTec.UI.Factories.Segment;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicSegmentCell : DynamicCell
    {
        public int Value { get; set; }

        public DynamicSegmentCell() : base()
        {
            
        }

        #region Event Handlers

        public void OnSegmentValueChanged(object sender, EventArgs args)
        {
            SegmentView segmentView = sender as SegmentView;
            // Relies on the sender being the SegmentView this handler is attached to.
            this.SendControlCommand(segmentView.Value);
        }

        #endregion
    }
}
