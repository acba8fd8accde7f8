/*
 * Lets the user choose how domestic hot water priority is handled, from three options in a picker,
 * and keeps that choice in the shared `user.eZSetupHelper`. The content is built only after the
 * page JSON arrives, and the helper is then set to `SwingBoiler` so it matches the picker's first
 * entry. On Next, `SwingBoiler` leads to the swing boiler settings page; any other choice saves
 * the configuration straight away.
 */
using System;
using System.Collections.Generic;
using SelteTec.Classes.EZSetup;
using SelteTec.Constants;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class DHWPriorityPage : EZSetupBasePage
    {
        public DHWPriorityPage() : base("Domestic Hot Water Priority")
        {
            SetPageID("ez_4", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage page = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(page);

            // The values 1 to 3 are passed to the picker, but the selection handler tells the
            // options apart by their displayed text, not by these numbers.
            Dictionary<string, int> options = new Dictionary<string, int>
            {
                {GetTerm("sb"), 1},
                {GetTerm("sv"),  2},
                {GetTerm("spb"),    3}
            };

            // Initial index 0 shows the first option, the "sb" term, as selected.
            StackLayout dhwPriorityConfigTypeCell = CellFactory.PickerCell(GetTerm("dhwpc"), 
                                                                           options, 
                                                                           0, 
                                                                           OnPriorityConfigOptionSelected);

            StackLayout dhwPriorityConfigTypeStack = new StackLayout 
            { 
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children =
                {
                    dhwPriorityConfigTypeCell
                }
            };

            DrawMainContent(page, dhwPriorityConfigTypeStack);

            // Stores the same choice the picker shows at index 0, so Next gives a consistent
            // result even if the picker is never touched.
            user.eZSetupHelper.SetDHWPriorityConfigType(DHWPriorityConfigType.SwingBoiler);
            ShowNextButton(true);
        }



        private void OnPriorityConfigOptionSelected(object sender, EventArgs args)
        {
            Picker picker = sender as Picker;
            string selectedItem = (string)picker.SelectedItem;

            // Compares the picked text with the terms; any text other than the "sb" or "sv" term
            // ends up as `SetpointBoost`.
            if (selectedItem.Equals(GetTerm("sb")))
            {
                user.eZSetupHelper.SetDHWPriorityConfigType(DHWPriorityConfigType.SwingBoiler);
            }
            else if (selectedItem.Equals(GetTerm("sv")))
            {
                user.eZSetupHelper.SetDHWPriorityConfigType(DHWPriorityConfigType.SwingValves);
            }
            else
            {
                user.eZSetupHelper.SetDHWPriorityConfigType(DHWPriorityConfigType.SetpointBoost);
            }
        }

        protected override void OnNextButtonPressed()
        {
            Trace("Next pressed: " + user.eZSetupHelper.dhwPriorityConfigType);

            // Only `SwingBoiler` needs more settings; the other two types save from this page.
            if (user.eZSetupHelper.dhwPriorityConfigType == DHWPriorityConfigType.SwingBoiler)
            {
                Navigation.PushAsync(new DHWSwingBoilerSettingsPage());
            }
            else
            {
                SaveEZConfigDataToUnit();
            }
        }
    }
}
