// Stand-in for Plugin.BluetoothLE (no registry here serves it): the types and members the app
// calls. CrossBleAdapter.Current is the adapter that the host installs; on these machines that is
// the stand-in unit's adapter.
using System;

namespace Plugin.BluetoothLE {
    public enum AdapterStatus { Unknown, Resetting, Unsupported, Unauthorized, PoweredOff, PoweredOn }

    public enum ConnectionStatus { Disconnected, Disconnecting, Connected, Connecting }

    public enum ConnectionPriority { Normal, High, LowPower }

    public enum PairingStatus { Unavailable, Paired, NotPaired }

    public class ConnectionConfig {
        public bool AutoConnect { get; set; } = true;
        public ConnectionPriority AndroidConnectionPriority { get; set; } = ConnectionPriority.Normal;
    }

    public class CharacteristicGattResult {
        public CharacteristicGattResult(IGattCharacteristic characteristic, byte[] data) {
            Characteristic = characteristic;
            Data = data;
        }

        public IGattCharacteristic Characteristic { get; }
        public byte[] Data { get; }
    }

    public static class CrossBleAdapter {
        public static IAdapter Current { get; set; }
    }

    /// <summary>
    /// These interfaces carry only some of Plugin.BluetoothLE's members, so code that uses other
    /// members of the library does not build against them.
    /// </summary>
    public interface IAdapter {
        bool IsScanning { get; }
        IObservable<AdapterStatus> WhenStatusChanged();
        IObservable<IScanResult> Scan();
        void StopScan();
    }

    public interface IScanResult {
        IDevice Device { get; }
    }

    public interface IDevice {
        string Name { get; }
        Guid Uuid { get; }
        ConnectionStatus Status { get; }
        PairingStatus PairingStatus { get; }
        void Connect(ConnectionConfig config = null);
        void CancelConnection();
        IObservable<ConnectionStatus> WhenStatusChanged();
        IObservable<IDevice> WhenConnected();
        IObservable<int> RequestMtu(int size);
        IObservable<IGattService> DiscoverServices();
        IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicIds);
        IObservable<bool> PairingRequest(string pin = null);
    }

    public interface IGattService {
        Guid Uuid { get; }
        IDevice Device { get; }
        IObservable<IGattCharacteristic> DiscoverCharacteristics();
    }

    public interface IGattCharacteristic {
        IGattService Service { get; }
        Guid Uuid { get; }
        IObservable<CharacteristicGattResult> WhenNotificationReceived();
        IObservable<CharacteristicGattResult> EnableNotifications(bool useIndicationsIfAvailable = false);
        IObservable<CharacteristicGattResult> DisableNotifications();
        IObservable<CharacteristicGattResult> Write(byte[] value);
    }

    public static class DeviceExtensions {
        public static bool IsConnected(this IDevice device) => device.Status == ConnectionStatus.Connected;

        public static bool IsPairingAvailable(this IDevice device) => device.PairingStatus != PairingStatus.Unavailable;
    }
}
