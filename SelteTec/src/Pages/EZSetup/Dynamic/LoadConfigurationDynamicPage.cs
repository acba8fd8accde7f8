/*
 * Shows instruction text and a Yes button on a single step. Pressing Yes passes the lccid control
 * ID from the JSON to OnButtonRequestsCallForNextPage.
 */
using System;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup.Dynamic
{
	public class LoadConfigurationDynamicPage : Base.EZSetupBasePage
	{
		string loadConfigurationControlID;

		public LoadConfigurationDynamicPage() : base("Load Configuration")
		{
			SetPageID("ezd_2");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonLoadConfigurationPage json = JsonConvert.DeserializeObject<JsonLoadConfigurationPage>(jsonString);
			ConfigureWithBaseJson(json);

			// Read in OnJsonStringRecieved; the Yes handler uses it, so the JSON must have arrived
			// first.
			loadConfigurationControlID = json.lccid;

			Label instructionLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("in"));
			instructionLabel.VerticalTextAlignment = TextAlignment.Center;
			instructionLabel.VerticalOptions = LayoutOptions.FillAndExpand;

			AEBottomButton button = ButtonFactory.BottomButton(GetTerm("yb"), OnYesButtonPressed);
			button.VerticalOptions = LayoutOptions.End;
			// The large top margin pushes the Yes button down, below the instruction text.
			button.Margin = new Thickness(20,100,20,10);

			StackLayout stack = new StackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					instructionLabel,
					button
				}
			};
			DrawMainContent(json, stack);
			// The Next bottom button is shown at once. This page does not override
			// OnNextButtonPressed, so DrawMainContent attaches no handler to it.
			ShowNextButton();
		}

		void OnYesButtonPressed(object sender, EventArgs args)
		{
			OnButtonRequestsCallForNextPage(loadConfigurationControlID);
		}
	}
}
