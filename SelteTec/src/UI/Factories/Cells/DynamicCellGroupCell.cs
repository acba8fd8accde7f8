using System;
using SelteTec.Classes;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    /// <summary>
    /// Cell carrying an on or off value for a group; a change is sent like a switch's.
    /// </summary>
    public class DynamicCellGroupCell : DynamicCell
    {
        public bool Value { get; set; }

        public DynamicCellGroupCell() : base()
        {

        }

        #region UI Events

        public void OnValueChanged(object sender, EventArgs args)
        {
            this.Value = (sender as CellGroup.CellGroupView).Value;
            this.SendControlCommand(this.Value.ToString().ToLower());
        }

        #endregion
    }
}
