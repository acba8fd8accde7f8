/*
 * Serializes an EZSetupHelper into the JSON string the unit expects, using short keys and short
 * string codes for enum values. The two top-level builders start a fresh static kvpList, add
 * key/value fragments through the AddKVP overloads, and wrap them into one object with
 * JsonBluetoothReader. Nested objects (manager data, each application, DHW priority settings and
 * swing boiler roles) are built in local lists and inserted as preformatted values, so
 * sub-builders never touch kvpList. Which keys appear depends on configuration type, unit mode,
 * the selected applications and their operation modes.
 */
using System.Collections.Generic;
using SelteTec.Constants;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.Readers;

namespace SelteTec.Classes.EZSetup
{
    public class EZSetupParser
    {
        /// <summary>
        /// Shared by the top-level builders, and each one replaces it at its start. Its content
        /// therefore belongs to whichever builder ran last, and the builders expect to run one at a
        /// time.
        /// </summary>
        private static IList<string> kvpList;

        /// <summary>
        /// Produces an object holding pid and ocv. The bool goes through ToString, so its value
        /// text is True or False.
        /// </summary>
        public static string GetJsonStringForLoadingProfile(int profileID, bool overwriteCalibrationValues)
        {
            kvpList = new List<string>();
            AddKVP("pid", profileID.ToString());
            AddKVP("ocv", overwriteCalibrationValues.ToString());
            return FormattedCommandListAsJsonObject();
        }

        /// <summary>
        /// Top-level keys are added in this order: ur; then mad and ua for networked units; d and t
        /// for StandAlone or Manager; ba; and finally dhwps when DHW priority applies. Example: a
        /// Manager with SpaceHeating and DomesticHotWater yields ur, mad, ua, d, t, ba, dhwps,
        /// while a client with the same applications yields ur, ua, ba.
        /// </summary>
        public static string GetJsonStringForNewConfiguration(EZSetupHelper ez)
        {
            kvpList = new List<string>();

            ConfigType ct = ez.configType;
            UnitModeType um = ez.unitMode;

            // Any ConfigType other than StandAlone, including NotSet, takes the networked branch.
            if (ct == ConfigType.StandAlone)
            {
                AddKVP("ur", "sa");
            }
            else // Network
            {
                // Any unit mode other than Manager, including NotSet, is sent as a client with ur
                // set to cl.
                if (um == UnitModeType.Manager)
                {
                    AddKVP("ur", "ma");

                    // Build the 'manager_data' json object
                    List<string> mdKVPs = new List<string>();
                    AddKVP("mina", ez.minimumAddress, mdKVPs);
                    AddKVP("maxa", ez.maximumAddress, mdKVPs);
                    AddKVP("ssda", ez.ssdAddress, mdKVPs);

                    // Any failsafe mode other than ConstantSetpoint sends the fixed value -100
                    // under fsm in place of failsafeSetpoint.
                    if (ez.failsafeModeType == FailsafeModeType.ConstantSetpoint)
                    {
                        AddKVP("fsm", ez.failsafeSetpoint, mdKVPs);
                    }
                    else
                    {
                        AddKVP("fsm", -100, mdKVPs);
                    }

                    // The manager object is formatted first, then added as a single string value
                    // under mad.
                    string mdJson = FormattedCommandListAsJsonObject(mdKVPs);
                    AddKVP("mad", mdJson);
                }
                else
                {
                    AddKVP("ur", "cl");
                }

                AddKVP("ua", ez.unitAddress);
            }

            if (ct == ConfigType.StandAlone || um == UnitModeType.Manager)
            {
                AddKVP("d", ez.dateString);
                AddKVP("t", ez.timeString);
            }
            
            bool offersShHeating = false;
            bool offersDHW = false;

            // Build the application types array and set flags
            IList<string> applicationTypesKVPs = new List<string>();
            // applicationTypes must be non-null here. Each entry adds one element in list order,
            // and a duplicated type produces a duplicated element. Other sets the same flag as
            // space heating, so Other plus DomesticHotWater also qualifies for DHW priority
            // settings.
            foreach (BoilerApplicationType bat in ez.applicationTypes)
            {
                if (bat == BoilerApplicationType.SpaceHeating)
                {
                    applicationTypesKVPs.Add(GetJsonStringForSpaceHeating(ez));
                    offersShHeating = true;
                }
                else if (bat == BoilerApplicationType.DomesticHotWater)
                {
                    applicationTypesKVPs.Add(GetJsonStringForDomesticHotWater(ez));
                    offersDHW = true;
                }
                else if (bat == BoilerApplicationType.Other)
                {
                    applicationTypesKVPs.Add(GetJsonStringForOther(ez));
                    offersShHeating = true;
                }
            }

            // Wrap applicationTypesKVPs in [] validJson
            string atString = "[" + string.Join(",", applicationTypesKVPs) + "]";

            // An empty application list gives the value [], and it leaves both flags false, so
            // dhwps is skipped.
            AddKVP("ba", atString);

            // Only need dhwps KVP if unit is standalone (default) or manager (DHW Priority settings screen
            // would have been shown and filled out by user), AND is has enough apps to offer DHW priority,
            // which means: Offers space heating or other, AND offers DHW.
            if ((ct == ConfigType.StandAlone || um == UnitModeType.Manager) &&
                offersDHW && offersShHeating)
            {
                string dhwp = GetJsonStringForDHWPrioritySettings(ez);
                AddKVP("dhwps", dhwp);
            }
            
            return FormattedCommandListAsJsonObject();
        }

        /// <summary>
        /// RemoteFireRate is accepted only here; the DHW and Other builders handle just
        /// ConstantSetpoint and RemoteSetpoint. An operation mode that matches no branch yields an
        /// object holding only ak.
        /// </summary>
        public static string GetJsonStringForSpaceHeating(EZSetupHelper ez)
        {
            List<string> shKVPs = new List<string>();
            AddKVP("ak", "sh", shKVPs);

            OperationModeType omt = ez.spaceHeatingOperationMode;
            if (omt == OperationModeType.ConstantSetpoint)
            {
                AddKVP("om", "csp", shKVPs);

                AddKVP("t", ez.spaceHeatingConstantSetpoint, shKVPs);
            }
            else if (omt == OperationModeType.RemoteSetpoint || omt == OperationModeType.RemoteFireRate)
            {
                if (omt == OperationModeType.RemoteSetpoint)
                {
                    AddKVP("om", "rs", shKVPs);
                }
                else
                {
                    AddKVP("om", "rfr", shKVPs);
                }
                
                // Any signal type other than Network is treated as analog input. The analog keys
                // then follow in the order sk, idid, sll, slh, pll, plh, ss.
                if (ez.spaceHeatingSignalType == SignalType.Network)
                {
                    AddKVP("sk", "n", shKVPs);
                }
                else // Analog Input
                {
                    AddKVP("sk", "a", shKVPs);

                    AddKVP("idid", ez.spaceHeatingInputDeviceID, shKVPs);

                    AddKVPsFromAnalogInputData(ez.spaceHeatingAnalogInputData, shKVPs);

                    // This is null when the analog signal type is neither Volts nor Milliamps.
                    string ast = JsonValueForAnalogInputSignalType(ez.spaceHeatingAnalogSignalType);
                    AddKVP("ss", ast, shKVPs);
                }
            }
            else if (omt == OperationModeType.OutdoorAirTemperatureReset)
            {
                AddKVP("om", "oatr", shKVPs);

                // spaceHeatingOATResetData must already be set, or reading its fields throws.
                OATResetData oat = ez.spaceHeatingOATResetData;
                AddKVP("spl", oat.SetpointLow, shKVPs);
                AddKVP("sph", oat.SetpointHigh, shKVPs);
                AddKVP("oatl", oat.OATLow, shKVPs);
                AddKVP("oath", oat.OATHigh, shKVPs);
                AddKVP("oatm", oat.OATMax, shKVPs);
            }
            
            return JsonBluetoothReader.FormattedJsonObject(shKVPs);
        }

        /// <summary>
        /// Mirrors the space heating builder, without its RemoteFireRate and outdoor reset
        /// branches. Any other mode leaves only ak in the object.
        /// </summary>
        public static string GetJsonStringForDomesticHotWater(EZSetupHelper ez)
        {
            List<string> dhwKVPs = new List<string>();
            AddKVP("ak", "dhw", dhwKVPs);
            
            OperationModeType omt = ez.dhwOperationMode;
            if (omt == OperationModeType.ConstantSetpoint)
            {
                AddKVP("om", "csp", dhwKVPs);

                AddKVP("t", ez.dhwConstantSetpoint, dhwKVPs);
            }
            else if (omt == OperationModeType.RemoteSetpoint)
            {
                AddKVP("om", "rs", dhwKVPs);

                if (ez.dhwSignalType == SignalType.Network)
                {
                    AddKVP("sk", "n", dhwKVPs);
                }
                else // Analog Input
                {
                    AddKVP("sk", "a", dhwKVPs);

                    AddKVP("idid", ez.dhwInputDeviceID, dhwKVPs);

                    AddKVPsFromAnalogInputData(ez.dhwAnalogInputData, dhwKVPs);

                    string ast = JsonValueForAnalogInputSignalType(ez.dhwAnalogSignalType);
                    AddKVP("ss", ast, dhwKVPs);
                }
            }
            // No OATR available on this app

            return JsonBluetoothReader.FormattedJsonObject(dhwKVPs);
        }

        /// <summary>
        /// Same shape as the DHW builder, but it reads the other* properties and tags the object
        /// with ak set to o.
        /// </summary>
        public static string GetJsonStringForOther(EZSetupHelper ez)
        {
            List<string> oKVPs = new List<string>();
            AddKVP("ak", "o", oKVPs);
            
            OperationModeType omt = ez.otherOperationMode;
            if (omt == OperationModeType.ConstantSetpoint)
            {
                AddKVP("om", "csp", oKVPs);

                AddKVP("t", ez.otherConstantSetpoint, oKVPs);
            }
            else if (omt == OperationModeType.RemoteSetpoint)
            {
                AddKVP("om", "rs", oKVPs);

                if (ez.otherSignalType == SignalType.Network)
                {
                    AddKVP("sk", "n", oKVPs);
                }
                else // Analog Input
                {
                    AddKVP("sk", "a", oKVPs);

                    AddKVP("idid", ez.otherInputDeviceID, oKVPs);

                    AddKVPsFromAnalogInputData(ez.otherAnalogInputData, oKVPs);

                    string ast = JsonValueForAnalogInputSignalType(ez.otherAnalogSignalType);
                    AddKVP("ss", ast, oKVPs);
                }
            }
            
            return JsonBluetoothReader.FormattedJsonObject(oKVPs);
        }

        /// <summary>
        /// a and p are always sent. FourPortTank adds pump control, ramp rate, indirect ramp rate
        /// and setpoint offset. SwingBoiler adds the swing addresses, default load, pump address,
        /// pump control and the role list. Both sets appear together when both conditions hold.
        /// </summary>
        public static string GetJsonStringForDHWPrioritySettings(EZSetupHelper ez)
        {
            List<string> dhwpKVPs = new List<string>();
            AddKVP("a", JsonValueForTankType(ez.tankType), dhwpKVPs);

            AddKVP("p", JsonValueForDHWPriorityConfigType(ez.dhwPriorityConfigType), dhwpKVPs);

            if (ez.tankType == TankType.FourPortTank)
            {
                AddKVP("pc", JsonValueForPumpControlType(ez.fourTankPumpControl), dhwpKVPs);

                AddKVP("rr", ez.fourTankRampRate, dhwpKVPs);

                AddKVP("sprr", ez.indirectRampRate, dhwpKVPs);

                AddKVP("dhwspo", ez.indirectSetpointOffset, dhwpKVPs);
            }

            if (ez.dhwPriorityConfigType == DHWPriorityConfigType.SwingBoiler)
            {
                AddKVP("shssvua", ez.spaceHeatingSwingValueAddress, dhwpKVPs);

                AddKVP("dhwssvua", ez.dhwSwingValueAddress, dhwpKVPs);

                AddKVP("dsbl", JsonValueForDefaultSwingBoilerLoadType(ez.defaultSwingBoilerLoadType), dhwpKVPs);

                AddKVP("dhwpua", ez.dhwPumpAddress, dhwpKVPs);

                AddKVP("pct", JsonValueForPumpControlType(ez.pumpControlType), dhwpKVPs);
                
                List<string> sbrdValues = new List<string>();

                // swingBoilerDeviceRoles must be non-null here; an empty list leaves out sbrd
                // entirely.
                foreach (SwingBoilerRoleData sbrd in ez.swingBoilerDeviceRoles)
                {
                    sbrdValues.Add(JsonValueForSwingBoilerDeviceRole(sbrd));
                }

                if (sbrdValues.Count > 0)
                {
                    string finalValidJSON = JsonBluetoothReader.WrapJsonObjectsInJsonArray(sbrdValues);

                    AddKVP("sbrd", finalValidJSON, dhwpKVPs);
                }
            }
            
            return JsonBluetoothReader.FormattedJsonObject(dhwpKVPs);
        }

        /// <summary>
        /// Appends the four analog values to the caller's list in fixed key order. inputData is
        /// dereferenced, so it must have been set.
        /// </summary>
        public static void AddKVPsFromAnalogInputData(AnalogInputData inputData, IList<string> dataList)
        {
            AddKVP("sll", inputData.SignalLevelLow, dataList);
            AddKVP("slh", inputData.SignalLevelHigh, dataList);
            AddKVP("pll", inputData.ParameterLevelLow, dataList);
            AddKVP("plh", inputData.ParameterLevelHigh, dataList);
        }
        
        #region Helpers

        private static void ClearKVPs()
        {
            kvpList = new List<string>();
        }

        /// <summary>
        /// The two-argument overloads write to the shared kvpList, while the three-argument ones
        /// write to the list passed in.
        /// </summary>
        private static void AddKVP(string key, string value)
        {
            AddKVP(key, value, kvpList);
        }

        private static void AddKVP(string key, int value)
        {
            AddKVP(key, value, kvpList);
        }

        private static void AddKVP(string key, string value, IList<string> dataList)
        {
            dataList.Add(JsonBluetoothReader.JsonKVP(key, value, false));
        }

        /// <summary>
        /// int values are converted with ToString, so they reach JsonKVP as text exactly like
        /// string values, with the same false third argument.
        /// </summary>
        private static void AddKVP(string key, int value, IList<string> dataList)
        {
            dataList.Add(JsonBluetoothReader.JsonKVP(key, value.ToString(), false));
        }

        private static string FormattedCommandListAsJsonObject()
        {
            return FormattedCommandListAsJsonObject(kvpList);
        }

        private static string FormattedCommandListAsJsonObject(IList<string> dataList)
        {
            return JsonBluetoothReader.FormattedJsonObject(dataList);
        }
        
        /// <summary>
        /// Maps the enum to its wire code. A value without a case returns null, and callers pass
        /// that null on as the value.
        /// </summary>
        public static string JsonValueForAnalogInputSignalType(AnalogInputSignalType signalType)
        {
            if (signalType == AnalogInputSignalType.Volts)
            {
                return "v";
            }
            else if (signalType == AnalogInputSignalType.Milliamps)
            {
                return "ma";
            }

            return null;
        }

        /// <summary>
        /// Maps to 2pt, 4pt or it; any other tank type returns null.
        /// </summary>
        public static string JsonValueForTankType(TankType tankType)
        {
            if (tankType == TankType.TwoPortTank)
            {
                return "2pt";
            }
            else if (tankType == TankType.FourPortTank)
            {
                return "4pt";
            }
            else if (tankType == TankType.IndirectTank)
            {
                return "it";
            }

            return null;
        }

        /// <summary>
        /// Maps to sb, sv or spb; any other value returns null.
        /// </summary>
        public static string JsonValueForDHWPriorityConfigType(DHWPriorityConfigType configType)
        {
            if (configType == DHWPriorityConfigType.SwingBoiler)
            {
                return "sb";
            }
            else if (configType == DHWPriorityConfigType.SwingValves)
            {
                return "sv";
            }
            else if (configType == DHWPriorityConfigType.SetpointBoost)
            {
                return "spb";
            }

            return null;
        }

        /// <summary>
        /// Maps to ao or c; any other pump control type returns null.
        /// </summary>
        public static string JsonValueForPumpControlType(PumpControlType pumpType)
        {
            if (pumpType == PumpControlType.AlwaysOn)
            {
                return "ao";
            }
            else if (pumpType == PumpControlType.Controlled)
            {
                return "c";
            }

            return null;
        }

        /// <summary>
        /// Also used for per-boiler roles. SwingBoiler maps to sg, and any unmatched value returns
        /// null.
        /// </summary>
        public static string JsonValueForDefaultSwingBoilerLoadType(SwingBoilerSettingType settingType)
        {
            if (settingType == SwingBoilerSettingType.SpaceHeater)
            {
                return "sh";
            }
            else if (settingType == SwingBoilerSettingType.DomesticHotWater)
            {
                return "dhw";
            }
            else if (settingType == SwingBoilerSettingType.SwingBoiler)
            {
                return "sg";
            }

            return null;
        }

        /// <summary>
        /// Builds one role object with just bid and r. The BoilerID is sent as stored, even if it
        /// is null.
        /// </summary>
        public static string JsonValueForSwingBoilerDeviceRole(SwingBoilerRoleData roleData)
        {
            List<string> kvps = new List<string>();
            AddKVP("bid", roleData.BoilerID, kvps);

            string role = JsonValueForDefaultSwingBoilerLoadType(roleData.Role);
            AddKVP("r", role, kvps);

            return JsonBluetoothReader.FormattedJsonObject(kvps);
        }

        #endregion
    }
}
