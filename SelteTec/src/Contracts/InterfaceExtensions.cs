/*
 * Extension methods that turn Bluetooth scanning and connection step enums into display text, plus
 * a check of whether a connection step lies inside the active connection sequence. The string
 * methods start from an empty string and change it only for listed cases, so any enum value
 * without a case comes back blank.
 */
namespace SelteTec.Contracts
{
    static class BluetoothScanningStepMethods
    {
        #region public
        /// <summary>
        /// Only Idle, ScanningForDevices and StoppingScan have text. Any other value returns "".
        /// </summary>
        public static string GetString(this BluetoothScanningStep step)
        {
            string name = "";

            switch (step)
            {
                case BluetoothScanningStep.Idle: name = "Idle"; break;
                case BluetoothScanningStep.ScanningForDevices: name = "Scanning for Devices"; break;
                case BluetoothScanningStep.StoppingScan: name = "Stopping Scan"; break;
            }

            return name;
        }
        #endregion
    }

    static class BluetoothConnectionStepMethods
    {
        #region public
        /// <summary>
        /// Both pairing-requested variants give the same text, so the platform cannot be read from
        /// the result. Idle has no case and yields "".
        /// </summary>
        public static string GetString(this BluetoothConnectionStep step)
        {
            string name = "";

            switch (step)
            {
                case BluetoothConnectionStep.ScanningForDevices: name = "Scanning for Devices"; break;
                case BluetoothConnectionStep.StoppingScan: name = "Stopping Scan"; break;
                case BluetoothConnectionStep.ConnectingToDevice: name = "Connecting to Device"; break;
                case BluetoothConnectionStep.ConnectedToDevice: name = "Connected to Device"; break;
                case BluetoothConnectionStep.NegotiatingMTU: name = "Negotiating MTU"; break;
                case BluetoothConnectionStep.GettingServices: name = "Getting Services"; break;
                case BluetoothConnectionStep.GettingCharacteristics: name = "Getting Characteristics"; break;
				case BluetoothConnectionStep.PairingRequestedIOS: name = "Pairing Requested"; break;
				case BluetoothConnectionStep.PairingRequestedAndroid: name = "Pairing Requested"; break;
				case BluetoothConnectionStep.SubscribingToUpdatesAndroid: name = "Subscribing to Updates"; break;
				case BluetoothConnectionStep.GettingUnitProperties: name = "Getting Unit Properties"; break;
				case BluetoothConnectionStep.BondedAndReady: name = "Bonded and Ready"; break;
            }

            return name;
        }

        /// <summary>
        /// Counts every step as part of connecting except idle, scanning, stopping the scan and the
        /// final bonded state. For example, ConnectingToDevice returns true and BondedAndReady
        /// returns false. Unlike the methods above, this is a plain static method and not an
        /// extension.
        /// </summary>
        public static bool StepIsPartOfConnectionProcess(BluetoothConnectionStep step)
        {
            bool isPartOfConnectionProcess = true;
            if (step == BluetoothConnectionStep.Idle || 
                step == BluetoothConnectionStep.ScanningForDevices ||
                step == BluetoothConnectionStep.StoppingScan ||
                step == BluetoothConnectionStep.BondedAndReady)
            {
                isPartOfConnectionProcess = false;
            }
            return isPartOfConnectionProcess;
        }
        #endregion
    }
}
