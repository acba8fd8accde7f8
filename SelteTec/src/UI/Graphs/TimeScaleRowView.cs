/*
 * Draws the row of four time labels under a trending graph, running from the full time window on
 * the left to 0 on the right. TrendingGraph creates it with its main colour and calls
 * UpdateLabelsWithMax whenever the time frame changes. The right padding equals the values column
 * width, so the labels sit under the plotted area only.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.Classes.Trending;

namespace SelteTec.UI.Graphs
{
	public class TimeScaleRowView : StackLayout
	{
		public static Color timeRowColor = Colors.trendingGraphTimeRowGrey;

		Label label1;
		Label label2;
		Label label3;
		Label label4;

		public TimeScaleRowView(string textColor)
		{
			Orientation = StackOrientation.Horizontal;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			Padding = new Thickness(5, 0, TrendingGraph.VALUE_SCALE_WIDTH, 0);
			BackgroundColor = timeRowColor;

			label1 = TimeLabel(textColor);
			label2 = TimeLabel(textColor);
			label3 = TimeLabel(textColor);
			label4 = TimeLabel(textColor);


			// The labels are added in reverse order. Label1, which always reads 0, ends up at the
			// right edge and label4, the full window, at the left. The expanding gap views space
			// them evenly.
			this.Children.Add(label4);
			this.Children.Add(GapView());
			this.Children.Add(label3);
			this.Children.Add(GapView());
			this.Children.Add(label2);
			this.Children.Add(GapView());
			this.Children.Add(label1);
		}

		/// <summary>
		/// Over 60 minutes the labels switch to hours; e.g. 120 gives 0, 0.7, 1.3, 2 hr.
		/// </summary>
		public void UpdateLabelsWithMax(int maxMinutes)
		{
		    // Hours come from integer division, so 90 minutes gives max 1 and labels of 0, 0.3,
		    // 0.7 and 1 hr. Exactly 60 is not over the limit and stays in minutes: 0, 20, 40, 60
		    // min.
		    int max = maxMinutes;
            bool isHours = false;

            if (maxMinutes > 60)
            {
                isHours = true;
                max = maxMinutes / 60;
            }

			AddTimeTextToLabel(label1, max, 0, isHours);
			AddTimeTextToLabel(label2, max, 1, isHours);
			AddTimeTextToLabel(label3, max, 2, isHours);
			AddTimeTextToLabel(label4, max, 3, isHours);

		}

        private Label TimeLabel(string textColor)
		{
			var label = new Label
			{
				TextColor = Color.FromHex(textColor),
				FontSize = 16,
				Margin = new Thickness(0, 0, 0, 0),
				VerticalOptions = LayoutOptions.Center,
			};
			return label;
		}

		/// <summary>
		/// Equal thirds of max: max 10 gives 0, 3.3, 6.7, 10 min.
		/// </summary>
		private void AddTimeTextToLabel(Label label, int max, int index, bool isHours)
		{
			// max * index is an integer multiplication done before the division by 3.0. The "0.#"
			// format keeps at most one decimal and uses the current culture.
			double unit = max * index / 3.0;
			string text = unit.ToString("0.#") + " min";
			if (isHours)
			{
				text = unit.ToString("0.#") + " hr";
			}
			label.Text = text;
		}

		private StackLayout GapView()
		{
			var view = new StackLayout()
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.Green
			};
			return view;
		}

	}
}
