/*
 * Holds every answer gathered by the EZ setup flow in one mutable object that EZSetupParser later
 * reads to build the JSON configuration sent to the unit. Each value has a public getter and a
 * matching Set method, so only the class's own setters change it. The helper does no validation,
 * encoding or cross-checking; it only stores what it is given. The constructor seeds config type,
 * unit mode and piping arrangement with NotSet and fills addressing defaults. Application lists,
 * per-application settings and DHW priority values stay at their type defaults (null for
 * references, zero for numbers) until their setters run.
 */
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;

namespace SelteTec.Classes.EZSetup
{
    public class EZSetupHelper
    {
        /// <summary>
        /// The two control IDs are fixed strings assigned once in the constructor, and no setter
        /// exists for them.
        /// </summary>
        public string saveNewConfigControlID { get; private set; }
        public string loadProfileControlID { get; private set; }

        /// <summary>
        /// configType and unitMode together choose the parser's branch: StandAlone, or else manager
        /// versus client.
        /// </summary>
        public ConfigType configType { get; private set; }
        public UnitModeType unitMode { get; private set; }
        /// <summary>
        /// minimumAddress, maximumAddress and ssdAddress are read only when the parser builds the
        /// manager data object.
        /// </summary>
        public int minimumAddress { get; private set; }
        public int maximumAddress { get; private set; }
        public int ssdAddress { get; private set; }
        public FailsafeModeType failsafeModeType { get; private set; }
        public int failsafeSetpoint { get; private set; }
        /// <summary>
        /// Sent only for configurations other than StandAlone.
        /// </summary>
        public int unitAddress { get; private set; }
        /// <summary>
        /// dateString and timeString are sent only for StandAlone or Manager units, and they are
        /// passed through as given with no format check.
        /// </summary>
        public string dateString { get; private set; }
        public string timeString { get; private set; }
        public PipingArrangementType pipingArrangementType { get; private set; }
        public ProfileSourceType profileSourceType { get; private set; }
        public int profileID { get; private set; }
        /// <summary>
        /// Stored by reference, not copied, so later changes to the caller's list show up in the
        /// Selected checks and in the parser's loop. Null until SetApplicationTypes is called.
        /// </summary>
        public IList<BoilerApplicationType> applicationTypes { get; private set; }
        public OperationModeType spaceHeatingOperationMode { get; private set; }
        public int spaceHeatingConstantSetpoint { get; private set; }
        /// <summary>
        /// Null until SetOutdoorAirTempResetData runs. The parser reads its fields when space
        /// heating uses OutdoorAirTemperatureReset, so it must be set before then.
        /// </summary>
        public OATResetData spaceHeatingOATResetData { get; private set; }
        public SignalType spaceHeatingSignalType { get; private set; }
        public string spaceHeatingInputDeviceID { get; private set; }
        public AnalogInputSignalType spaceHeatingAnalogSignalType { get; private set; }
        /// <summary>
        /// Each analog data property stays null until its matching Set...AnalogInputData call. The
        /// parser reads all four of its fields whenever that application's signal type is not
        /// Network.
        /// </summary>
        public AnalogInputData spaceHeatingAnalogInputData { get; private set; }
        public OperationModeType dhwOperationMode { get; private set; }
        public int dhwConstantSetpoint { get; private set; }
        public SignalType dhwSignalType { get; private set; }
        public string dhwInputDeviceID { get; private set; }
        public AnalogInputSignalType dhwAnalogSignalType { get; private set; }
        public AnalogInputData dhwAnalogInputData { get; private set; }
        public OperationModeType otherOperationMode { get; private set; }
        public int otherConstantSetpoint { get; private set; }
        public SignalType otherSignalType { get; private set; }
        public string otherInputDeviceID { get; private set; }
        public AnalogInputSignalType otherAnalogSignalType { get; private set; }
        public AnalogInputData otherAnalogInputData { get; private set; }
        public TankType tankType { get; private set; }
        public DHWPriorityConfigType dhwPriorityConfigType { get; private set; }
        public PumpControlType fourTankPumpControl { get; private set; }
        public int fourTankRampRate { get; private set; }
        public int indirectRampRate { get; private set; }
        public int indirectSetpointOffset { get; private set; }
        public int spaceHeatingSwingValueAddress { get; private set; }
        public int dhwSwingValueAddress { get; private set; }
        public SwingBoilerSettingType defaultSwingBoilerLoadType { get; private set; }
        public int dhwPumpAddress { get; private set; }
        public PumpControlType pumpControlType { get; private set; }
        /// <summary>
        /// Stored by reference. The parser enumerates it whenever the DHW priority type is
        /// SwingBoiler, so it must be set, even if only to an empty list, before serializing.
        /// </summary>
        public IList<SwingBoilerRoleData> swingBoilerDeviceRoles { get; private set; }

        /// <summary>
        /// The defaults give an address range of 1 to 16, with unit and SSD addresses both 1.
        /// Failsafe, profile, date and time are left at their type defaults, so a caller building a
        /// manager configuration must supply them.
        /// </summary>
        public EZSetupHelper()
        {
            saveNewConfigControlID = "save_ezconfig";
            loadProfileControlID = "load_config_profile";
            SetConfigType(ConfigType.NotSet);
            SetUnitModeType(UnitModeType.NotSet);
            SetUnitAddress(1);
            SetMinimumAddress(1);
            SetMaximumAddress(16);
            SetSSDAddress(1);
            SetPipingArrangementType(PipingArrangementType.NotSet);
        }

        public void SetConfigType(ConfigType type)
        {
            configType = type;
        }

        public void SetUnitModeType(UnitModeType type)
        {
            unitMode = type;
        }

        public void SetUnitDate(string date)
        {
            dateString = date;
        }

        public void SetUnitTime(string time)
        {
            timeString = time;
        }

        public void SetUnitAddress(int address)
        {
            unitAddress = address;
        }

        public void SetMinimumAddress(int address)
        {
            minimumAddress = address;
        }

        public void SetMaximumAddress(int address)
        {
            maximumAddress = address;
        }

        public void SetSSDAddress(int address)
        {
            ssdAddress = address;
        }

        public void SetPipingArrangementType(PipingArrangementType type)
        {
            pipingArrangementType = type;
        }

        public void SetFailsafeModeType(FailsafeModeType type)
        {
            failsafeModeType = type;
        }

        /// <summary>
        /// The parser reads this only when failsafeModeType is ConstantSetpoint; for any other mode
        /// the fixed value -100 is sent instead.
        /// </summary>
        public void SetFailsafeSetpont(int setpoint)
        {
            failsafeSetpoint = setpoint;
        }

        public void SetProfileSourceType(ProfileSourceType type)
        {
            profileSourceType = type;
        }

        public void SetProfileID(int pid)
        {
            profileID = pid;
        }

        public void SetApplicationTypes(IList<BoilerApplicationType> types)
        {
            applicationTypes = types;
        }

        /// <summary>
        /// SetApplicationTypes must have been called first; on a null list, Contains throws
        /// NullReferenceException.
        /// </summary>
        public bool SpaceHeatingSelected()
        {
            return applicationTypes.Contains(BoilerApplicationType.SpaceHeating);
        }

        public bool DomesticHotWaterSelected()
        {
            return applicationTypes.Contains(BoilerApplicationType.DomesticHotWater);
        }

        public bool OtherSelected()
        {
            return applicationTypes.Contains(BoilerApplicationType.Other);
        }

        public void SetSpaceHeatingOperationMode(OperationModeType type)
        {
            spaceHeatingOperationMode = type;
        }

        public void SetSpaceHeatingConstantSetpoint(int value)
        {
            spaceHeatingConstantSetpoint = value;
        }

        public void SetSpaceHeatingSignalType(SignalType type)
        {
            spaceHeatingSignalType = type;
        }

        /// <summary>
        /// Creates a new OATResetData on each call, so an object obtained earlier from
        /// spaceHeatingOATResetData is replaced, not modified. The argument order (OAT values
        /// first, setpoints last) differs from the order the parser emits them (spl, sph, oatl,
        /// oath, oatm).
        /// </summary>
        public void SetOutdoorAirTempResetData(int oatLow, int oatHigh, int oatMax, int spLow, int spHigh)
        {
            OATResetData data = new OATResetData();
            data.OATLow = oatLow;
            data.OATHigh = oatHigh;
            data.OATMax = oatMax;
            data.SetpointLow = spLow;
            data.SetpointHigh = spHigh;

            spaceHeatingOATResetData = data;
        }

        public void SetSpaceHeatingInputDeviceID(string deviceID)
        {
            spaceHeatingInputDeviceID = deviceID;
        }

        public void SetSpaceHeatingAnalogSignalType(AnalogInputSignalType signalType)
        {
            spaceHeatingAnalogSignalType = signalType;
        }

        /// <summary>
        /// The four arguments are stored in order as SignalLevelLow, SignalLevelHigh,
        /// ParameterLevelLow and ParameterLevelHigh, in a new object on each call.
        /// </summary>
        public void SetSpaceHeatingAnalogInputData(int sll, int slh, int pll, int plh)
        {
            AnalogInputData data = new AnalogInputData();
            data.SignalLevelLow = sll;
            data.SignalLevelHigh = slh;
            data.ParameterLevelLow = pll;
            data.ParameterLevelHigh = plh;

            spaceHeatingAnalogInputData = data;
        }

        public void SetDHWOperationMode(OperationModeType type)
        {
            dhwOperationMode = type;
        }

        public void SetDHWConstantSetpoint(int value)
        {
            dhwConstantSetpoint = value;
        }

        public void SetDHWSignalType(SignalType type)
        {
            dhwSignalType = type;
        }

        public void SetDHWInputDeviceID(string deviceID)
        {
            dhwInputDeviceID = deviceID;
        }

        public void SetDHWAnalogSignalType(AnalogInputSignalType signalType)
        {
            dhwAnalogSignalType = signalType;
        }

        /// <summary>
        /// Same positional mapping as the space heating version, stored in dhwAnalogInputData.
        /// </summary>
        public void SetDHWAnalogInputData(int sll, int slh, int pll, int plh)
        {
            AnalogInputData data = new AnalogInputData();
            data.SignalLevelLow = sll;
            data.SignalLevelHigh = slh;
            data.ParameterLevelLow = pll;
            data.ParameterLevelHigh = plh;

            dhwAnalogInputData = data;
        }

        public void SetOtherOperationMode(OperationModeType type)
        {
            otherOperationMode = type;
        }

        public void SetOtherConstantSetpoint(int value)
        {
            otherConstantSetpoint = value;
        }

        public void SetOtherSignalType(SignalType type)
        {
            otherSignalType = type;
        }

        public void SetOtherInputDeviceID(string deviceID)
        {
            otherInputDeviceID = deviceID;
        }

        public void SetOtherAnalogSignalType(AnalogInputSignalType signalType)
        {
            otherAnalogSignalType = signalType;
        }

        /// <summary>
        /// Same positional mapping again, stored in otherAnalogInputData.
        /// </summary>
        public void SetOtherAnalogInputData(int sll, int slh, int pll, int plh)
        {
            AnalogInputData data = new AnalogInputData();
            data.SignalLevelLow = sll;
            data.SignalLevelHigh = slh;
            data.ParameterLevelLow = pll;
            data.ParameterLevelHigh = plh;

            otherAnalogInputData = data;
        }

        public void SetTankType(TankType type)
        {
            tankType = type;
        }

        public void SetDHWPriorityConfigType(DHWPriorityConfigType type)
        {
            dhwPriorityConfigType = type;
        }

        public void SetFourTankPumpControlType(PumpControlType type)
        {
            fourTankPumpControl = type;
        }

        public void SetFourTankRampRate(int rate)
        {
            fourTankRampRate = rate;
        }

        public void SetIndirectRampRate(int rate)
        {
            indirectRampRate = rate;
        }

        public void SetIndirectSetpointOffset(int rate)
        {
            indirectSetpointOffset = rate;
        }

        public void SetSpaceHeatingSwingValueAddress(int address)
        {
            spaceHeatingSwingValueAddress = address;
        }

        public void SetDHWSwingValueAddress(int address)
        {
            dhwSwingValueAddress = address;
        }

        public void SetDefaultSwingBoilerLoadType(SwingBoilerSettingType type)
        {
            defaultSwingBoilerLoadType = type;
        }

        public void SetDHWPumpAddress(int address)
        {
            dhwPumpAddress = address;
        }

        public void SetPumpControlType(PumpControlType type)
        {
            pumpControlType = type;
        }

        public void SetSwingBoilerDeviceRoles(IList<SwingBoilerRoleData> devices)
        {
            swingBoilerDeviceRoles = devices;
        }
    }

    /// <summary>
    /// One boiler's role in a SwingBoiler DHW priority setup. The parser sends BoilerID and Role,
    /// but never Name.
    /// </summary>
    public class SwingBoilerRoleData
    {
        public string Name { get; set; }
        public string BoilerID { get; set; }
        public SwingBoilerSettingType Role { get; set; }
    }

    /// <summary>
    /// The five outdoor air temperature reset values, sent under the keys oatl, oath, oatm, spl and
    /// sph.
    /// </summary>
    public class OATResetData
    {
        public int OATLow { get; set; }
        public int OATHigh { get; set; }
        public int OATMax { get; set; }
        public int SetpointLow { get; set; }
        public int SetpointHigh { get; set; }
    }

    /// <summary>
    /// The parser's keys sll, slh, pll and plh map to these four fields in declaration order.
    /// </summary>
    public class AnalogInputData
    {
        public int SignalLevelLow { get; set; }
        public int SignalLevelHigh { get; set; }
        public int ParameterLevelLow { get; set; }
        public int ParameterLevelHigh { get; set; }
    }
}
