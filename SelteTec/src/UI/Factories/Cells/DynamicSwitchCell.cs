/*
 * Cell that sends a switch's state as the lowercase text "true" or "false" each time it is
 * toggled.
 */
using System;
using SelteTec.Classes;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicSwitchCell : DynamicCell
    {
        public DynamicSwitchCell() : base()
        {

        }

         #region Events

        public void OnSwitchValueChanged(object sender, EventArgs args)
        {
            Switch switchView = sender as Switch;
            // bool.ToString gives "True" or "False", so ToLower produces the lowercase form that
            // is sent.
            this.SendControlCommand(switchView.IsToggled.ToString().ToLower());
        }

        #endregion
    }
}
