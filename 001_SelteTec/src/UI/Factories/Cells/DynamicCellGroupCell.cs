using System;
using SelteTec.Classes;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    /// <summary>
    /// Cell carrying an on or off value for a group; the change handler takes no action.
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
        }

        #endregion
    }
}
