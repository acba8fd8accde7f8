// Stand-in for Plugin.BLE (no registry here serves it): the members the app calls. It is plain:
// Bluetooth is reported on and a scan finds nothing, so no device is ever connected through it.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE {
    public static class CrossBluetoothLE {
        public static IBluetoothLE Current { get; } = new BluetoothLE();
    }

    class BluetoothLE : IBluetoothLE {
        /// <summary>
        /// StateChanged keeps no handler and IsOn is fixed at true; Plugin.BLE reports the
        /// adapter's real state and raises StateChanged when it changes.
        /// </summary>
        public event EventHandler<BluetoothStateChangedArgs> StateChanged { add { } remove { } }
        public bool IsOn => true;
        public IAdapter Adapter { get; } = new Adapter();
    }

    class Adapter : IAdapter {
        /// <summary>
        /// These four events keep no handler, so none ever fires; Plugin.BLE raises them as devices
        /// are found, connected and lost.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceDiscovered { add { } remove { } }
        public event EventHandler<DeviceEventArgs> DeviceConnected { add { } remove { } }
        public event EventHandler<DeviceEventArgs> DeviceDisconnected { add { } remove { } }
        public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost { add { } remove { } }
        public event EventHandler ScanTimeoutElapsed;

        public bool IsScanning { get; private set; }
        public int ScanTimeout { get; set; } = 10000;
        public IReadOnlyList<IDevice> ConnectedDevices { get; } = new List<IDevice>();

        /// <summary>
        /// Finds no device. It only waits ScanTimeout milliseconds and then raises
        /// ScanTimeoutElapsed if no stop came first. A stop does not end that wait early.
        /// </summary>
        public async Task StartScanningForDevicesAsync() {
            IsScanning = true;
            await Task.Delay(ScanTimeout);
            if (IsScanning) {
                IsScanning = false;
                ScanTimeoutElapsed?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public Task StopScanningForDevicesAsync() {
            IsScanning = false;
            return Task.CompletedTask;
        }

        public Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default(ConnectParameters), CancellationToken cancellationToken = default(CancellationToken)) {
            // Connecting always fails here, where Plugin.BLE connects to the device.
            throw new InvalidOperationException("No Bluetooth device is reachable here.");
        }

        public Task DisconnectDeviceAsync(IDevice device) {
            return Task.CompletedTask;
        }
    }
}

namespace Plugin.BLE.Abstractions {
    public enum BluetoothState { Unknown, Unavailable, Unauthorized, TurningOn, On, TurningOff, Off }

    public enum DeviceState { Disconnected, Connecting, Connected, Limited }

    public enum ConnectionInterval { Normal, High, Low }

    public struct ConnectParameters {
        public ConnectParameters(bool autoconnect = false, bool forceBleTransport = false) {
            AutoConnect = autoconnect;
            ForceBleTransport = forceBleTransport;
        }

        public bool AutoConnect { get; }
        public bool ForceBleTransport { get; }
    }
}

namespace Plugin.BLE.Abstractions.Contracts {
    public interface IBluetoothLE {
        event EventHandler<BluetoothStateChangedArgs> StateChanged;
        bool IsOn { get; }
        IAdapter Adapter { get; }
    }

    public interface IAdapter {
        event EventHandler<DeviceEventArgs> DeviceDiscovered;
        event EventHandler<DeviceEventArgs> DeviceConnected;
        event EventHandler<DeviceEventArgs> DeviceDisconnected;
        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        event EventHandler ScanTimeoutElapsed;
        bool IsScanning { get; }
        int ScanTimeout { get; set; }
        IReadOnlyList<IDevice> ConnectedDevices { get; }
        Task StartScanningForDevicesAsync();
        Task StopScanningForDevicesAsync();
        Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default(ConnectParameters), CancellationToken cancellationToken = default(CancellationToken));
        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IDevice : IDisposable {
        Guid Id { get; }
        string Name { get; }
        DeviceState State { get; }
        Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task<int> RequestMtuAsync(int requestValue);
        bool UpdateConnectionInterval(ConnectionInterval interval);
    }

    public interface IService {
        Guid Id { get; }
        Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync();
    }

    public interface ICharacteristic {
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;
        Guid Id { get; }
        byte[] Value { get; }
        bool CanWrite { get; }
        Task<byte[]> ReadAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default(CancellationToken));
        Task StartUpdatesAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task StopUpdatesAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}

namespace Plugin.BLE.Abstractions.EventArgs {
    public class DeviceEventArgs : System.EventArgs {
        public IDevice Device { get; set; }
    }

    public class DeviceErrorEventArgs : DeviceEventArgs {
        public string ErrorMessage { get; set; }
    }

    public class CharacteristicUpdatedEventArgs : System.EventArgs {
        public ICharacteristic Characteristic { get; set; }
    }

    public class BluetoothStateChangedArgs : System.EventArgs {
        public BluetoothState NewState { get; set; }
    }
}
