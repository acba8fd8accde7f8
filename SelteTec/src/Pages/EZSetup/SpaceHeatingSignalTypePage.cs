/*
 * Asks whether the space-heating setpoint arrives over the network (ID 1) or as an analog signal
 * (ID 2), and stores the choice in eZSetupHelper. Next then routes to the following step based on
 * that stored type and the applications selected earlier.
 */
using System;
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
	public class SpaceHeatingSignalTypePage : Base.EZSetupBasePage
	{

		public SpaceHeatingSignalTypePage() : base("Space Heating Setpoint Signal Type")
		{
			SetPageID("ez_312");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
			ConfigureWithBaseJson(json);

			IList<RadioSelectionListItem> itemList = new List<RadioSelectionListItem>();
			// The item IDs are cast straight to SignalType in OnItemSelected.
			itemList.Add(new RadioSelectionListItem()
			{
				Title = GetTerm("n"),
				ID = 1
			});
			itemList.Add(new RadioSelectionListItem()
			{
				Title = GetTerm("a"),
				ID = 2
			});

			Label instructionLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("rsst"));
			RadioSelectionListView itemSelectionList = GetItemListView(itemList);
			StackLayout stack = new StackLayout
			{
				Children =
				{
					instructionLabel,
					itemSelectionList
				}
			};

			DrawMainContent(json, stack);

		}

		protected override void OnItemSelected(int selectedItemID)
		{
			SignalType signalType = (SignalType)selectedItemID;
			user.eZSetupHelper.SetSpaceHeatingSignalType(signalType);
			ShowNextButton();
		}
			
		protected override void OnNextButtonPressed()
		{
			// Analog opens the analog input page. Network opens the hot-water mode page if hot
			// water is selected, otherwise the other-mode page if other is selected, otherwise it
			// saves the configuration to the unit. Any other value does nothing.
			SignalType signalType = user.eZSetupHelper.spaceHeatingSignalType;
			Trace("Signal Type: " + signalType);
			if (signalType == SignalType.Analog)            {                Navigation.PushAsync(new SpaceHeatingAnalogInputPage());            }
            else if (signalType == SignalType.Network)
            {
                if (user.eZSetupHelper.DomesticHotWaterSelected())                {                    Navigation.PushAsync(new DHWOperationModePage());                }                else if (user.eZSetupHelper.OtherSelected())                {                    Navigation.PushAsync(new OtherOperationModePage());                }
                else
                {                    SaveEZConfigDataToUnit();                }            }		}
	}
}
