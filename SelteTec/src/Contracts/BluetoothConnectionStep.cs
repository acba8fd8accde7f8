/*
 * Bluetooth connection stages, listed from Idle to BondedAndReady. Pairing and subscribing steps
 * carry separate iOS and Android variants.
 */
namespace SelteTec.Contracts
{
    public enum BluetoothConnectionStep
    {
        Idle,
        ScanningForDevices,
        StoppingScan,
        ConnectingToDevice,
        ConnectedToDevice,
        NegotiatingMTU,
        GettingServices,
        GettingCharacteristics,
        PairingRequestedIOS,
        PairingRequestedAndroid,
        SubscribingToUpdatesAndroid,
        GettingUnitProperties,
        BondedAndReady
    }
}
