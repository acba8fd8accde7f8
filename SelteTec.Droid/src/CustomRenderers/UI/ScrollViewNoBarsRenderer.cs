/*
 * Both scroll bars of every ScrollView on Android are hidden. On first attachment the renderer
 * subscribes to the element's PropertyChanged event. The first property change then turns both
 * bars off and sets a flag, so later changes do nothing.
 */
using System.ComponentModel;
using Android.Content;
using SelteTec.Droid.CustomRenderers.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(ScrollView), typeof(ScrollViewNoBarsRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class ScrollViewNoBarsRenderer : ScrollViewRenderer
    {

        /// <summary>
        /// This flag is set after the first property change so the bars are switched off only once
        /// per renderer.
        /// </summary>
        private bool didOnce;

        public ScrollViewNoBarsRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // Reattachment and detachment return early, so the handler is added only for the first
            // element.
            if (e.OldElement != null || this.Element == null)
                return;

            e.NewElement.PropertyChanged += OnElementPropertyChanged;
        }

        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.didOnce)
                return;
            this.HorizontalScrollBarEnabled = false;
            this.VerticalScrollBarEnabled = false;
            this.didOnce = true;
        }
    }
}
