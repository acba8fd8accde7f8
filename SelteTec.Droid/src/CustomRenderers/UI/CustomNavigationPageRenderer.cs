/*
 * The toolbar of every NavigationPage on Android is adjusted here. When a view of exactly the
 * Toolbar type is added to the renderer, it is stored and watched for new children. The first
 * AppCompatTextView added to it gets a font from the app's assets, and then the watch ends. On
 * every layout pass, each TextView child of the stored toolbar is moved so that its centre lines
 * up with the toolbar's centre.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using SelteTec.Droid.CustomRenderers.UI;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Content;
using Android.Views;
using SelteTec;
using Toolbar = Android.Support.V7.Widget.Toolbar;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(CustomNavigationPageRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class CustomNavigationPageRenderer : NavigationPageRenderer
    {
        /// <summary>
        /// This field is set in OnViewAdded and stays null until a Toolbar child arrives. OnLayout
        /// checks it for null before use.
        /// </summary>
        Toolbar _toolbar;
        public CustomNavigationPageRenderer(Context context) : base(context)
        {
        }

        public override void OnViewAdded(Android.Views.View child)
        {
            base.OnViewAdded(child);
            // The comparison is on exact type, so a subclass of Toolbar is not captured or
            // watched.
            if (child.GetType() == typeof(Toolbar))
            {
                _toolbar = (Toolbar)child;

                _toolbar.ChildViewAdded += Toolbar_ChildViewAdded;
            }
        }

        void Toolbar_ChildViewAdded(object sender, ChildViewAddedEventArgs e)
        {
            var type = e.Child.GetType();
            var page = Element as NavigationPage;
            // Only a child of exactly AppCompatTextView type matches. Any other child type leaves
            // the handler attached for later additions.
            if (e.Child.GetType() == typeof(AppCompatTextView))
            {
                var textView = (TextView)e.Child;

                Typeface tf = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, "HelveticaNeueLTStd-Roman.otf");
                textView.Typeface = tf;


                // Unsubscribing after the first title view means any text view added to the
                // toolbar later keeps its default font.
                _toolbar.ChildViewAdded -= Toolbar_ChildViewAdded;
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // Uses the toolbar captured in OnViewAdded; nothing to centre until it has been added.
            Toolbar toolbar = _toolbar;
            if (toolbar == null)
                return;

            for (int i = 0; i < toolbar.ChildCount; i++)
            {
                if (toolbar.GetChildAt(i) is TextView)
                {
                    TextView txtTitle = toolbar.GetChildAt(i) as TextView;
                    // Both halves use integer division before conversion to float. For a 1080-wide
                    // toolbar and a 301-wide title, 540 − 150 = 390, so the title starts at x =
                    // 390.
                    float widthView = toolbar.MeasuredWidth / 2;
                    float widthTextView = txtTitle.MeasuredWidth / 2;
                    float newStartPosition = widthView - widthTextView;
                    txtTitle.SetX(newStartPosition);
                }
            }
        }
    }
}
