/*
 * Draws the coloured title bar of a trending graph: a title label and a menu chevron in a
 * horizontal row. A tap anywhere on the bar raises OnPressed, which TrendingGraph re-raises as
 * OnTitlePressed. Disable and Enable switch the bar between a dimmed state without the chevron and
 * its normal look.
 */
using System;
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.UI.Graphs
{
	public class TrendingGraphTitleView : StackLayout
	{
		Label titleLabel;
		Image chevronImage;

        public event EventHandler<EventArgs> OnPressed;

		public TrendingGraphTitleView(string colorHex, string title = "")
		{
			// The label expands to fill the row, which pushes the chevron to the right edge.
			titleLabel = LabelFactory.GetLabel(title, 16, Colors.textTrueBlack, CustomFont.Helvetica_55_Roman);
			titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;

			//Image
			chevronImage = new Image
			{
				Source = "icon_graph_menu_chevron.png"
			};

			this.Padding = new Thickness(20, 0, 20, 0);
			this.HeightRequest = 42;
			this.Orientation = StackOrientation.Horizontal;
			this.BackgroundColor = Color.FromHex(colorHex);

            this.Children.Add(titleLabel);
            this.Children.Add(chevronImage);

			var titleSelectTapRecognizer = new TapGestureRecognizer();
			titleSelectTapRecognizer.Tapped += OnButtonPressed;
			this.GestureRecognizers.Add(titleSelectTapRecognizer);

		}

		public void SetTitle(string title)
		{
			titleLabel.Text = title;
		}


        void OnButtonPressed(object sender, EventArgs args)
        {
            if (OnPressed != null)
            {
                // Raised with null event args, so handlers must not rely on them.
                OnPressed.Invoke(this, null);
            }
        }

		public void Disable()
		{
			// Besides clearing IsEnabled, this dims the label to 25% opacity and hides the
			// chevron; Enable reverses all three.
			this.IsEnabled = false;
			titleLabel.Opacity = 0.25;
			chevronImage.IsVisible = false;
		}

		public void Enable()
		{
			this.IsEnabled = true;
			titleLabel.Opacity = 1;
			chevronImage.IsVisible = true;
		}
    }

}
