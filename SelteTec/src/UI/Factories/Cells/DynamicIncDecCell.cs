/*
 * Cell that forwards each change of an IncDecView's Value as a control command under its
 * ControlID.
 */
using System;
using SelteTec.UI.Factories.IncDec;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicIncDecCell : DynamicCell
    {
        public int Min { get; set; }
        public int Max { get; set; }
        public int Value { get; set; }

        public DynamicIncDecCell() : base()
        {
            
        }
        
        #region Events

        public void OnIncDecValueChanged(object sender, EventArgs args)
        {
            IncDecView incDecView = sender as IncDecView;
            // Relies on the sender being the IncDecView this handler is attached to.
            this.SendControlCommand(incDecView.Value);
        }

        #endregion
    }
}
