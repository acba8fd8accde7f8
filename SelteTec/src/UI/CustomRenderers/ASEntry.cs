/*
 * Adds nothing to Entry; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class ASEntry : Entry
    {
        public ASEntry() : base()
        {
           
        }
    }
}
