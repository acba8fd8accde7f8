/*
 * Lets the user find and connect to nearby Bluetooth LE units: it scans, filters results by device
 * name and hands a tapped device to JsonBluetoothReaderMerged.Instance, which reports progress and
 * results back through the IConnectionStatusReceiver callbacks. A Bluetooth status subscription
 * set up in OnAppearing decides which view becomes Content: the Bluetooth-off message, the
 * before-you-begin screen, or the connected-device screen. Starting a scan clears the list,
 * subscribes to Scan and starts a 5-second timeout that stops the scan and then shows either the
 * rescan button or the no-devices screen. Most views are built on first show and reused, and label
 * and list updates from callbacks are posted to the main thread.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Plugin.BluetoothLE;
using System.Threading.Tasks;
using System.Linq;
using SelteTec.Data.Readers;
using SelteTec.UI.CustomRenderers;
using SelteTec.Styles;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using SelteTec.UI.Factories;
using SelteTec.Contracts;

namespace SelteTec.Pages.Connection
{

	public class UnitConnectionPageMerged : BasePage, IConnectionStatusReceiver
	{
		/// <summary>
		/// Devices that passed the name filter, with no two sharing a Uuid; this same instance is
		/// handed to the list view as its ItemsSource.
		/// </summary>
		private List<IDevice> devices;
		/// <summary>
		/// Set when a row is tapped and cleared on a connection error; UpdateConnectionStep reads
		/// its Name for the connecting and connected steps, so those steps need it non-null.
		/// </summary>
		private IDevice selectedDevice;

		StackLayout mainStack;

		StackLayout bluetoothErrorStack;
		StackLayout deviceConnectedStack;
		ScrollView beforeYouBeginStack;
		StackLayout noDevicesFoundStack;

		Label connectedDeviceLabel;

		ListView listView;
		Button rescanButton;

		StackLayout scanningStack;
		Label statusLabel;

		LoadingAnimationIcon loadingIcon;

		Regex regex;

		/// <summary>
		/// The status subscription lives from OnAppearing to OnDisappearing; the scan subscription
		/// is replaced on each StartScanning and disposed in StopScanning.
		/// </summary>
		IDisposable bleStatusSub, bleScanSub;

		private BluetoothConnectionStep step;
		/// <summary>
		/// Set only after the user confirms the hidden show-all prompt, and nothing in this page
		/// clears it, so later scans keep listing every named device.
		/// </summary>
		bool showAllBluetoothDevices;

		public UnitConnectionPageMerged() : base("Unit Connection")
		{
			Title = "Device List";
			AddCloseButtonToolbarItem();

			bypassConnectionMessages = true;

			devices = new List<IDevice>();
			// Matches names containing, for example, "GALLEZA-A-12-3456": one non-space character,
			// then two digits and four digits between dashes; it is not anchored, so the pattern
			// may appear anywhere in the name.
			regex = new Regex(@"GALLEZA-\S-\d{2}-\d{4}");
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();


			// Content is only set once a status value arrives here, since neither the constructor
			// nor OnAppearing assigns a view.
			bleStatusSub = CrossBleAdapter.Current.WhenStatusChanged().Subscribe(status =>
			{
				UpdateBluetoothStatusView(status);
			});
		}

		protected override void OnDisappearing()
		{
			bleStatusSub?.Dispose();

			// When no scan is running, the page assumes a connection attempt may be under way and
			// cancels it; the cancel call is made even if nothing was in progress.
			if (CrossBleAdapter.Current.IsScanning)
			{
				StopScanning();
			}
			else
			{
				// if we were not scanning then it means we were trying to connect,
				// so lets cancel the connection process
				JsonBluetoothReaderMerged.Instance.CancelConnectionProcess();
			}

			base.OnDisappearing();
		}

		private void UpdateBluetoothStatusView(AdapterStatus status)
		{
			Trace("Bluetooth Status: " + status.ToString());

			// Resetting leaves the current view untouched, while PoweredOff and every other status
			// stop any scan and show the Bluetooth-off message.
			switch (status)
			{
				case AdapterStatus.PoweredOn:
					if (JsonBluetoothReaderMerged.Instance.IsConnectedToDevice(true))
					{
						ShowDeviceConnectedStack();
					}
					else
					{
						Trace("show before you begin...");
						ShowBeforeYouBeginStack();
					}
					break;
				case AdapterStatus.Resetting:
					break;
				case AdapterStatus.PoweredOff:
					StopScanning();
					ShowBluetoothTurnedOffStack();
					break;
				default:
					StopScanning();
					ShowBluetoothTurnedOffStack();
					break;
			}
		}

		private void StartScanning()
		{
			// Must come first, because it creates listView, rescanButton and scanningStack on
			// first use, and the lines below would otherwise dereference null fields.
			ShowMainStack();

			devices.Clear();
			listView.ItemsSource = null;

			rescanButton.IsVisible = false;
			scanningStack.IsVisible = true;

			UpdateStatusLabelText("Scanning for Devices...");

			UpdateConnectionStep(BluetoothConnectionStep.ScanningForDevices);

			listView.IsEnabled = true;

			// AddDeviceToList touches list view properties, so each scan result is posted to the
			// main thread rather than handled in the subscription callback.
			bleScanSub = CrossBleAdapter.Current.Scan().Subscribe(scanResult =>
			{
				Device.BeginInvokeOnMainThread(() => AddDeviceToList(scanResult.Device));
			});

			// timeout the scan in 5 seconds if we haven't connected
			StartScanningTimeout();
		}

		public void AddDeviceToList(IDevice device)
		{
			// Devices without a name are dropped before any other check, so they never appear in
			// the list.
			if (device == null || string.IsNullOrEmpty(device.Name)) { return; }

			// make sure we don't have a duplicate listed
			bool isNewDevice = true;
			// isNewDevice starts true and is cleared when a listed device already has the same
			// Uuid, so true here means the device may be added.
			foreach (IDevice item in this.devices)
			{
				if (item.Uuid.Equals(device.Uuid))
				{
					isNewDevice = false;
				}
			}

			if (isNewDevice)
			{
				bool foundBenchmark = false;

				// filter results for just devices with the model ID
				if (regex.IsMatch(device.Name))
				{
					foundBenchmark = true;
				}
				else if (device.Name.Equals("LL_TTT"))
				{
					// fake BT..
					foundBenchmark = true;
				}
				else if (device.Name != null && device.Name.ToLower().Contains("rn4678"))
				{
					// Renasas controller - new units
					foundBenchmark = true;
				}
                else if (device.Name != null && device.Name.ToLower().Contains("galleza_mcb"))
				{
					// Metech controller - Turbo controller
					foundBenchmark = true;
				}
				else if (showAllBluetoothDevices)
				{
					foundBenchmark = true;
				}

				if (foundBenchmark)
				{
					Trace(device.Name + " : " + device.Uuid.ToString());
					this.devices.Add(device);
					// The list is not observable, so the source is cleared and set again to make
					// the list view redraw with the new item.
					listView.ItemsSource = null;
					listView.ItemsSource = devices;
					// The first accepted device swaps the loading icon for the list; later ones
					// only refresh it.
					loadingIcon.IsVisible = false;
					listView.IsVisible = true;
				}
			}
		}
		private async Task StartScanningTimeout() 
		{
			// The scan is stopped after 5000 ms even when the page has left the screen or a
			// connection is being made; only the view update below is skipped in those cases.
			await Task.Delay(5000);
			StopScanning();

			if (!isOnStage) { return; }

			if (JsonBluetoothReaderMerged.Instance.IsConnectingToDevice()) { return; }

			if (devices.Count == 0)
			{
				ShowNoDevicesFoundStack();
			}
			else
			{
				// if we don't stop and we don't connect to a device...
				// unlock the kill button and show that we're not
				// scanning (and possibly not connected)...
				rescanButton.IsVisible = true;
				scanningStack.IsVisible = false;
			}
		}
		private void StopScanning() 
		{
			// StopScan is only called while scanning, but the subscription is always disposed, and
			// ?. makes this a no-op before the first scan.
			if (CrossBleAdapter.Current.IsScanning )
			{
				CrossBleAdapter.Current.StopScan();
			}

			bleScanSub?.Dispose();
		}
		private void OnUnitSelected(object sender, ItemTappedEventArgs e)
		{
			if (e.Item == null)
			{
				return;
			}

			// Scanning is stopped before connecting so that no new results change the list while
			// the connection runs.
			StopScanning();

			IDevice device = e.Item as IDevice;

			// These UI changes are posted, not run inline, so they may take effect after
			// ConnectToDevice below has already started.
			Device.BeginInvokeOnMainThread(async () =>
			{
				scanningStack.IsVisible = true;
				rescanButton.IsVisible = false;
				listView.IsEnabled = false;
				Trace("Selected: " + device.Name + " : " + scanningStack.IsVisible.ToString());
			});

			selectedDevice = device;
			if (CrossBleAdapter.Current.IsScanning) { CrossBleAdapter.Current.StopScan(); }
			// Passing this makes the reader report back through OnConnectionStatusUpdated,
			// OnConnectionCompletedSuccessfully or OnConnectionError.
			JsonBluetoothReaderMerged.Instance.ConnectToDevice(this, device);
		}

		public void OnConnectionCompletedSuccessfully(string jsonString)
		{
			Trace("Got it...");

			UpdateConnectionStep(BluetoothConnectionStep.BondedAndReady);

			// The unit's data arrives as a JSON string and is handed to the user object after the
			// status label shows the ready step.
			this.user.SetupUnitPropertiesWithJson(jsonString);

			Trace("finished");
		}

		public void OnConnectionCompletedSuccessfully()
		{
		}

		/// <summary>
		/// Empties the list and locks the rescan button for 10000 ms with a waiting label; it does
		/// not start a scan itself.
		/// </summary>
		public async void OnRequestRescanForDevices()
		{
			this.devices.Clear();
			listView.ItemsSource = null;

			rescanButton.Opacity = 0.2;
			rescanButton.IsEnabled = false;
			rescanButton.Text = "Waiting...";

			await Task.Delay(10000);

			rescanButton.Opacity = 1;
			rescanButton.IsEnabled = true;
			rescanButton.Text = "Rescan";
		}

		public async void OnConnectionError(string alertTitle, string alertMessage)
		{
			selectedDevice = null;

			Trace("1");

			// The alert is posted to the main thread and not awaited, so the list controls below
			// are restored without waiting for the user to dismiss it.
			Device.BeginInvokeOnMainThread(async () =>
			{
				await DisplayAlert(alertTitle, alertMessage, "Ok");
			});

			Trace("2");

			listView.SelectedItem = null;

			// Re-enabling the list and showing Rescan lets the user pick another device after a
			// failed attempt.
			rescanButton.IsVisible = true;
			scanningStack.IsVisible = false;
			listView.IsEnabled = true;

			Trace("3");

			Trace("4");
		}

		public void OnConnectionStatusUpdated(BluetoothConnectionStep step)
		{
			UpdateConnectionStep(step);
		}

		public async void OnDeviceDisconnectedSuccessfully()
		{
			// Waits 2000 ms, then rescans only if the page is still shown, so leaving the page
			// during the wait prevents the scan.
			await Task.Delay(2000);	// give the device a little to catch up

			// If the screen is still up, let's start scanning...
			if (isOnStage)
			{
				StartScanning();
			}
		}

		//
		// Show methods - These toggle what is truly visible to the user right now...
		//
		private void ShowMainStack()
		{
			// Built once and reused, so later calls only reset the loading animation and hide the
			// list.
			if (mainStack == null)
			{
				loadingIcon = new LoadingAnimationIcon(false);
				loadingIcon.Opacity = 0;

				listView = new ListView
				{
					ItemTemplate = new DataTemplate(typeof(UnitConnectionCell)),
					RowHeight = 90,
					SeparatorColor = Colors.cellDivider,
				};

				listView.ItemTapped += OnUnitSelected;

				rescanButton = ButtonFactory.BottomButton("Rescan", OnRescanButtonPressed);
				rescanButton.IsVisible = false;
				rescanButton.VerticalOptions = LayoutOptions.End;

				scanningStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, HeightRequest = 80, Padding = new Thickness(0, 0, 0, 4) };

				var act = new ActivityIndicator();
				act.IsRunning = true;

				statusLabel = LabelFactory.Grey16("");
				statusLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				statusLabel.Margin = new Thickness(10, 0, 0, 0);
				scanningStack.Children.Add(statusLabel);

				mainStack = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,

					Children = 
					{
						loadingIcon,
						listView,
						rescanButton,
						scanningStack,
					}
				};
			}

			// Each call fades the loading icon in over 1000 ms and hides the list until
			// AddDeviceToList accepts the first device.
			Content = mainStack;

			loadingIcon.IsVisible = true;
			loadingIcon.StartAnimating();
			loadingIcon.Opacity = 0;
			loadingIcon.FadeTo(1.0, 1000, Easing.SinOut);

			listView.IsVisible = false;
		}
		private void ShowDeviceConnectedStack()
		{
			if (deviceConnectedStack == null)
			{
				deviceConnectedStack = new StackLayout
				{
					Margin = new Thickness(0, 100, 0, 0),
				};

				var currentlyConnectedLabel = LabelFactory.GetLabel("Currently connected to", 20, Colors.textGrey, CustomFont.Helvetica_55_Roman);
				currentlyConnectedLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				deviceConnectedStack.Children.Add(currentlyConnectedLabel);

				connectedDeviceLabel = LabelFactory.GetLabel("", 24, Colors.textBlack, CustomFont.Helvetica_55_Roman);
				connectedDeviceLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				deviceConnectedStack.Children.Add(connectedDeviceLabel);

				var disconnectButton = ButtonFactory.BottomButton("Disconnect", OnDisconnectButtonPressed);
				disconnectButton.BackgroundColor = Colors.red;
				deviceConnectedStack.Children.Add(disconnectButton);
			}

			// Only reached from the PoweredOn branch after IsConnectedToDevice(true) returned
			// true, which GetConnectedDevice relies on for a non-null result.
			connectedDeviceLabel.Text = JsonBluetoothReaderMerged.Instance.GetConnectedDevice().Name;

			Content = deviceConnectedStack;
		}

		private void ShowBluetoothTurnedOffStack()
		{
			string messageBody = "Turn on Bluetooth on this device.";

			// Unlike the other views, this one is rebuilt on every call rather than cached.
			bluetoothErrorStack = MessagePageTitleAndMessageStack(ImageFactory.BluetoothErrorMessageIcon(), messageBody, null);

			Content = bluetoothErrorStack;

			this.bluetoothErrorStack.Opacity = 0;
			this.bluetoothErrorStack.FadeTo(1.0, 250, Easing.SinOut);
		}

		private void ShowBeforeYouBeginStack()
		{
			if (beforeYouBeginStack == null)
			{
				string title = "Before You Begin";
				string message = "";
                if (Device.RuntimePlatform == Device.Android)
				{
					message = "Make sure that 'Location' is enabled in the 'Settings' app under 'Apps -> SelteTec BT -> Permissions'.";
				}

				// On platforms other than Android the message starts empty, so the text begins
				// with two blank lines.
				message += "\n\nMake sure you're in the same room as the Benchmark units and that you have activated Bluetooth on the units to which you'd like to connect.";

				var startWidgetStack = MessagePageTitleAndMessageStack(ImageFactory.BluetoothRangeErrorMessageIcon(), title, message);

				var tapGestureRecognizer = new TapGestureRecognizer();

				// Hidden gesture on the message: a double tap on Android or a triple tap elsewhere
				// opens the show-all-devices prompt.
				if (Device.RuntimePlatform == Device.Android)
				{
					tapGestureRecognizer.NumberOfTapsRequired = 2;
				}
				else
				{
					tapGestureRecognizer.NumberOfTapsRequired = 3;
				}

				tapGestureRecognizer.Tapped += ScanForAllBluetoothDevices;

				startWidgetStack.GestureRecognizers.Add(tapGestureRecognizer);

				// This local button is separate from the rescanButton field, so the visibility
				// changes that StartScanning makes do not affect it.
				var rescanButton = ButtonFactory.BottomButton("Scan for Devices", OnRescanButtonPressed);

				StackLayout stackLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children =
					{
						startWidgetStack,
						rescanButton
					},
				};

				this.beforeYouBeginStack = new ScrollView {Content = stackLayout};
			}

			Content = this.beforeYouBeginStack;
			this.beforeYouBeginStack.Opacity = 0;
			this.beforeYouBeginStack.FadeTo(1.0, 250, Easing.SinOut);
		}
		private void ShowNoDevicesFoundStack() 
		{
			if (noDevicesFoundStack == null)
			{
				string title = "No Benchmark Units Found Nearby";
				string message = "Make sure you're in close proximity to the Benchmark unit you're trying to connect and that it's Bluetooth is turned on.";

				message += "\n\nAlso make sure that 'Location' is enabled in the 'Settings' app under 'Apps -> SelteTec BT -> Permissions'.";

				var startWidgetStack = MessagePageTitleAndMessageStack(ImageFactory.BluetoothRangeErrorMessageIcon(), title, message);
				var rescanButton = ButtonFactory.BottomButton("Rescan", OnRescanButtonPressed);

				noDevicesFoundStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children =
					{
						startWidgetStack,
						rescanButton
					},
				};
			}

			Content = noDevicesFoundStack;
			this.noDevicesFoundStack.Opacity = 0;
			this.noDevicesFoundStack.FadeTo(1.0, 250, Easing.SinOut);
		}

		/// <summary>
		/// The label reads the step's GetString text plus "...", except for the connecting and
		/// connected steps, which use the selected device's name, for example "Connecting to
		/// GALLEZA-A-12-3456...".
		/// </summary>
		private void UpdateConnectionStep(BluetoothConnectionStep nextStep)
		{
			this.step = nextStep;

			string text = this.step.GetString() + "...";

			if (this.step == BluetoothConnectionStep.ConnectingToDevice)
			{
				text = "Connecting to " + this.selectedDevice.Name + "...";
			}
			else if (this.step == BluetoothConnectionStep.ConnectedToDevice)
			{
				text = "Connected to " + this.selectedDevice.Name + "...";
			}

			UpdateStatusLabelText(text);
		}

		private void UpdateStatusLabelText(string text)
		{
			// statusLabel is created in ShowMainStack, so a status update posted before the main
			// view exists would fail when this delegate runs.
			Device.BeginInvokeOnMainThread(() =>
			{
				this.statusLabel.Text = text;
			});
		}
		private void OnRescanButtonPressed(object sender, EventArgs args)
		{
			StartScanning();
		}

		private void OnRefresh(object sender, EventArgs e)
		{
			StartScanning();
		}

		/// <summary>
		/// Show-all mode is turned on and a scan starts only if the user confirms the prompt;
		/// Cancel leaves the current view as it is.
		/// </summary>
		private async void ScanForAllBluetoothDevices(object sender, EventArgs args)
		{
			bool answer = await DisplayAlert("Show all Bluetooth Devices?", "Selecting 'OK' below will allow you to view all Bluetooth devices in range.  Note: Connecting to a non-Benchmark device may have unexpected result.", "OK", "Cancel");

			if (answer)
			{
				showAllBluetoothDevices = true;
				StartScanning();
			}
		}

		private async void OnDisconnectButtonPressed(object sender, EventArgs args)
		{
			// Shows the main view with the status line before disconnecting, then starts a new
			// scan after a fixed 1000 ms wait, whether or not the reader has reported the
			// disconnect by then.
			ShowMainStack();
			rescanButton.IsVisible = false;
			scanningStack.IsVisible = true;

			UpdateStatusLabelText("Disconnecting...");

			JsonBluetoothReaderMerged.Instance.DisconnectFromDevice(this);

			await Task.Delay(1000);
			StartScanning();
		}
	}
}
