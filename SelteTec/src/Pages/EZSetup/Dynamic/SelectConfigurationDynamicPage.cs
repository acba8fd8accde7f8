/*
 * Offers a choice between a stand-alone configuration and a multi-unit configuration. The choice
 * is stored in eZSetupHelper and sent to the unit with the cid control ID.
 */
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup.Dynamic
{
	public class SelectConfigurationDynamicPage : Base.EZSetupBasePage
	{
		string deviceConfigControlID;

		public SelectConfigurationDynamicPage() : base("Select Configuration")
		{
			// The setup helper is created here, before this first step or any later one reads
			// user.eZSetupHelper.
			user.CreateEZSetupHelper();
			SetPageID("ezd_01");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonSelectConfigurationPage json = JsonConvert.DeserializeObject<JsonSelectConfigurationPage>(jsonString);
			ConfigureWithBaseJson(json);

			deviceConfigControlID = json.cid;
			IList<RadioSelectionListItem> itemList = new List<RadioSelectionListItem>();
			itemList.Add(new RadioSelectionListItem()
			{
				Title = GetTerm("sa"),
				ID = (int)ConfigType.StandAlone,
				IconImagePrefix = "icon_ez_config_single"
			});
			// The multi-unit item uses ID 0, not a ConfigType member.
			itemList.Add(new RadioSelectionListItem()
			{
				Title = GetTerm("mu"),
				DetailText = GetTerm("bstc"),
				ID = 0,
				IconImagePrefix = "icon_ez_config_multi"
			});

			// sid preselects the matching item. Next is shown at once only when sid is 0 or 1.
			RadioSelectionListView itemSelectionList = GetItemListView(itemList, true, true, json.sid);
            DrawMainContent(json, itemSelectionList);
            if (json.sid == 0 || json.sid == 1)            {
                ShowNextButton();
            }
			JsonButtonConfirmation buttonConfirmation = json.ccd;
			AddCloseButtonToolbarItem(false, buttonConfirmation);
		}

		protected override void OnItemSelected(int selectedItemID)
		{
			ConfigType configType = (ConfigType)selectedItemID;
			// Sends 1 for stand-alone and 0 for the item with ID 0. Any other ID sends -1. The ID
			// is still cast to ConfigType and stored in the helper.
			int value = -1;
			if (configType == ConfigType.StandAlone)
			{
				value = 1;
			}
			else if (selectedItemID == 0)
			{
				value = 0;
			}

			user.eZSetupHelper.SetConfigType(configType);
			user.SendJsonControlCommand(deviceConfigControlID, value);
		}
	}
}
