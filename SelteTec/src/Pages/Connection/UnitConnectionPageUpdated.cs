/*
 * Scans for Bluetooth LE devices and lists each named device once as a button. Pressing a button
 * starts a chain of callbacks: connect, request a larger MTU, find the notify/write
 * characteristic, enable notifications, pair where needed, and send a JSON command asking for unit
 * properties. Any notification that arrives shows the test and disconnect buttons and hides the
 * scan button. The connection chain's subscriptions are kept in fields so CleanupSubscriptions can
 * dispose them together, and DisconnectDevice reaches the device through the stored
 * characteristic. The scan callback and the UI thread share deviceList, which is guarded by
 * deviceListLock.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Text;
using System.Threading.Tasks;
using Plugin.BluetoothLE;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace SelteTec.Pages.Connection
{
    public class UnitConnectionPageUpdated : ContentPage
    {
        /// <summary>
        /// Service that GetKnownCharacteristic searches for the notify/write characteristic.
        /// </summary>
        private const string rn4678_ServiceUUID = "49535343-fe7d-4ae5-8fa9-9fafd205e455";

        private const string uuid_1 = "49535343-6DAA-4D02-ABF6-19569ACA69FE";
        private const string uuid_2 = "49535343-ACA3-481C-91EC-D85E28A60318";
        private const string uuid_3 = "49535343-1E4D-4BD9-BA61-23C647249616";
        private const string uuid_4 = "49535343-8841-43F4-A8D4-ECBE34729BB3";
        private const string uuid_5 = "49535343-026E-3A9B-954C-97DAEF17E26E";
        private const string uuid_6 = "49535343-4C8A-39B3-2F49-511CFF073B7E";

        private const string rn4678_InitReadUUID = "49535343-6DAA-4D02-ABF6-19569ACA69FE";
        /// <summary>
        /// A single characteristic carries both directions: notifications in, command writes out.
        /// </summary>
        private const string rn4678_NotifyWriteUUID = "49535343-1E4D-4BD9-BA61-23C647249616";

        // Notification Services + Characteristics
        private IGattCharacteristic notifyWriteCharacteristic;

        /// <summary>
        /// Active scan subscription; it is null whenever no scan is running.
        /// </summary>
        IDisposable scanner;
        /// <summary>
        /// Replaced at each scan start. AddDeviceToList, UpdateDeviceListView and
        /// OnDeviceButtonPressed touch it only under deviceListLock, because scan results and UI
        /// events can arrive on different threads.
        /// </summary>
        IList<IDevice> deviceList;
        readonly object deviceListLock = new object();
        StackLayout deviceListView;
        Button scanButton;
        Button testButton;
        Button disconnectButton;

        /// <summary>
        /// Each of these is disposed by CleanupSubscriptions, which skips any that are still null.
        /// </summary>
        IDisposable deviceStatusSub;
        IDisposable deviceConnectedSub;
        IDisposable deviceServicesSub;
        IDisposable deviceCharacteristicsSub;
        IDisposable deviceMTUSub;
        IDisposable receiveNotificationsSub;
        IDisposable enableNotificationsSub;

        Label label;

        bool isScanning;
        /// <summary>
        /// True from Connect until WhenConnected fires. While it is true, a Disconnected status
        /// does not trigger cleanup.
        /// </summary>
        bool isConnecting;
        bool receivedUnitProperties;

        public UnitConnectionPageUpdated()
        {
            var layout = new StackLayout
            {
                BackgroundColor = Color.Red,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            deviceListView = new StackLayout { BackgroundColor = Color.Yellow };
            layout.Children.Add(deviceListView);

            label = new Label { Text = "HEllo jerk", HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            layout.Children.Add(label);

            scanButton = new Button
            {
                Text = "Scan",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                HeightRequest = 40,
                Margin = new Thickness(30),
            };
            scanButton.Pressed += OnScanButtonPressed;
            layout.Children.Add(scanButton);

            testButton = new Button
            {
                Text = "Run Unit Settings Test",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                HeightRequest = 40,
                Margin = new Thickness(30),
            };
            testButton.Pressed += OnTestButtonPressed;
            layout.Children.Add(testButton);
            // The test and disconnect buttons stay hidden until OnJSONReceived shows them.
            testButton.IsVisible = false;

            disconnectButton = new Button
            {
                Text = "Disconnect",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                HeightRequest = 40,
                Margin = new Thickness(30),
            };
            disconnectButton.Pressed += OnDisconnectButtonPressed;
            layout.Children.Add(disconnectButton);
            disconnectButton.IsVisible = false;

            var scroll = new ScrollView { Content = layout };
            Content = scroll;

            isScanning = false;
            // Sets the scan button to "Start Scan", which replaces the "Scan" text set above.
            UpdateButtonText();
            WaitForBLEPowerOn();
        }

		public void WaitForBLEPowerOn()
		{
			// Shows the scan button only while the adapter reports PoweredOn; any other status
			// hides it.
			CrossBleAdapter.Current.WhenStatusChanged().Subscribe(status =>
			{
				if (status == AdapterStatus.PoweredOn)
				{
					scanButton.IsVisible = true;
				}
				else
				{
					scanButton.IsVisible = false;
				}
			});
		}

		#region Scanning

		/// <summary>
		/// The list and the buttons are reset before subscribing, so devices from an earlier scan
		/// do not reappear.
		/// </summary>
		public void StartScanForDevices()
		{
			if (deviceList != null)
			{
				deviceList.Clear();
				deviceList = null;
			}
			deviceList = new List<IDevice>();
			deviceListView.Children.Clear();

			// AddDeviceToList locks the list and moves UI work to the main thread, so it does not
			// matter which thread runs this callback.
			scanner = CrossBleAdapter.Current.Scan().Subscribe(scanResult => 
			{
				AddDeviceToList(scanResult.Device);
			});
		}

		/// <summary>
		/// Disposing the subscription ends the scan. When no scan is running, this only leaves the
		/// field null.
		/// </summary>
		public void StopScanForDevices()
		{
			if (scanner != null)
			{
				scanner.Dispose();
			}
			scanner = null;
		}

		/// <summary>
		/// Toggles scanning. isScanning is updated after the start or stop, and the button text
		/// follows it.
		/// </summary>
		public void OnScanButtonPressed(object sender, EventArgs args)
		{
			if (isScanning)
			{
				StopScanForDevices();
				isScanning = false;
			}
			else
			{
				StartScanForDevices();
				isScanning = true;
			}
			UpdateButtonText();
		}

		public void UpdateButtonText()
		{
			if (isScanning)
			{
				scanButton.Text = "Stop Scan";
			}
			else
			{
				scanButton.Text = "Start Scan";
			}
		}

		/// <summary>
		/// Drops devices without a name, and drops any device whose Uuid is already listed. For
		/// example, if a device is reported ten times during a scan, only its first report adds it
		/// and rebuilds the buttons.
		/// </summary>
		public void AddDeviceToList(IDevice device)
		{
			if (String.IsNullOrEmpty(device.Name))
			{
				return;
			}

			// True when the UUID is not yet in the list. Only then is the device added.
			var isNewDevice = true;

			lock (deviceListLock)
			{
				foreach (var currDevice in deviceList)
				{
					if (currDevice.Uuid.Equals(device.Uuid))
					{
						isNewDevice = false;
						break;
					}
				}

				if (isNewDevice)
				{
					deviceList.Add(device);
					// This call only queues work on the main thread, so the view is not rebuilt
					// while the lock is held. The queued action takes the lock again to copy the
					// list.
					UpdateDeviceListView();
				}
			}
		}

		/// <summary>
		/// Rebuilds every device button on the main thread from a snapshot of deviceList.
		/// </summary>
		public void UpdateDeviceListView()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// The cast holds because this method is the only one that adds children to
				// deviceListView. Old buttons lose their device reference before they are removed.
				foreach (var view in deviceListView.Children)
				{
					((DeviceButton)view).device = null;
				}
				deviceListView.Children.Clear();

				List<IDevice> devices;
				lock (deviceListLock)
				{
					// The copy is taken under the lock, so scan callbacks that add devices cannot
					// change the list while the buttons are built.
					devices = new List<IDevice>(deviceList);
				}

				foreach (var device in devices)
				{
					var deviceButton = new DeviceButton(device);
					deviceButton.Pressed += OnDeviceButtonPressed;

					deviceListView.Children.Add(deviceButton);
				}
			});
		}

		/// <summary>
		/// Starts connecting to the pressed device, then empties the list and its buttons. The scan
		/// subscription is left running, so later scan results can add buttons again.
		/// </summary>
		void OnDeviceButtonPressed(object sender, EventArgs args)
		{
			var deviceButton = sender as DeviceButton;
			if (deviceButton != null)
			{
				receivedUnitProperties = false;
				ConnectToDevice(deviceButton.device); 
			}
			lock (deviceListLock)
			{
				deviceList.Clear();
			}
			UpdateDeviceListView();
		}

		#endregion

		#region Connection

		/// <summary>
		/// Connects without auto-connect, with low-power priority on Android. Errors from either
		/// subscription go to ShowErrorAndCleanup.
		/// </summary>
		void ConnectToDevice(IDevice device)
		{
			isConnecting = true;
			var connectionConfig = new ConnectionConfig
			{
				AutoConnect = false,
				AndroidConnectionPriority = ConnectionPriority.LowPower
			};
			device.Connect(connectionConfig);
			deviceStatusSub = device.WhenStatusChanged().Subscribe(status =>
			{
				// A Disconnected status causes cleanup only after the connection has been
				// established.
				if (status == ConnectionStatus.Disconnected && !isConnecting)
				{
					CleanupSubscriptions();
					DisconnectDevice();
				}
			},
			ShowErrorAndCleanup);//manage error

			deviceConnectedSub = device.WhenConnected().Subscribe(res =>
			{
				// Clearing the flag arms the disconnect handler above. The rest of the chain then
				// continues.
				isConnecting = false;
				ChangeMTU(res);
			},
			ShowErrorAndCleanup);//manage error
		}

		/// <summary>
		/// Requests an MTU of 255. Success and failure both go on to the characteristic lookup, so
		/// a refused MTU does not stop the connection.
		/// </summary>
		void ChangeMTU(IDevice device) 
		{
			 deviceMTUSub = device.RequestMtu(255).Subscribe(result =>
			{
				GetKnownCharacteristic(device);
			},
			exception =>
			 {
				 GetKnownCharacteristic(device);
			 });
		}

        /// <summary>
        /// Stores the characteristic for SendBluetoothJSONCommand and DisconnectDevice. The
        /// notification handler is subscribed before notifications are enabled, so notifications
        /// that arrive right after enabling reach OnJSONReceived.
        /// </summary>
        void GetKnownCharacteristic(IDevice device)
        {
            var serviceGuid = new Guid(rn4678_ServiceUUID);
            var notifyGuid = new Guid(rn4678_NotifyWriteUUID);
            deviceCharacteristicsSub = device.GetKnownCharacteristics(serviceGuid, notifyGuid).Subscribe(characteristic =>
            {
                notifyWriteCharacteristic = characteristic;
                receiveNotificationsSub = characteristic.WhenNotificationReceived().Subscribe(result =>
                 {
                     OnJSONReceived(result.Data);
                 }, exception =>
                 {
                     
                 });
                // Pairing, and then the unit-properties command, happen only after notifications
                // are enabled, so the reply can be received.
                enableNotificationsSub = characteristic.EnableNotifications().Subscribe(result =>
                {
                    PairToDevice(device);
                },
                ShowErrorAndCleanup);//manage error
            },
            ShowErrorAndCleanup);//manage error
        }


        //This method checks to see if the device is paired. If it is not paired,
        //it tries pairing. If pairing fails, it disconnects the connection and forces the user to retry
        void PairToDevice(IDevice device)
        {
            // On iOS the pairing step is skipped and the command is sent at once. On other
            // platforms without pairing support, no command is sent.
            if (Device.RuntimePlatform == "iOS")
            {
                    GetUnitProperties();
            }

            else if (device.IsPairingAvailable())
            {
                // A device that is already paired gets the command at once. After a fresh pairing
                // the command waits 500 ms, and a failed pairing tears the connection down.
                if (device.PairingStatus != PairingStatus.Paired)
                {
                    device.PairingRequest().Subscribe(isSuccessful =>
                    {
                        if (isSuccessful)
                        {
                            GetUnitPropertiesAfterDelay();

                        }
                        else
                        {
                            CleanupSubscriptions();
                            DisconnectDevice();
                        }
                    }, ShowErrorAndCleanup);//manage error
                }
                else
                {
                    GetUnitProperties();
                }
            }
        }

		#endregion

		#region BLE Commands

		public void GetUnitProperties()
		{
			// The JSON command is framed by a '%' character on each side.
			string command = "%{ \"c\": \"get_unit_properties\"}%";

			SendBluetoothJSONCommand(command);
		}

        /// <summary>
        /// async void, so callers do not wait for the 500 ms delay or see its exceptions.
        /// </summary>
        public async void GetUnitPropertiesAfterDelay()
        {
            await Task.Delay(500);
            GetUnitProperties();
        }

		#endregion

		#region Button press responses

		/// <summary>
		/// The reply to this page-data request is handled by OnJSONReceived like any other
		/// notification.
		/// </summary>
		void OnTestButtonPressed(object sender, EventArgs args)
		{
			var command = "%{ \"c\": \"get_page_data\", \"pid\": \"as_1376235\", \"lt\": \"true\", \"sd\": \"true\"}%";
			SendBluetoothJSONCommand(command);

		}

		/// <summary>
		/// Hides the connected controls, tears down the connection, then shows the scan button
		/// again.
		/// </summary>
		void OnDisconnectButtonPressed(object sender, EventArgs args)
		{
			testButton.IsVisible = false;
			disconnectButton.IsVisible = false;

			CleanupSubscriptions();
			DisconnectDevice();

			scanButton.IsVisible = true;
		}

		#endregion

		#region Subscribed Event methods

		/// <summary>
		/// Encodes the command as UTF-8 and writes it to the stored characteristic. Before the
		/// characteristic is found, or after a disconnect, the command is not sent. Write errors
		/// are ignored.
		/// </summary>
		public void SendBluetoothJSONCommand(string command)
		{
			//Encode the command as a byte array
			var commandByteArray = Encoding.UTF8.GetBytes(command);
			// The local copy keeps the value from turning null between the check and Write if
			// DisconnectDevice runs meanwhile.
			var gattCharacteristic = notifyWriteCharacteristic;
			if (gattCharacteristic != null)
			{
				gattCharacteristic.Write(commandByteArray).Subscribe(
				result =>
				{
				},
					exception =>
					{
                  
					});
			}
		}

		public void OnJSONReceived(byte[] data)
		{
			if (data != null)
			{
                string receivedString = Encoding.UTF8.GetString(data, 0, data.Length);
            }

			// Any notification, whatever its content, switches the controls to the connected
			// state. UI changes are moved to the main thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				testButton.IsVisible = true;
				disconnectButton.IsVisible = true;
				scanButton.IsVisible = false;
			});

			receivedUnitProperties = true;

		}

		/// <summary>
		/// The exception is not used. Every error gets the same teardown as a dropped connection.
		/// </summary>
		void ShowErrorAndCleanup(Exception e)
		{
			CleanupSubscriptions();
			DisconnectDevice();
		}

		#endregion

		#region Cleanup

		/// <summary>
		/// The fields are not set to null, so a later call disposes the same subscriptions again.
		/// </summary>
		void CleanupSubscriptions()
		{
			deviceStatusSub?.Dispose();
			deviceConnectedSub?.Dispose();
			deviceServicesSub?.Dispose();
			deviceCharacteristicsSub?.Dispose();
			deviceMTUSub?.Dispose();
			receiveNotificationsSub?.Dispose();
			enableNotificationsSub?.Dispose();
		}

        /// <summary>
        /// The device is reached through the stored characteristic, so the connection is cancelled
        /// only if GetKnownCharacteristic has stored one.
        /// </summary>
        void DisconnectDevice()
        {
            notifyWriteCharacteristic?.DisableNotifications();
            notifyWriteCharacteristic?.Service.Device.CancelConnection();
            notifyWriteCharacteristic = null;
        }

		#endregion
	}
}
