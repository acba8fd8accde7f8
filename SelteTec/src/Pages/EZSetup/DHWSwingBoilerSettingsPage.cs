/*
 * Builds the swing boiler settings form from page JSON. The form has one role selector per boiler
 * listed in `page.bd`, two valve address entries, a default boiler load choice, a DHW pump
 * address, pump control and tank type. Each control writes straight into `user.eZSetupHelper`
 * through its own handler. After drawing, the page pushes every default into the helper, so all
 * values are set even if the user changes nothing. The `deviceRoles` list is created while
 * building the form and then edited in place by the role handler, which sends the whole list again
 * each time. On Next, a four-port tank continues to its own settings page; any other tank saves.
 */
using SelteTec.Classes.EZSetup;
using SelteTec.Constants;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Cells;
using SelteTec.UI.Factories.Segment;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class DHWSwingBoilerSettingsPage : EZSetupBasePage
    {
        /// <summary>
        /// Rebuilt on each JSON arrival, with one entry per boiler; `OnBoilerRoleSegmentSelected`
        /// finds entries by `Name`.
        /// </summary>
        private IList<SwingBoilerRoleData> deviceRoles;

        public DHWSwingBoilerSettingsPage() : base("DHW Swing Boiler Settings")
        {
            SetPageID("ez_41", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonSwingBoilerSettingsPage page = JsonConvert.DeserializeObject<JsonSwingBoilerSettingsPage>(jsonString);
            ConfigureWithBaseJson(page);

            StackLayout boilerListStack = new StackLayout { Spacing = 0 };

            deviceRoles = new List<SwingBoilerRoleData>();
            // The handler casts the selected segment value to `SwingBoilerSettingType`, and each
            // row starts at `(int)settingType`, so 1, 2 and 3 must equal that enum's values.
            Dictionary<string, int> roleOptions = new Dictionary<string, int>
            {
                {GetTerm("sh"), 1},
                {GetTerm("dhw"), 2},
                {GetTerm("sg"), 3}
            };

            // Every branch in the loop assigns it, so `NotSet` never reaches a row.
            SwingBoilerSettingType settingType = SwingBoilerSettingType.NotSet;
            foreach(JsonConfigurationSwingBoilerDeviceRole role in page.bd)
            {
                // Role code "sh" gives `SpaceHeater` and "dhw" gives `DomesticHotWater`; any other
                // code, including an unknown one, falls through to `SwingBoiler`.
                if (role.r.Equals("sh"))
                {
                    settingType = SwingBoilerSettingType.SpaceHeater;
                }else if (role.r.Equals("dhw"))
                {
                    settingType = SwingBoilerSettingType.DomesticHotWater;
                }
                else
                {
                    settingType = SwingBoilerSettingType.SwingBoiler;
                }

                // The row label is the boiler name, and role changes are matched back to
                // `deviceRoles` by that name.
                boilerListStack.Children.Add(CellFactory.SegmentCell(role.n, 
                                                                     roleOptions, 
                                                                     (int)settingType, 
                                                                     OnBoilerRoleSegmentSelected));
                boilerListStack.Children.Add(CellFactory.CellDivider());

                // The same object stays in `deviceRoles`, so later handler edits change what the
                // helper holds once the list has been passed on.
                SwingBoilerRoleData roleData = new SwingBoilerRoleData
                {
                    Name = role.n,
                    BoilerID = role.bid,
                    Role = settingType
                };
                deviceRoles.Add(roleData);
            }

            // SH Valve
            JsonControlListInt shValueAddress = new JsonControlListInt
            {
                min = 1,
                max = 16,
                v = 3,
                t = GetTerm("shsswua")
            };

            // The entry is limited to 1..16 and starts at 3; the handler stores each new value.
            StackLayout shValveAddressCell = CellFactory.DynamicIntEntryCell(shValueAddress, 
                                                                             null, 
                                                                             OnSHValveAddressChanged);
            
            // DHW Valve
            JsonControlListInt dhwValueAddress = new JsonControlListInt
            {
                min = 1,
                max = 16,
                v = 4,
                t = GetTerm("dhwsswua")
            };

            StackLayout dhwValveAddressCell = CellFactory.DynamicIntEntryCell(dhwValueAddress,
                                                                             null,
                                                                             OnDHWValveAddressChanged);

            // Boiler Load
            Dictionary<string, int> boilerLoadOptions = new Dictionary<string, int>
            {
                {GetTerm("sh"), 1},
                {GetTerm("dhw"), 2}
            };

            // Starts at value 1, and after drawing the page stores `SpaceHeater` as the matching
            // default.
            StackLayout boilerLoadCell = CellFactory.SegmentCell(GetTerm("dsbl"), 
                                                                 boilerLoadOptions, 
                                                                 1, 
                                                                 OnBoilerLoadSegmentSelected);


            // DHW Pump
            JsonControlListInt dhwPumpAddress = new JsonControlListInt
            {
                min = 1,
                max = 16,
                v = 5,
                t = GetTerm("dhwpua")
            };

            StackLayout dhwPumpAddressCell = CellFactory.DynamicIntEntryCell(dhwPumpAddress,
                                                                             null,
                                                                             OnDHWPumpAddressChanged);

            // Pump Control
            Dictionary<string, int> pumpControlOptions = new Dictionary<string, int>
            {
                { GetTerm("aa"), 1},
                { GetTerm("ct"), 2}
            };

            // Starts at value 1; the default stored after drawing is `AlwaysOn`, and the handler
            // casts each selected value to `PumpControlType`.
            StackLayout pumpControlCell = CellFactory.SegmentCell(GetTerm("pct"),
                                                                 pumpControlOptions,
                                                                 1,
                                                                 OnPumpControlSegmentSelected);

            // Tank options
            Dictionary<string, int> tankTypeOptions = new Dictionary<string, int>
            {
                {GetTerm("tpt"), 1},
                {GetTerm("fpt"),  2},
                {GetTerm("it"),    3}
            };

            // Index 0 is the two-port tank, which matches the `TwoPortTank` default stored after
            // drawing.
            StackLayout tankTypeCell = CellFactory.PickerCell(GetTerm("dhws"), 
                                                                           tankTypeOptions, 
                                                                           0, 
                                                                           OnTankOptionSelected);


            Label instructionsLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("in"));

            // Dividers and spacers group the form into three blocks: boiler roles, valve
            // addresses, then load, pump and tank settings.
            StackLayout groupLayoutTypeStack = new StackLayout 
            { 
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children =
                {
                    instructionsLabel,
                    CellFactory.CellDivider(),
                    boilerListStack,
                    CellFactory.BottomSpacer(),
                    CellFactory.CellDivider(),
                    shValveAddressCell,
                    CellFactory.CellDivider(),
                    dhwValveAddressCell,
                    CellFactory.CellDivider(),
                    CellFactory.BottomSpacer(),
                    CellFactory.CellDivider(),
                    boilerLoadCell,
                    CellFactory.CellDivider(),
                    dhwPumpAddressCell,
                    CellFactory.CellDivider(),
                    pumpControlCell,
                    CellFactory.CellDivider(),
                    tankTypeCell,
                    CellFactory.CellDivider()
                }
            };

            DrawMainContent(page, groupLayoutTypeStack);
            ShowNextButton(true);
            // Seeds the helper with the initial value of every control, because each handler runs
            // only when its control reports a change.
            user.eZSetupHelper.SetSwingBoilerDeviceRoles(deviceRoles);
            user.eZSetupHelper.SetSpaceHeatingSwingValueAddress(shValueAddress.v);
            user.eZSetupHelper.SetDHWSwingValueAddress(dhwValueAddress.v);
            user.eZSetupHelper.SetDefaultSwingBoilerLoadType(SwingBoilerSettingType.SpaceHeater);
            user.eZSetupHelper.SetDHWPumpAddress(dhwPumpAddress.v);
            user.eZSetupHelper.SetPumpControlType(PumpControlType.AlwaysOn);
            user.eZSetupHelper.SetTankType(TankType.TwoPortTank);
        }


        /// <summary>
        /// Assumes the segment's `SegmentGroupID` equals the boiler name given to its row.
        /// </summary>
        private void OnBoilerRoleSegmentSelected(object sender, EventArgs args)
        {
            SegmentView segmentView = sender as SegmentView;
            SwingBoilerSettingType role = (SwingBoilerSettingType)segmentView.Value;
            string name = segmentView.SegmentGroupID;
            // Stops at the first matching name, so with duplicate names only the first entry
            // changes; when nothing matches, the unchanged list is still sent.
            foreach(SwingBoilerRoleData roleData in deviceRoles)
            {
                if (roleData.Name.Equals(name))
                {
                    roleData.Role = role;
                    break;
                }
            }
            user.eZSetupHelper.SetSwingBoilerDeviceRoles(deviceRoles);
            Trace("I picked a role: " + name + " : " + role);
        }

        private void OnSHValveAddressChanged(object sender, EventArgs args)
        {
            DynamicIntCell cell = sender as DynamicIntCell;
            // No range check here; the 1..16 bounds were given to the cell when it was created.
            int value = cell.Value;
            user.eZSetupHelper.SetSpaceHeatingSwingValueAddress(value);
        }

        private void OnBoilerLoadSegmentSelected(object sender, EventArgs args)
        {
            SegmentView segmentView = sender as SegmentView;
            SwingBoilerSettingType role = (SwingBoilerSettingType)segmentView.Value;
            user.eZSetupHelper.SetDefaultSwingBoilerLoadType(role);
        }

        private void OnDHWValveAddressChanged(object sender, EventArgs args)
        {
            DynamicIntCell cell = sender as DynamicIntCell;
            int value = cell.Value;
            user.eZSetupHelper.SetDHWSwingValueAddress(value);
        }

        private void OnDHWPumpAddressChanged(object sender, EventArgs args)
        {
            DynamicIntCell cell = sender as DynamicIntCell;
            int value = cell.Value;
            user.eZSetupHelper.SetDHWPumpAddress(value);
        }

        private void OnPumpControlSegmentSelected(object sender, EventArgs args)
        {
            SegmentView segmentView = sender as SegmentView;
            PumpControlType pumpControlType = (PumpControlType)segmentView.Value;
            user.eZSetupHelper.SetPumpControlType(pumpControlType);
        }

        private void OnTankOptionSelected(object sender, EventArgs args)
        {
            Picker picker = sender as Picker;
            string selectedItem = (string)picker.SelectedItem;

            // Tells the options apart by their displayed text; any text other than the two-port or
            // four-port term becomes `IndirectTank`.
            if (selectedItem.Equals(GetTerm("tpt")))
            {
                user.eZSetupHelper.SetTankType(TankType.TwoPortTank);
            }
            else if (selectedItem.Equals(GetTerm("fpt")))
            {
                user.eZSetupHelper.SetTankType(TankType.FourPortTank);
            }
            else
            {
                user.eZSetupHelper.SetTankType(TankType.IndirectTank);
            }
        }

        protected override void OnNextButtonPressed()
        {
            EZSetupHelper helper = user.eZSetupHelper;
            // This loop and the traces that follow only log the current settings.
            foreach(SwingBoilerRoleData roleData in user.eZSetupHelper.swingBoilerDeviceRoles)
            {
                Trace("Roll: " + roleData.Name + " : " + roleData.Role);
            }

            Trace("Next pressed: " + helper.spaceHeatingSwingValueAddress + " : " + helper.dhwSwingValueAddress + " : " + helper.defaultSwingBoilerLoadType);
            Trace("more..: " + helper.dhwPumpAddress + " : " + helper.pumpControlType);

            // A four-port tank has its own settings pages, and the last of them saves.
            if (helper.tankType == TankType.FourPortTank)
            {
                Navigation.PushAsync(new FourTankSettingsPage());
                return;
            }

            // Every tank type other than four-port saves from this page.
            SaveEZConfigDataToUnit();
        }
    }
}
