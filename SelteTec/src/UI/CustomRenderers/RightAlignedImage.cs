/*
 * Adds nothing to Image; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class RightAlignedImage : Image
    {
        public RightAlignedImage() : base()
        {
        }
    }
}
