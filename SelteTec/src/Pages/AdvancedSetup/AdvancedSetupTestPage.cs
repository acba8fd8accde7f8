/*
 * Builds a fixed demonstration page in the constructor, without waiting for JSON. It stacks
 * switch, data, button-entry and picker cells from CellFactory between dividers, adds a header,
 * footer and bottom button, and wraps the whole layout in a vertical scroll view. Every handler
 * only traces the event it received.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.Pages.AdvancedSetup
{
	public class AdvancedSetupTestPage : BasePage
	{
		/// <summary>
		/// Passed to the picker cell as its list of options, with index 0 selected at start.
		/// </summary>
		Dictionary<string, int> nameToColor;	// Dictionary mapping color name strings to hex values

		public AdvancedSetupTestPage() : base("Test Page")
		{
			nameToColor = new Dictionary<string, int>() 
			{
				{ "Aqua", 0x00FFFF },
				{ "Black", 0x000000 },
				{ "Blue", 0x0000FF },
				{ "Gray", 0x808080 },
				{ "Green", 0x008000 },
				{ "Lime", 0x00FF00 }
			};
			
			Title = "Control Screen Test";

				// The order of this list sets the on-screen order of the cells; FullStack places a
				// divider around each one.
				var cells = new List<View> {
					CellFactory.SwitchCell("First Switch", true, OnSwitchCellPressed),
					CellFactory.SwitchCell("Second Switch", false, OnSwitchCellPressed),
					CellFactory.SwitchCell("Third Switch", true, OnSwitchCellPressed),
					CellFactory.DataCell("Fourth Data", "95°F", false),
					CellFactory.ButtonEntryCell("Fifth Button", "My Value Here", OnButtonPressed),
					CellFactory.PickerCell("Sixth Picker", nameToColor, 0, OnPickerSelectedItem),
			};

			var stack = FullStack(cells);

			var scrollView = new ScrollView() { Orientation = ScrollOrientation.Vertical };

			var layout = new StackLayout();
			layout.Children.Add(LabelFactory.TopHeaderInstructionalText("Here are some instructions to tell you what to do on the page"));
			layout.Children.Add(stack);
			layout.Children.Add(LabelFactory.BottomFooterInstructionalText("Footer information sidenote here"));
			layout.Children.Add(ButtonFactory.BottomButton("Test Button", OnBottomButtonPressed));

			scrollView.Content = layout;

			Content = scrollView;
		}

		/// <summary>
		/// Casts the sender to Switch and logs the new toggle value together with the switch's
		/// parent.
		/// </summary>
		public void OnSwitchCellPressed(object sender, ToggledEventArgs args) {
			var s = sender as Switch;

			Trace("Switch pressed " + args.Value + " : " + s.Parent);
		} 

		public void OnButtonPressed(object sender, EventArgs args) {
			Trace("Hey!!!");
		} 

		public void OnBottomButtonPressed(object sender, EventArgs args) {
			Trace("Hey Bottom!!!");
		} 

		/// <summary>
		/// Logs the selected index and item, reading both from the sender cast to Picker.
		/// </summary>
		public void OnPickerSelectedItem(object sender, EventArgs args) {
			var i = sender as Picker;

			Trace("I picked something " + i.SelectedIndex + " : " + i.SelectedItem);
		} 

		public StackLayout FullStack(List<View> cells)	// This is where we can reference the CellFactory to apply components to the main view
		{
			// Spacing 0 keeps the dividers flush against the cells. For three cells the result is
			// divider, cell, divider, cell, divider, cell, divider, which is one more divider than
			// cells; an empty list gives a single divider.
			var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(CellFactory.CellDivider(false));

			foreach (var cell in cells)
			{
				layout.Children.Add(cell);
				layout.Children.Add(CellFactory.CellDivider(false));
			}

			return layout;
		}
	
	}

}
