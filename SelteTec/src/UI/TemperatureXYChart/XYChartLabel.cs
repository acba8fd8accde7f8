/*
 * Builds a chart axis label as a stack of a rounded coloured frame holding text plus a triangle
 * image. The layout of the two depends on the orientation passed in. UpdateTextAndPosition sets
 * the text, with an optional suffix, and slides the whole label along its axis by translation so
 * that it is centred on the value's position. The Hide/Show methods switch between a plain look
 * and the coloured one.
 */
using Xamarin.Forms;
using SelteTec.UI.Factories;
using SelteTec.Styles;

namespace SelteTec.UI.TemperatureXYChart
{
	public class XYChartLabel : StackLayout
	{
		XYChartLabelOrientation chartOrientation;
		public Frame labelFrame;
		Label textLabel;
		Image triangleImage;
		/// <summary>
		/// Kept across updates and appended to every text set by UpdateTextAndPosition.
		/// </summary>
		string suffix = "";

		public XYChartLabel (XYChartLabelOrientation orient = XYChartLabelOrientation.Vertical, bool isRed = false)
		{
			chartOrientation = orient;
			Spacing = 0;
			// Disabled, so the label doesn't respond to user input.
			IsEnabled = false;

			triangleImage = new Image {
				Source = ImageSource.FromFile ("icon_xygraph_tri_vert.png")
			};

			// Vertical labels replace the default triangle image, using the red variant when isRed
			// is set.
			if (orient == XYChartLabelOrientation.Vertical) {
				if (isRed) {
					triangleImage.Source = ImageSource.FromFile ("icon_xygraph_tri_horiz_red.png");
				} else {
					triangleImage.Source = ImageSource.FromFile ("icon_xygraph_tri_horiz.png");
				}
			}
						
			textLabel = LabelFactory.GetLabel ("", 16, Colors.textWhite, CustomFont.Helvetica_55_Roman);
			textLabel.HorizontalTextAlignment = TextAlignment.Center;
			textLabel.VerticalTextAlignment = TextAlignment.Center;
			textLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			labelFrame = new Frame {
				WidthRequest = 50,
				HeightRequest = 27,
				CornerRadius = 5,
				BackgroundColor = Colors.green,
				Content = textLabel,
				HasShadow = false,
				Padding = new Thickness (0, 0, 0, 0)
			};

			if (isRed) {
				labelFrame.BackgroundColor = Colors.red;
			}

			// Vertical labels put the frame then the triangle side by side at the end of the row;
			// other labels stack the triangle above the frame.
			if (chartOrientation == XYChartLabelOrientation.Vertical) {
				HorizontalOptions = LayoutOptions.End;
				Orientation = StackOrientation.Horizontal;
				Children.Add (labelFrame);
				triangleImage.Margin = new Thickness (0, 0, 0, 0);
				Children.Add (triangleImage);
			} else {
				Orientation = StackOrientation.Vertical;
				triangleImage.Margin = new Thickness (0, 0, 0, 0);
				Children.Add (triangleImage);
				Children.Add (labelFrame);
			}

		}

		public void UpdateTextAndPosition(int value, int minValue, int maxValue, double parentAxisDimension) {
			UpdateTextAndPosition ((double)value, minValue, maxValue, parentAxisDimension);
        }

		/// <summary>
		/// The text uses the default double formatting of value, followed by the suffix.
		/// </summary>
		public void UpdateTextAndPosition(double value, int minValue, int maxValue, double parentAxisDimension) {
			string valueToStr = "" + value;
			textLabel.Text = valueToStr + suffix;
			double fullRange = maxValue - minValue;
			double labelOffset = (value - minValue) / fullRange;

			double labelTranslation = (labelOffset) * parentAxisDimension;
			if (chartOrientation == XYChartLabelOrientation.Vertical) {
				// Y is inverted so that larger values sit higher. Example: value 25 in 0..100 on a
				// 200-high axis with a label height of 27 gives 0.75 * 200 - 13.5 = 136.5.
				labelOffset = 1 - labelOffset; // when we update Y for aer trim the values are bottoms to tops
				labelTranslation = (labelOffset) * parentAxisDimension;
				labelTranslation -= (this.Height / 2D);
				this.TranslationY = labelTranslation;
			} else {
				labelTranslation = (labelOffset) * parentAxisDimension;
				// Subtracting half the width centres the label on the value's position rather than
				// aligning its left edge there.
				labelTranslation -= (this.Width / 2D);
				this.TranslationX = labelTranslation;
            }
        }

		public void AppendToValueInTextLabel(string s) {
			this.suffix = s;
        }

		/// <summary>
		/// Opacity 0 hides the triangle but keeps its space in the layout, so the label doesn't
		/// shift.
		/// </summary>
		public void HideGreenUI () {
			triangleImage.Opacity = 0;
			labelFrame.BackgroundColor = Color.Transparent;
			textLabel.TextColor = Colors.black;
		}

		/// <summary>
		/// Always restores green, even for a label built with isRed.
		/// </summary>
		public void ShowGreenUI () {
			triangleImage.Opacity = 1;
			labelFrame.BackgroundColor = Colors.green;
			textLabel.TextColor = Colors.textWhite;
		}

		/// <summary>
		/// Appends only to the current text, so the next UpdateTextAndPosition drops the % unless
		/// it is set as the suffix.
		/// </summary>
		public void AddPercentageToLabel() {
			this.textLabel.Text = this.textLabel.Text + "%";
        }
	}


}
