/*
 * Adds nothing to TimePicker; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class ASTimePicker : TimePicker
    {
        public ASTimePicker() : base()
        {
        }
    }
}
