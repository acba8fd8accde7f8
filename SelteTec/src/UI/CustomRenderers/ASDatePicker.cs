/*
 * Adds nothing to DatePicker; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class ASDatePicker : DatePicker
    {
        public ASDatePicker() : base()
        {
        }
    }
}
