/*
 * Navigation targets. Declaration order sets their underlying integer values, starting at zero
 * with UnitStatus.
 */
namespace SelteTec.Constants
{
    public enum NavCommand
    {
        UnitStatus,
        Trending,
        Diagnostics,
        Calibration,
        EZSetup,
        AdvancedSetup,
        PlantOverview,
        DeviceList,
        ServiceForms,
        OnAER,
        AccessCodeEntry,
        BluetoothDisconnected,
        DeviceServiceForm
    }
}
