/*
 * Enumerations for setup choices: operation mode, analog input signal, application, configuration,
 * failsafe, piping, pump control, signal source, boiler role, tank, priority scheme, unit role and
 * profile source. Every enum except ConfigType reserves 0 for NotSet, so a newly defaulted field
 * of those types reads as unset.
 */
namespace SelteTec.Contracts.EZSetup
{
    public enum OperationModeType
    {
        NotSet = 0,
        ConstantSetpoint = 1,
        RemoteSetpoint = 2,
        OutdoorAirTemperatureReset = 3,
        RemoteFireRate = 4
    }

    public enum AnalogInputSignalType
    {
        NotSet = 0,
        Volts = 1,
        Milliamps = 2

    }

    public enum BoilerApplicationType
    {
        NotSet = 0,
        SpaceHeating = 1,
        DomesticHotWater = 2,
        Other = 3
    }

    public enum ConfigType
    {
        /// <summary>
        /// NotSet is -1 here, so an uninitialized ConfigType field or default(ConfigType) is
        /// MultiUnit (0), not NotSet; code that tests for an unset value must assign NotSet
        /// explicitly.
        /// </summary>
        NotSet = -1,
        MultiUnit = 0,
        StandAlone = 1
    }

    public enum FailsafeModeType
    {
        NotSet = 0,
        ConstantSetpoint = 1,
        Shutdown = 2
    }

    public enum PipingArrangementType
    {
        NotSet = 0,
        VariablePrimary = 1,
        PrimarySecondary = 2
    }

    public enum PumpControlType
    {
        NotSet = 0,
        AlwaysOn = 1,
        Controlled = 2
    }

    public enum SignalType
    {
        NotSet = 0,
        Network = 1,
        Analog = 2
    }

    public enum SwingBoilerSettingType
    {
        NotSet = 0,
        SpaceHeater = 1,
        DomesticHotWater = 2,
        SwingBoiler = 3
    }

    public enum TankType
    {
        NotSet = 0,
        TwoPortTank = 1,
        FourPortTank = 2,
        IndirectTank = 3
    }

    public enum DHWPriorityConfigType
    {
        NotSet = 0,
        SwingBoiler = 1,
        SwingValves = 2,
        SetpointBoost = 3
    }

    public enum UnitModeType
    {
        NotSet = 0,
        Manager = 1,
        Client = 2
    }

    public enum ProfileSourceType
    {
        NotSet = 0,
        USB = 1,
        Onboard = 2
    }
}
