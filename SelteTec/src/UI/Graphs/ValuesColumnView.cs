/*
 * Draws the five value labels on the right of a trending graph, from the range minimum at the
 * bottom to the maximum at the top. TrendingGraph sets its width to VALUE_SCALE_WIDTH and calls
 * UpdateLabelsWithMinMax with the chart range at construction and on each graph change.
 */
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;

namespace SelteTec.UI.Graphs
{
	public class ValuesColumnView : StackLayout
	{
		Label label1;
		Label label2;
		Label label3;
		Label label4;
		Label label5;

		public ValuesColumnView(string textColor)
		{
			BackgroundColor = Colors.trendingGraphValueColumnWhite;
			VerticalOptions = LayoutOptions.FillAndExpand;
			Padding = new Thickness(0,11,0,12);
			WidthRequest = TrendingGraph.VALUE_SCALE_WIDTH;

			label1 = SideLabel(textColor);
			label2 = SideLabel(textColor);
			label3 = SideLabel(textColor);
			label4 = SideLabel(textColor);
			label5 = SideLabel(textColor);


			// The labels are added in reverse order, so label5, the maximum, is at the top and
			// label1, the minimum, is at the bottom, with expanding gap views between them.
			this.Children.Add(label5);
			this.Children.Add(GapView());
			this.Children.Add(label4);
			this.Children.Add(GapView());
			this.Children.Add(label3);
			this.Children.Add(GapView());
			this.Children.Add(label2);
			this.Children.Add(GapView());
			this.Children.Add(label1);

		}

		public void UpdateLabelsWithMinMax(float min, float max)
		{
			// The five labels split the range into four equal steps, and values are truncated
			// toward zero. A range of 0 to 100 gives 0, 25, 50, 75, 100; 0 to 10 gives 0, 2, 5, 7,
			// 10; -10 to 10 gives -10, -5, 0, 5, 10.
			var unit = (max - min)/4;
			AddFloatToLabel(label1, min, unit, 0);
			AddFloatToLabel(label2, min, unit, 1);
			AddFloatToLabel(label3, min, unit, 2);
			AddFloatToLabel(label4, min, unit, 3);
			AddFloatToLabel(label5, min, unit, 4);
		}

		private Label SideLabel(string textColor)
		{
			var label = new Label
			{
				TextColor = Color.FromHex(textColor),
				FontSize = 14,
				Margin = new Thickness(10, 0, 10, 0),
				HorizontalTextAlignment = TextAlignment.Center 
			};
			return label;
		}

		private void AddFloatToLabel(Label label, float min, float unit, int index)
		{
			int value = (int) (min + unit * (float) index);
			label.Text = value.ToString();
		}

		private StackLayout GapView()
		{
			var view = new StackLayout()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.Green
			};
			return view;
		}
	}
}
