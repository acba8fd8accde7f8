/*
 * Shows the value read out by a trending graph's needle as white, centred text in a rounded frame
 * of the needle colour, with no padding around the label.
 */
using Xamarin.Forms;
using SelteTec.Styles;

namespace SelteTec.UI.Graphs
{
	public class TrendingNeedleLabelView : Frame
	{
		private Label label;
		public TrendingNeedleLabelView(string needleColor)
		{
			BackgroundColor = Color.FromHex(needleColor);
			CornerRadius = 5;
			HasShadow = false;
			Padding = new Thickness(0,0,0,0);

			label = new Label()
			{
				FontSize = 24,
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};

			Content = label;
		}

		public void SetLabelText(string text)
		{
			label.Text = text;
		}

		/// <summary>
		/// Both numeric overloads format with ToString, which uses the current culture, and pass
		/// the result on to the string overload.
		/// </summary>
		public void SetLabelText(int intValue)
		{
			SetLabelText(intValue.ToString());
		}

		public void SetLabelText(float floatValue)
		{
			SetLabelText(floatValue.ToString());
		}
	}
}
