/*
 * A Xamarin.Forms page that scans for nearby Bluetooth LE devices, lists the ones whose names
 * qualify, and hands the tapped one to the shared JsonBluetoothReader to connect. The page swaps
 * its Content between several lazily built layouts (list with status row, connected, Bluetooth
 * off, before-you-begin, no devices found), picked in OnAppearing and then driven by adapter and
 * Bluetooth state events. The reader reports progress back through the IConnectionStatusReceiver
 * callbacks, which update the shared status label and the stored connection step. Disconnecting
 * also goes through the reader and ends in a delayed rescan. A small ViewCell shows each device's
 * icon and bound Name in the list.
 */
using System;
using System.Collections.Generic;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;
using SelteTec.Data.Readers;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.CustomRenderers;
using System.Text.RegularExpressions;
using SelteTec.Contracts;

namespace SelteTec.Pages.Connection
{
    /// <summary>
    /// Event subscriptions are added in OnAppearing and removed in OnDisappearing, so adapter
    /// events only reach the page while it is shown.
    /// </summary>
    public class UnitConnectionPage : BasePage, IConnectionStatusReceiver
    {
        //Services
        private const string rn4678_ServiceUUID = "49535343-fe7d-4ae5-8fa9-9fafd205e455";

        //Characteristics
        private const string uuid_1 = "49535343-6DAA-4D02-ABF6-19569ACA69FE";
        private const string uuid_2 = "49535343-ACA3-481C-91EC-D85E28A60318";
        private const string uuid_3 = "49535343-1E4D-4BD9-BA61-23C647249616";
        private const string uuid_4 = "49535343-8841-43F4-A8D4-ECBE34729BB3";
        private const string uuid_5 = "49535343-026E-3A9B-954C-97DAEF17E26E";
        private const string uuid_6 = "49535343-4C8A-39B3-2F49-511CFF073B7E";

        // Initial Read
        private const string rn4678_InitReadUUID = "49535343-6DAA-4D02-ABF6-19569ACA69FE";

        // Notifications
        private const string rn4678_NotifyUUID = "49535343-1E4D-4BD9-BA61-23C647249616";

        // Writing
        private const string rn4678_WriteUUID = "49535343-1E4D-4BD9-BA61-23C647249616";

        // Phone Properties
        private IBluetoothLE ble;
        /// <summary>
        /// Shared adapter from CrossBluetoothLE; its events and ConnectedDevices drive the device
        /// list.
        /// </summary>
        private IAdapter adapter;

        // Found Bluetooth Devices
        private List<IDevice> devices;
        /// <summary>
        /// Set when a row is tapped and read by UpdateConnectionStep to build the connecting and
        /// connected messages; cleared again on a connection error.
        /// </summary>
        private IDevice selectedDevice;

        // Stack Layouts 
        private StackLayout mainStack;
        private StackLayout bluetoothErrorStack;
        private StackLayout deviceConnectedStack;
        private StackLayout beforeYouBeginStack;
        private StackLayout noDevicesFoundStack;

        // Device List Page UI
        private Label connectedDeviceLabel;
        private ListView listView;
        private Button rescanButton;
        private StackLayout scanningStack;
        private Label statusLabel;
        private LoadingAnimationIcon loadingIcon;

        // Updated Connection Status
        Regex regex = new Regex(@"GALLEZA-\S-\d{2}-\d{4}");
        /// <summary>
        /// Last step passed to UpdateConnectionStep; OnDisappearing checks it to decide whether a
        /// scan must be stopped.
        /// </summary>
        private BluetoothConnectionStep step;

        public UnitConnectionPage() : base("Unit Connection")
        {
            Title = "Device List";
            AddCloseButtonToolbarItem();
            bypassConnectionMessages = true;

            // Backing list for the ListView; it is cleared on each scan and only grows through
            // AddDeviceToList.
            devices = new List<IDevice>();

            // Get default adapter, initialize scan duration, untested settings
            ble = CrossBluetoothLE.Current;
            adapter = CrossBluetoothLE.Current.Adapter;
            // The adapter timeout is in milliseconds, so each scan runs for 10 seconds before
            // ScanTimeoutElapsed fires.
            adapter.ScanTimeout = 10000;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ble.StateChanged += OnBluetoothStateChanged;
            adapter.DeviceDiscovered += OnDeviceDiscovered;
            adapter.ScanTimeoutElapsed += OnScanTimeoutElapsed;


            if (ble.IsOn)
            {
                // With Bluetooth on, a live connection in the reader shows the connected layout;
                // otherwise the user gets the instructions layout before any scan starts.
                if (JsonBluetoothReader.Instance.IsConnectedToDevice()) ShowDeviceConnectedStack();
                else ShowBeforeYouBeginStack();
            }
            else ShowBluetoothTurnedOffStack();
        }

        protected override void OnDisappearing()
        {
            // device subscriptions
            ble.StateChanged -= OnBluetoothStateChanged;
            adapter.DeviceDiscovered -= OnDeviceDiscovered;
            adapter.ScanTimeoutElapsed -= OnScanTimeoutElapsed;
            // Only a scan started by this page is stopped, judged by the stored step rather than
            // by the adapter.
            if (step == BluetoothConnectionStep.ScanningForDevices) StopScanning();
            // A connection left waiting in the Android pairing step is abandoned when the page
            // goes away.
            if(JsonBluetoothReader.Instance.connectionStep == BluetoothConnectionStep.PairingRequestedAndroid) JsonBluetoothReader.Instance.StopConnectionProcess(null, null, false);
            

            base.OnDisappearing();
        }

        //Starts Bluetooth LE device scanning
        async void StartScanning()
        {
            // Builds or reuses the list layout first, so listView, rescanButton, scanningStack and
            // statusLabel exist before they are touched below.
            ShowMainStack();

            //clears devices in ListView
            devices.Clear();
            // Detaching the source makes the ListView drop the rows of the previous scan, because
            // the cleared List raises no change notification.
            listView.ItemsSource = null;
            rescanButton.IsVisible = false;
            scanningStack.IsVisible = true;
            UpdateStatusLabelText("Scanning for Devices...");
            UpdateConnectionStep(BluetoothConnectionStep.ScanningForDevices);
            // Waits 100 ms after showing the scanning status before enabling the list and adding
            // devices.
            await Task.Delay(100);
            listView.IsEnabled = true;
            //adds already connected devices to ListView
            foreach (IDevice d in adapter.ConnectedDevices)
            {
                // Devices already connected to the phone are listed at once, since a scan may not
                // report them again.
                AddDeviceToList(d);
            }
            //starts scanning nearby devices using BLE and adding them to ListView
            await adapter.StartScanningForDevicesAsync();
        }

        void OnDeviceDiscovered(object sender, DeviceEventArgs args)
        {
            String deviceName = args.Device.Name;
            // Devices with no advertised name are ignored entirely, not even traced.
            if (deviceName != null)
            {
                // A name qualifies if the pattern is found anywhere in it (prefix, one non-space
                // char, two digits, four digits, dash-separated) or if it equals the single
                // literal name below exactly; all other named devices are only traced.
                if (regex.IsMatch(deviceName))
                {
                    AddDeviceToList(args.Device);
                }
                else if (deviceName.Equals("LL_TTT"))
                {
                    AddDeviceToList(args.Device);
                }
                Trace("Device Name:" + deviceName);
            }
        }

        void AddDeviceToList(IDevice device)
        {
            // Duplicate reports of the same device are skipped, so repeated advertisements during
            // one scan add a row only once.
            if (!devices.Contains(device))
            {
                devices.Add(device);
                // The source is reset to null and reassigned because a plain List gives the
                // ListView no change notification; reassigning the same instance alone would not
                // refresh the rows.
                listView.ItemsSource = null;
                listView.ItemsSource = devices;
            }
            // The first listed device replaces the loading icon with the list.
            loadingIcon.IsVisible = false;
            listView.IsVisible = true;
        }

        void OnScanTimeoutElapsed(Object sender, EventArgs args)
        {
            rescanButton.IsVisible = true;
            scanningStack.IsVisible = false;

            // With an empty list after the 10 second window, the whole page switches to the
            // no-devices layout with its own Rescan button.
            if (devices.Count == 0) ShowNoDevicesFoundStack();
        }

        #region BLE Device Scanning
        void StopScanning()
        {
            // Runs on the main thread because it touches view properties and may be called from a
            // Bluetooth state event.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (adapter.IsScanning) await adapter.StopScanningForDevicesAsync();

                // listView, rescanButton and scanningStack are created together in ShowMainStack,
                // so a null listView means the list layout was never built and there is nothing to
                // reset.
                if (listView != null)
                {
                    rescanButton.IsVisible = true;
                    scanningStack.IsVisible = false;
                }
            });
        }
        
        //Attempts device connection when clicked
        void OnUnitSelected(object sender, ItemTappedEventArgs e)
        {
            // Tapping a row holds the status row and disables the list, so a second device cannot
            // be tapped while one connection is in progress.
            if (e.Item == null) return;
            IDevice device = e.Item as IDevice;

            scanningStack.IsVisible = true;
            rescanButton.IsVisible = false;
            listView.IsEnabled = false;
            // Stored before connecting so the status messages for the connecting and connected
            // steps can name this device.
            selectedDevice = device;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // A running scan is stopped and followed by a one second wait before the connect
                // call; with no scan running the connect starts at once.
                if (adapter.IsScanning)
                {
                    UpdateConnectionStep(BluetoothConnectionStep.StoppingScan);
                    await adapter.StopScanningForDevicesAsync();
                    await Task.Delay(1000);
                }

                // Passes this page as the receiver, so the reader's progress and results come back
                // through the callbacks below.
                JsonBluetoothReader.Instance.ConnectToDevice(this, device);
            });
        }
        #endregion

        #region IConnectionStatusReceiver 
        public void OnConnectionCompletedSuccessfully(string jsonString)
        {
        }

        public void OnRequestRescanForDevices()
        {
        }

        public void OnConnectionCompletedSuccessfully()
        {
            // After the link is up, the status moves to fetching unit properties, handed off to
            // the inherited user object.
            UpdateConnectionStep(BluetoothConnectionStep.GettingUnitProperties);
            user.GetLiveJsonUnitProperties();
        }

        public void OnConnectionError(string alertTitle, string alertMessage)
        {
            // Clears the chosen device so a later tap starts from a clean state.
            selectedDevice = null;
            Trace("1");
            // The alert is shown on the main thread and not awaited, so the list controls below
            // are restored immediately while the alert is still open.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DisplayAlert(alertTitle, alertMessage, "Ok");
            });
            Trace("2");
            // Clearing the selection lets the same row be tapped again to retry.
            listView.SelectedItem = null;
            rescanButton.IsVisible = true;
            scanningStack.IsVisible = false;
            listView.IsEnabled = true;
            Trace("3");
            Trace("4");
        }

        public void OnConnectionStatusUpdated(BluetoothConnectionStep step)
        {
            // Forwards each step from the reader so the stored step and the status text stay in
            // sync with the connection process.
            UpdateConnectionStep(step);
        }

        public async void OnDeviceDisconnectedSuccessfully()
        {
            // Waits two seconds after the disconnect, then rescans only if the page is still shown
            // according to the inherited isOnStage flag.
            await Task.Delay(2000);
            if (isOnStage) StartScanning();
        }
        #endregion

        void OnBluetoothStateChanged(object sender, Plugin.BLE.Abstractions.EventArgs.BluetoothStateChangedArgs args)
        {
            // Turning on starts a scan straight away; TurningOn is ignored; any other state (off,
            // turning off, unavailable and so on) stops scanning and shows the Bluetooth-off
            // layout.
            if (args.NewState == BluetoothState.On) StartScanning();
            else if (args.NewState != BluetoothState.TurningOn)
            {
                StopScanning();
                ShowBluetoothTurnedOffStack();
            }
        }

        #region Show/Hide Stacks

        private void ShowMainStack()
        {
            //Create Stack
            if (mainStack == null)
            {
                // All list-layout views are built once on first use and reused by later scans and
                // the disconnect flow.
                loadingIcon = new LoadingAnimationIcon(false);
                loadingIcon.Opacity = 0;

                listView = new ListView
                {
                    ItemTemplate = new DataTemplate(typeof(UnitConnectionCell)),
                    RowHeight = 90,
                    SeparatorColor = Colors.cellDivider
                };
                // Row taps start the connection through OnUnitSelected.
                listView.ItemTapped += OnUnitSelected;

                rescanButton = ButtonFactory.BottomButton("Rescan", OnRescanButtonPressed); ;
                rescanButton.IsVisible = false;
                rescanButton.VerticalOptions = LayoutOptions.End;

                scanningStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 80,
                    Padding = new Thickness(0, 0, 0, 4)
                };

                ActivityIndicator spinner = new ActivityIndicator() { IsRunning = true };
                statusLabel = LabelFactory.Grey16("");
                statusLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                statusLabel.Margin = new Thickness(10, 0, 0, 0);

                // The status row holds only the status label, whose text is set through
                // UpdateStatusLabelText.
                scanningStack.Children.Add(statusLabel);
                

                mainStack = new StackLayout();
                mainStack.Children.Add(loadingIcon);
                mainStack.Children.Add(listView);
                mainStack.Children.Add(rescanButton);
                mainStack.Children.Add(scanningStack);
            }
            // Every call restarts the loading icon with a one second fade-in and hides the list
            // until AddDeviceToList shows it.
            Content = mainStack;
            loadingIcon.IsVisible = true;
            loadingIcon.StartAnimating();
            loadingIcon.Opacity = 0;
            loadingIcon.FadeTo(1, 1000, Easing.SinOut);
            listView.IsVisible = false;
        }

        private void ShowDeviceConnectedStack()
        {
            //Create Stack
            if (deviceConnectedStack == null)
            {
                deviceConnectedStack = new StackLayout
                {
                    Margin = new Thickness(0, 100, 0, 0)
                };

                var label = LabelFactory.GetLabel("Currently connected to", 20, Colors.textGrey, CustomFont.Helvetica_55_Roman);
                label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                deviceConnectedStack.Children.Add(label);

                connectedDeviceLabel = LabelFactory.GetLabel("", 24, Colors.textBlack, CustomFont.Helvetica_55_Roman);
                connectedDeviceLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                deviceConnectedStack.Children.Add(connectedDeviceLabel);

                AEBottomButton button = ButtonFactory.BottomButton("Disconnect", OnDisconnectButtonPressed);
                button.BackgroundColor = Colors.red;
                deviceConnectedStack.Children.Add(button);
            }
            // The name is read from the reader on each call, so a reused layout shows the
            // currently connected device.
            connectedDeviceLabel.Text = JsonBluetoothReader.Instance.GetConnectedDevice().Name;
            Content = deviceConnectedStack;
        }

        private void ShowBluetoothTurnedOffStack()
        {
            string message = "Turn on Bluetooth on this device.";
            // Unlike the other layouts, this one is rebuilt on each call and then faded in over
            // 250 ms.
            bluetoothErrorStack = MessagePageTitleAndMessageStack(ImageFactory.BluetoothErrorMessageIcon(), message, null);
            Content = bluetoothErrorStack;

            bluetoothErrorStack.Opacity = 0;
            bluetoothErrorStack.FadeTo(1, 250, Easing.SinOut);
        }

        private void ShowBeforeYouBeginStack()
        {
            if (beforeYouBeginStack == null)
            {
                var title = "Before You Begin";
                var message = "Make sure you're in the same room as the Benchmark units and that you have activated Bluetooth on the units to which you'd like to connect.";
                // The Android hint is appended when the layout is first built; the layout is then
                // reused.
                if (Device.RuntimePlatform == "Android") message += "\nAlso make sure that 'Location Services' are turned on in your Android Device Settings.";

                var layout = MessagePageTitleAndMessageStack(ImageFactory.BluetoothRangeErrorMessageIcon(), title, message);

                // Both this button and the Rescan buttons lead to StartScanning.
                var button = ButtonFactory.BottomButton("Scan for Devices", OnRescanButtonPressed);

                beforeYouBeginStack = new StackLayout();
                beforeYouBeginStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                beforeYouBeginStack.VerticalOptions = LayoutOptions.FillAndExpand;

                beforeYouBeginStack.Children.Add(layout);
                beforeYouBeginStack.Children.Add(button);
            }
            Content = beforeYouBeginStack;

            beforeYouBeginStack.Opacity = 0;
            beforeYouBeginStack.FadeTo(1, 250, Easing.SinOut);
        }

        private void ShowNoDevicesFoundStack()
        {
            if (noDevicesFoundStack == null)
            {
                var title = "No Benchmark Units Found Nearby";
                var message = "Make sure you're in close proximity to the Benchmark unit you're trying to connect and that it's Bluetooth is turned on.";

                var layout = MessagePageTitleAndMessageStack(ImageFactory.BluetoothRangeErrorMessageIcon(), title, message);

                var button = ButtonFactory.BottomButton("Rescan", OnRescanButtonPressed);

                noDevicesFoundStack = new StackLayout();
                noDevicesFoundStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                noDevicesFoundStack.VerticalOptions = LayoutOptions.FillAndExpand;

                noDevicesFoundStack.Children.Add(layout);
                noDevicesFoundStack.Children.Add(button);
            }
            Content = noDevicesFoundStack;

            noDevicesFoundStack.Opacity = 0;
            noDevicesFoundStack.FadeTo(1, 250, Easing.SinOut);
        }

        private void UpdateConnectionStep(BluetoothConnectionStep nextStep)
        {
            // The stored step is what OnDisappearing inspects to stop a scan.
            step = nextStep;

            // Most steps display their GetString text plus an ellipsis; the two connection steps
            // name the device instead, for example ConnectingToDevice with a device named X gives
            // "Connecting to X...". Those two steps need selectedDevice to be set.
            string message = step.GetString() + "...";
            if (step == BluetoothConnectionStep.ConnectingToDevice) message = "Connecting to " + selectedDevice.Name + "...";
            else if (step == BluetoothConnectionStep.ConnectedToDevice) message = "Connected to " + selectedDevice.Name + "...";
            UpdateStatusLabelText(message);
        }

        private void UpdateStatusLabelText(string text)
        {
            // The label write is queued on the main thread so reader callbacks and scan events can
            // call this from any thread; statusLabel exists only after ShowMainStack has run.
            Device.BeginInvokeOnMainThread(() =>
           {
               statusLabel.Text = text;
           });
        }

        #endregion

        #region Events
        void OnRescanButtonPressed(object sender, EventArgs args)
        {
            StartScanning();
        }
        void OnRefresh(object sender, EventArgs e)
        {
            StartScanning();
        }


        void OnDisconnectButtonPressed(object sender, EventArgs args)
        {
            // Reuses the list layout to show the disconnecting status; the reader later calls
            // OnDeviceDisconnectedSuccessfully, which rescans.
            ShowMainStack();
            rescanButton.IsVisible = false;
            scanningStack.IsVisible = true;
            UpdateStatusLabelText("Disconnecting...");
            // This page is passed as the receiver, so the disconnect result arrives through
            // OnDeviceDisconnectedSuccessfully.
            JsonBluetoothReader.Instance.DisconnectFromDevice(this);
        }
        #endregion
    }

    /// <summary>
    /// Unit Connection Cell
    /// </summary>
    public class UnitConnectionCell : ViewCell
    {
        /// <summary>
        /// Row template for the device list: a fixed icon beside a label bound to the Name property
        /// of each listed IDevice, 90 units high to match the list's RowHeight.
        /// </summary>
        public UnitConnectionCell()
        {
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 90,
            };

            // Add Wifi Icon
            Image wifiIcon = new Image()
            {
                Source = "icon_ez_config_single_green.png"
            };
            stackLayout.Children.Add(wifiIcon);

            //Add Name Label
            Label nameLabel = LabelFactory.GetLabel("_", 20, Colors.textGrey, CustomFont.Brutal_Regular);
            // The placeholder text is replaced through the binding once the cell gets its device
            // as binding context.
            nameLabel.SetBinding(Label.TextProperty, "Name");

            stackLayout.Children.Add(nameLabel);

            // The horizontal stack becomes the cell's whole view.
            View = stackLayout;
        }
    }
}
