/*
 * Label subtype carrying an extra LineHeight number for code that reads it.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class ParagraphLabel : Label
    {
        public double LineHeight { get; set; }

        public ParagraphLabel() : base()
        {
        }
    }
}
