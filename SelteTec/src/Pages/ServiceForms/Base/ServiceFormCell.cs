/*
 * Builds the row view for one service form in a ListView, with date, product and fault title laid
 * out differently on tablets and phones. Each label starts with literal text, which the bindings
 * replace once the row's binding context, a ServiceForm item, is set.
 */
using SelteTec.Data.API;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using Xamarin.Forms;

namespace SelteTec.Pages.ServiceForms.Base
{
	public class ServiceFormCell : ViewCell
	{

		public ServiceFormCell()
		{  
			// Cells stay enabled so taps reach the ListView; row selection is handled by the
			// ListView's ItemSelected.
			IsEnabled = true;

		
			// The 60-unit height matches the RowHeight of the mailbox ListView that uses this
			// cell, so rows are not clipped.
			StackLayout stack = new StackLayout(){
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(10, 0 , 20, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 60,
			};

			// Tablets put all three labels in one horizontal row. Date and model get fixed widths
			// of 100 and 180 so the columns line up from row to row, and the fault title takes the
			// remaining width.
			if (Device.Idiom == TargetIdiom.Tablet){
				Label dateLabel = LabelFactory.GetLabel("date", 17, Colors.green, UI.Factories.CustomFont.Helvetica_75_Bold);
				dateLabel.WidthRequest = 100;
				dateLabel.Margin = new Thickness(35, 0, 20, 0);
				dateLabel.VerticalTextAlignment = TextAlignment.Center;
				dateLabel.HorizontalOptions = LayoutOptions.Start;
				stack.Children.Add(dateLabel);

				Label modelLabel = LabelFactory.GetLabel("model", 17, Colors.textGrey, UI.Factories.CustomFont.Helvetica_45_Light);
				modelLabel.WidthRequest = 180;
				modelLabel.HorizontalOptions = LayoutOptions.Start;
				modelLabel.VerticalTextAlignment = TextAlignment.Center;
				stack.Children.Add(modelLabel);

				Label faultNameLabel = LabelFactory.GetLabel("fault", 17, Colors.black, UI.Factories.CustomFont.Helvetica_75_Bold);
				faultNameLabel.VerticalTextAlignment = TextAlignment.Center;
				faultNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				stack.Children.Add(faultNameLabel);

				//--- Bindings ---
				dateLabel.SetBinding(Label.TextProperty, "Date");
				modelLabel.SetBinding(Label.TextProperty, "ProductName");
				faultNameLabel.SetBinding(Label.TextProperty, "FaultTitle");
			}
			else {
				// On phones the date sits on the left, and the model and fault title stack
				// vertically to its right, so the row needs less width than three side-by-side
				// columns.
				Label dateLabel; 
				// Only the date label's size and font depend on the platform: 14 points on Android
				// and 15 elsewhere.
				if (Device.RuntimePlatform == "Android"){
					dateLabel = LabelFactory.GetLabel("date", 14, Colors.green, UI.Factories.CustomFont.Helvetica_55_Roman);
				}
				else {
					dateLabel = LabelFactory.GetLabel("date", 15, Colors.green, UI.Factories.CustomFont.Helvetica_57_Condensed);
				}

				dateLabel.WidthRequest = 90;
				dateLabel.HorizontalOptions = LayoutOptions.Start;
				dateLabel.VerticalTextAlignment = TextAlignment.Start;

				stack.Children.Add(dateLabel);

				// Zero spacing keeps the model and fault lines close together so both fit within
				// the 60-unit row height.
				StackLayout rightSideStack = new StackLayout()
				{
					Spacing = 0,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				stack.Children.Add(rightSideStack);

				Label modelLabel = LabelFactory.GetLabel("model", 15, Colors.textGrey, UI.Factories.CustomFont.Helvetica_45_Light);
				rightSideStack.Children.Add(modelLabel);

				Label faultNameLabel = LabelFactory.GetLabel("fault", 17, Colors.black, UI.Factories.CustomFont.Helvetica_55_Roman);
				rightSideStack.Children.Add(faultNameLabel);

				// --- Bindings ---
				dateLabel.SetBinding(Label.TextProperty, "Date");
				modelLabel.SetBinding(Label.TextProperty, "ProductName");
				faultNameLabel.SetBinding(Label.TextProperty, "FaultTitle");
			}

			View = stack;
		}
	}
}
