using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using Xamarin.Forms;
using System;
using Plugin.BLE.Abstractions.EventArgs;
using SelteTec.Contracts;
using System.Threading.Tasks;
using SelteTec.Data.JsonObjects;
using System.Linq;
using Newtonsoft.Json;

namespace SelteTec.Data.Readers
{
	/// <summary>
	/// Process-wide singleton: one adapter, one device and one receive buffer are shared by every
	/// caller, so only one unit can be connected at a time.
	/// </summary>
	public sealed class JsonBluetoothReader
	{
		private static readonly JsonBluetoothReader instance = new JsonBluetoothReader();
		public IJsonReaderReceiver jsonReceiver;
		public IConnectionStatusReceiver connectionStatusReceiver;

		public BluetoothConnectionStep connectionStep { get; private set; }
		private IBluetoothLE ble;
		private IAdapter adapter;
		private IDevice connectedDevice;

		private int failedConnectionAttempts;
		private string failedDeviceGUID;
		private int connectionAttempt;

		//Characteristics
		/// <summary>
		/// Service currently in use by RN4678
		/// </summary>
		private const string rn4678_ServiceUUID = "49535343-fe7d-4ae5-8fa9-9fafd205e455";
		private const string uuid_1 = "49535343-6DAA-4D02-ABF6-19569ACA69FE";
		private const string uuid_2 = "49535343-ACA3-481C-91EC-D85E28A60318";
		private const string uuid_3 = "49535343-1E4D-4BD9-BA61-23C647249616";
		private const string uuid_4 = "49535343-8841-43F4-A8D4-ECBE34729BB3";
		private const string uuid_5 = "49535343-026E-3A9B-954C-97DAEF17E26E";
		private const string uuid_6 = "49535343-4C8A-39B3-2F49-511CFF073B7E";

		/// <summary>
		/// Characteristic which must be read before we start notifying for the RN4678.
		/// </summary>
		private const string rn4678_InitReadUUID = uuid_1;

		/// <summary>
		/// The service currently notifying us of changes in the RN4678 module.
		/// </summary>
		private const string rn4678_NotifyUUID = uuid_3;
		/// <summary>
		/// The service currently allowing us to write to the RN4678 module.
		/// </summary>
		private const string rn4678_WriteUUID = uuid_3;

		private ICharacteristic rn4678_NotifyCharacteristic;
		private ICharacteristic rn4678_WriteCharacteristic;

		private CancellationTokenSource connectionTokenSource;

		public const string SEND_START_DELIMITER = "%";
		public const string SEND_END_DELIMITER = "%";
		public const string RECEIVE_START_DELIMITER = "jsonstart";
		public const string RECEIVE_END_DELIMITER = "jsonend";
		/// <summary>
		/// Replies arrive as notification packets. A reply starts with a packet containing
		/// "jsonstart" and is complete once the joined text contains "jsonend". The bytes collect
		/// here between those two markers.
		/// </summary>
		private byte[] currentResponseBytes;
		private string currentResponse;
		/// <summary>
		/// True between the start and end markers. While it is set, outgoing commands are queued
		/// instead of written, so the unit is never sent a command in the middle of a reply.
		/// </summary>
		private bool receivingResponse;
		/// <summary>
		/// Drained one command per completed reply, oldest first. It is cleared on a new connection
		/// and on dispose.
		/// </summary>
		private List<string> commandQue = new List<string>();

		bool waitingToStartUpdates;

    #region Startup
		private JsonBluetoothReader()
		{
			ble = CrossBluetoothLE.Current;
			ble.StateChanged += OnBluetoothStateChanged;
			adapter = CrossBluetoothLE.Current.Adapter;
			adapter.DeviceConnected += OnDeviceConnected;
			adapter.DeviceConnectionLost += OnDeviceConnectionLost;
			adapter.DeviceDisconnected += OnDeviceDisconnected;
			// Applies to adapter scans; the connection attempt uses its own 60 second timeout
			// below.
			adapter.ScanTimeout = 5000;
		}

    #endregion

    #region Singleton Instance

    public static JsonBluetoothReader Instance
    {
      get { return instance; }
    }

    #endregion

    #region BLE Connection

    /// <summary>
    /// Connects to the given device and begins services
    /// </summary>
    /// <param name="device">Device.</param>
    public void ConnectToDevice(IConnectionStatusReceiver statusReceiver, IDevice device)
		{
			connectionStatusReceiver = statusReceiver;
			// The whole connect sequence runs on the main thread, as do the disconnects and
			// callbacks, so the shared fields are touched from one thread.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					UpdateConnectionStep(BluetoothConnectionStep.ConnectingToDevice);
					await Task.Delay(200);
					// The same field also holds the token for service discovery. The timeout
					// cancels whichever token is current.
					connectionTokenSource = new CancellationTokenSource();
					//Set our timeout for 1 minute
					StartConnectionTimeout();
					//Wait for our connection to complete
					await adapter.ConnectToDeviceAsync(device, new ConnectParameters(autoconnect: true, forceBleTransport: true), connectionTokenSource.Token);
					// Disposing and nulling the token here stops the pending timeout from
					// cancelling a connect that has already finished. CancelConnectionAttempt
					// skips a null source.
					connectionTokenSource.Dispose();
					connectionTokenSource = null;
					//Request a larger MTU to reduce the number of packets needed to read the entire message.
					await device.RequestMtuAsync(120);
					// The next step is started by the adapter's DeviceConnected event
					// (OnDeviceConnected), not by code after the await.
					device.UpdateConnectionInterval(ConnectionInterval.High);
					//Connected
				}
				catch (TaskCanceledException)
				{
					StopConnectionProcess("Couldn't Connect", "The connection timed out", true);
					await adapter.DisconnectDeviceAsync(device);
				}
				catch (Exception ex)
				{
					StopConnectionProcess("Couldn't Connect", "" + ex, true);
					await adapter.DisconnectDeviceAsync(device);
				}
			});
		}

		/// <summary>
		/// Fire-and-forget. It always wakes after 60000 ms, and CancelConnectionAttempt then does
		/// nothing unless the step is still part of the connection process.
		/// </summary>
		private async void StartConnectionTimeout()
		{
			int attempt = ++connectionAttempt;
			//Wait a minute for the connection process to finish
			await Task.Delay(60000);
			//If we havn't dismissed the cancellation token, timeout the connection process
			if (attempt == connectionAttempt)
			{
				CancelConnectionAttempt();
			}
		}

		private void OnDeviceConnected(object sender, DeviceEventArgs args)
		{
			// Ignores connect events outside an active attempt, such as autoconnect reconnects, so
			// service discovery runs only once per attempt.
			if (connectionStep == BluetoothConnectionStep.ConnectingToDevice)
			{
				UpdateConnectionStep(BluetoothConnectionStep.ConnectedToDevice);
				connectedDevice = args.Device;
				GetServices();
			}
		}
		private void OnDeviceConnectionLost(object sender, DeviceErrorEventArgs args)
		{
			// Once BondedAndReady is set, losses are not reported here. They surface through
			// HasBluetoothConnection or the Bluetooth state handler instead.
			if (connectionStep != BluetoothConnectionStep.BondedAndReady)
			{
				StopConnectionProcess("Disconnected", "The connection to '" + args.Device.Name + "' has been lost.", true);
			}
		}
		private void OnDeviceDisconnected(object sender, DeviceEventArgs args)
		{
			if (connectionStep != BluetoothConnectionStep.BondedAndReady)
			{
				StopConnectionProcess("Disconnected", "The device '" + args.Device.Name + "' has been disconnected.", true);
			}
		}
		private void CancelConnectionAttempt()
		{
			if (BluetoothConnectionStepMethods.StepIsPartOfConnectionProcess(connectionStep))
			{
				if (connectionTokenSource != null)
				{
					connectionTokenSource.Cancel();
					connectionTokenSource.Dispose();
					connectionTokenSource = null;
				}
				StopConnectionProcess("Couldn't Connect", "The connection timed out.", true);
			}
		}

		/// <summary>
		/// Callback for a connection failure
		/// </summary>
		public void StopConnectionProcess(string alertTitle, string alertMessage, bool keepTrackOfFailedAttempts = true)
		{
			// Counts consecutive failures per device, keyed on its lowercased Id. The third
			// failure in a row on the same device appends the bond-clearing advice and resets the
			// count. Example: A fails, A fails, A fails gives 1, 2, then the advice and 0. A
			// fails, then B fails, gives B a count of 1. Nothing is counted when no device has
			// connected yet.
			if (connectionStep != BluetoothConnectionStep.BondedAndReady && connectedDevice != null)
			{
				//Keep track of failed attmpts
				if (failedConnectionAttempts == 0)
				{
					failedDeviceGUID = connectedDevice.Id.ToString().ToLower();
					failedConnectionAttempts++;
				}
				else
				{
					if (failedDeviceGUID != null && failedDeviceGUID.Equals(connectedDevice.Id.ToString().ToLower()))
					{
						failedConnectionAttempts++;
						if (failedConnectionAttempts >= 3)
						{
							alertMessage += " If you've connected with this device before you might need to clear the Bluetooth bonds.";
							alertMessage += " Choose 'Forget This Device' in your Bluetooth settings and select 'Clear Connedtions' on the unit in 'Advanced Setup -> Comm & Network -> Smart Devices'.";
							failedDeviceGUID = null;
							failedConnectionAttempts = 0;
						}
					}
					else
					{
						failedDeviceGUID = connectedDevice.Id.ToString().ToLower();
						failedConnectionAttempts = 1;
					}
				}
			}


			// Posted to the main thread, so the disconnect and the alert happen after this method
			// returns.
			Device.BeginInvokeOnMainThread(async () =>
			{
				//Attempt to disconnect if we had a device
				if (connectedDevice != null)
				{
					await adapter.DisconnectDeviceAsync(connectedDevice);
				}

				connectedDevice = null;
				if (connectionStatusReceiver != null)
				{
					//Alert
					if (alertTitle != null || alertMessage != null)
					{
						connectionStatusReceiver.OnConnectionError(alertTitle, alertMessage);
					}
					// Cleared so each attempt reports at most one error or one success.
					connectionStatusReceiver = null;
				}
			});
		}

		public void DisconnectFromDevice(IConnectionStatusReceiver statusReceiver)
		{
			connectionStatusReceiver = statusReceiver;
			DisposeBluetoothConnection();
		}

		public bool IsConnectedToDevice()
		{
			if (connectedDevice == null) { return false; }
			return connectedDevice.State == DeviceState.Connected;
		}

		public IDevice GetConnectedDevice()
		{
			return connectedDevice;
		}

		/// <summary>
		/// Searches through the connected device for its 'services', an abstract used to break bluetooth into more managable chunks.
		/// See: https://www.freecodecamp.org/news/what-is-ble-gatt-services-and-characteristics-a-primer-e72d486a501b/ for more info on BLE services
		/// </summary>
		private void GetServices()
		{
			// Discovery runs in strict order: service, characteristics, pairing or subscription,
			// then the handler hookup. Any failure stops the attempt with an alert.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					await Task.Delay(200);
					UpdateConnectionStep(BluetoothConnectionStep.GettingServices);

					connectionTokenSource = new CancellationTokenSource();

					//Wait for a response
					//Get our service
					var services = await connectedDevice.GetServicesAsync(connectionTokenSource.Token);
					connectionTokenSource.Dispose();
					connectionTokenSource = null;

					//Find the service which matches the current JsonBluetoothReader service UUID.
					//If we didn't find it, just give up. We're using the wrong device and we'll never be able to read/write.
					IService service = null;
					foreach (var serv in services)
					{
						// The service constant is already lowercase, so it is compared directly
						// with the lowercased Id.
						if (serv.Id.ToString().ToLower().Equals(rn4678_ServiceUUID))
						{
							service = serv;
							break;
						}
					}
					if (service == null)
					{
						StopConnectionProcess("Incompatable Device Selected", "Ensure that you select a Benchmark Unit.", false);
						return;
					}
					UpdateConnectionStep(BluetoothConnectionStep.GettingCharacteristics);
					await Task.Delay(200);

					//Get our characteristics for the service
					var chars = await service.GetCharacteristicsAsync();
					ICharacteristic notifyChar = null;
					ICharacteristic writeChar = null;
					ICharacteristic readChar = null;

					// The notify and write constants name the same UUID, so one characteristic
					// ends up in both notifyChar and writeChar.
					foreach (var ch in chars)
					{
						//Find the characteristic which currently updates us on changes in the rn4678 module.
						if (ch.Id.ToString().ToLower() == rn4678_NotifyUUID.ToLower())
						{
							notifyChar = ch;
						}
						//Find the characteristic wich lets us write to the rn4678 module.
						if (ch.Id.ToString().ToLower() == rn4678_WriteUUID.ToLower())
						{
							writeChar = ch;
						}
						//Find the characteristic which we must read before we begin notifying for changes in the rn4678
						if (ch.Id.ToString().ToLower() == rn4678_InitReadUUID.ToLower())
						{
							readChar = ch;
						}
					}
					//If we didn't find our characteristics, stop the connection process because our device won't support it.
					if (notifyChar == null || writeChar == null || readChar == null)
					{
						StopConnectionProcess("Incompatable Device Selected", "Ensure that you select a Benchmark Unit.", false);
						return;
					}

					// On iOS, pairing is triggered by subscribing alone. Android reads the init
					// characteristic first.
					if (Device.RuntimePlatform == Device.iOS)
					{
						try
						{
							//Sending this before starting updates seems to give the user more time to respond before we give up on OKing
							UpdateConnectionStep(BluetoothConnectionStep.PairingRequestedIOS);
							await Task.Delay(200);
							await notifyChar.StartUpdatesAsync();
						}
						catch (Exception e)
						{
							foreach (var some in e.Data)
							{
								var keyValuePair = (KeyValuePair<string, string>)some;
							}

							//Exception initiating pairing 
							StopConnectionProcess("Pairing Failed", "Encryption is insufficient.", true);
							return;
						}
					}
					else
					{
						try
						{
							UpdateConnectionStep(BluetoothConnectionStep.PairingRequestedAndroid);
							//Wait for a bit to give the user some breathing room between popups.
							await Task.Delay(200);
							//Read from our init characteristic before subscribing to notification updates
							await readChar.ReadAsync();
							UpdateConnectionStep(BluetoothConnectionStep.SubscribingToUpdatesAndroid);
							//Wait for a bit to give the user some breathing room between popups.
							await Task.Delay(200);
							//Start our initiation characteristic updating
							await notifyChar.StartUpdatesAsync();
						}
						catch (Exception e)
						{
							//Exception initiating pairing 
							StopConnectionProcess("Pairing Failed", "Encryption is insufficient.", true);
							return;
						}
					}
					await Task.Delay(200);
					// The characteristics are stored only after the subscription succeeds, so a
					// failed pairing leaves no write target set.
					rn4678_WriteCharacteristic = writeChar;
					rn4678_NotifyCharacteristic = notifyChar;
					//Add the DataReceived event to our notifying characteristic
					rn4678_NotifyCharacteristic.ValueUpdated += OnJsonReceived;
					//Clear any pending command ques
					commandQue.Clear();
					//Give the device some time before starting the next process
					await Task.Delay(1500);
					// This is not yet BondedAndReady. That step is set only when a successful
					// get_unit_properties reply is parsed in OnJsonReceived. Until then,
					// connection-lost events still go through StopConnectionProcess.
					UpdateConnectionStep(BluetoothConnectionStep.GettingUnitProperties);
					//Tell our listener we're conmplete
					failedDeviceGUID = null;
					failedConnectionAttempts = 0;
					if (connectionStatusReceiver != null)
					{
						connectionStatusReceiver.OnConnectionCompletedSuccessfully();
						connectionStatusReceiver = null;
					}
				}
				catch (Exception srvEx)
				{
					StopConnectionProcess("Services Unavailable", "Services were not availabe on the device", true);
				}
			});
		}

		/// <summary>
		/// Every step change is reported to the status receiver, if one is set.
		/// </summary>
		private void UpdateConnectionStep(BluetoothConnectionStep nextStep)
		{
			connectionStep = nextStep;


			if (connectionStatusReceiver != null)
			{
				connectionStatusReceiver.OnConnectionStatusUpdated(connectionStep);
			}
		}

		#endregion

		#region Sending JSON

		public void GetJsonUnitProperties()
		{
			// Returns without sending anything while waitingToStartUpdates is set.
			if (waitingToStartUpdates) { return; }
			IList<string> commandKVPs = JsonBaseCommandList("get_unit_properties");
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetJsonDataForPage(string pageID, bool includeLabelText = false, bool includeSetupData = false, int flags = 0, string deviceItemID = null)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_page_data", pageID, includeLabelText, includeSetupData, flags, deviceItemID);
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetJsonFooterDataForPage(string pageID, string footerID, int flags = 0)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_page_footer_data", pageID, flags: flags);
			commandKVPs.Add(JsonKVP("fid", footerID));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetUnitEventHistory(string pageID, int eventRecordCount, bool isPlantEventList = false)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_event_history", pageID);
			commandKVPs.Add(JsonKVP("erc", eventRecordCount.ToString()));
			commandKVPs.Add(JsonKVP("ipel", isPlantEventList.ToString().ToLower()));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetLiveUnitEvents(string pageID, bool isPlantEventList = false)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_live_events", pageID);
			commandKVPs.Add(JsonKVP("ipel", isPlantEventList.ToString().ToLower()));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetTrendingGraphHistory(string pageID, string graphID, string timeID)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_trending_history", pageID);
			commandKVPs.Add(JsonKVP("gid", graphID));
			commandKVPs.Add(JsonKVP("tid", timeID));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetTrendingGraphLiveData(string pageID, IList<string> graphIDs)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_trending_live_data", pageID);
			string graphIDArray = FormattedJsonArrayOfStrings(graphIDs);
			commandKVPs.Add(JsonKVP("gid", graphIDArray, true));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetTrendingGraphSetupInfo(string pageID, string graphType)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_tr_graph_info", pageID);
			commandKVPs.Add(JsonKVP("gt", graphType));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetTrendingGraphDataPoints(string pageID, IList<string> graphIDs, int dataPointCount, int pointerID = 0, bool isFirstCall = false)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_tr_graph_data", pageID);
			// At least four IDs are required; any beyond the fourth are ignored.
			if (graphIDs.Count < 4) { throw new Exception("Need four graph IDs to send"); }
			commandKVPs.Add(JsonKVP("gid1", graphIDs[0]));
			commandKVPs.Add(JsonKVP("gid2", graphIDs[1]));
			commandKVPs.Add(JsonKVP("gid3", graphIDs[2]));
			commandKVPs.Add(JsonKVP("gid4", graphIDs[3]));
			commandKVPs.Add(JsonKVP("pc", dataPointCount.ToString()));
			commandKVPs.Add(JsonKVP("ptr", pointerID.ToString()));
			commandKVPs.Add(JsonKVP("ifc", isFirstCall.ToString().ToLower()));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void SendJsonControlCommand(string pageID, string controlID, object value, bool requestDataRefresh = false, int flags = 0)
		{
			IList<string> commandKVPs = JsonBaseCommandList("set_control", pageID, flags: flags);
			commandKVPs.Add(JsonKVP("cid", controlID));
			// A null value omits "v" entirely. A bool is sent in lowercase, but JsonKVP still
			// quotes it. Example: true is sent as "v": "true".
			if (value != null)
			{
				if (value is bool)
				{
					commandKVPs.Add(JsonKVP("v", value.ToString().ToLower()));
				}
				else
				{
					commandKVPs.Add(JsonKVP("v", value.ToString()));
				}
			}
			if (requestDataRefresh)
			{
				commandKVPs.Add(JsonKVP("r", "true"));
			}
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void SendJsonKeepAlive()
		{
			IList<string> commandKVPs = JsonBaseCommandList("keep_alive");
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void SendJsonActivateManualMode(bool activate)
		{
			IList<string> commandKVPs = JsonBaseCommandList("manual_mode");
			commandKVPs.Add(JsonKVP("act", activate.ToString().ToLower()));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void SendJsonExitedPage(string pageID)
		{
			IList<string> commandKVPs = JsonBaseCommandList("exited_page", pageID);
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void SendJsonRequestNextPage(object value = null)
		{
			IList<string> commandKVPs = JsonBaseCommandList("next_page");
			if (value != null)
			{
				commandKVPs.Add(JsonKVP("v", value.ToString()));
			}
			FormatJsonCommandsAndSend(commandKVPs);
		}

		/// <summary>
		/// Sends the passed commands via Bluetooth with the required prefix.
		/// </summary>
		/// <param name="commandKVPs">A list of KVPs make up the command.</param>
		public void FormatJsonCommandsAndSend(IList<string> commandKVPs)
		{
			if (!HasBluetoothConnection()) { return; }
			string fullCommand = SEND_START_DELIMITER;
			fullCommand += FormattedJsonObject(commandKVPs);
			fullCommand += SEND_END_DELIMITER;
			// Sent now only if no reply is being received; otherwise it waits in the queue until
			// the next "jsonend".
			if (!receivingResponse)
			{
				SendBluetoothJson(fullCommand);
			}
			else
			{
				commandQue.Add(fullCommand);
			}
		}

		public void SendBluetoothJson(string fullCommand)
		{
			// Returns silently when there is no connection, and the command is dropped.
			// HasBluetoothConnection has already broadcast the loss.
			if (!HasBluetoothConnection()) { return; }
			byte[] commandBytes = Encoding.UTF8.GetBytes(fullCommand);
			//Send our command using the write characteristic.
			if (connectedDevice != null && connectedDevice.State == DeviceState.Connected
				&& rn4678_WriteCharacteristic != null && rn4678_WriteCharacteristic.CanWrite)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					try
					{
						await rn4678_WriteCharacteristic.WriteAsync(commandBytes);
                        
					}
					catch
					{
						// Write failures are reported only through the receiver; the command is
						// not retried or requeued.
						if (jsonReceiver != null)
						{
							jsonReceiver.OnJsonDataWriteError(null);
						}
					}
				});
			}
		}
		#endregion

		#region Formatting JSON

		public static IList<string> JsonBaseCommandList(string command, string pageID = null, bool includeLabelText = false, bool includeSetupData = false, int flags = 0, string deviceItemID = null)
		{
			IList<string> commandKVPs = new List<string>();
			commandKVPs.Add(JsonKVP("c", command));
			if (pageID != null)
			{
				commandKVPs.Add(JsonKVP("pid", pageID));
			}
			if (includeLabelText)
			{
				commandKVPs.Add(JsonKVP("lt", "true"));
			}

			if (includeSetupData)
			{
				commandKVPs.Add(JsonKVP("sd", "true"));
			}
			// Zero and negative flags are both left out of the command.
			if (flags > 0)
			{
				commandKVPs.Add(JsonKVP("f", flags.ToString()));
			}
			if (deviceItemID != null)
			{
				commandKVPs.Add(JsonKVP("did", deviceItemID));
			}

			return commandKVPs;
		}

		/// <summary>
		/// Format the given string value using JSON format for a KVP object
		/// </summary>
		/// <returns>The KVP object.</returns>
		public static string JsonKVP(string key, string value, bool hasChildren = false)
		{
			// Values that start and end with [ ] or { } are inserted raw; all others are quoted
			// without escaping. A null value gives an empty string. Example: ("pid", "12") gives
			// "pid": "12", and ("gid", "[\"a\"]") gives "gid": ["a"].
			string kvP = "\"" + key + "\": ";
			if (hasChildren)
			{
				kvP += value;
			}
			else if (value != null && value.StartsWith("[", StringComparison.Ordinal) && value.EndsWith("]", StringComparison.Ordinal))
			{
				kvP += value;
			}
			else if (value != null && value.StartsWith("{", StringComparison.Ordinal) && value.EndsWith("}", StringComparison.Ordinal))
			{
				kvP += value;
			}
			else
			{
				kvP += "\"" + value + "\"";
			}
			return kvP;
		}

		public static string FormattedJsonArray(IList<string> kvPairs)
		{
			return "[ " + string.Join(", ", kvPairs) + "]";
		}

		/// <summary>
		/// Wraps the json objects in json array.
		/// </summary>
		/// <returns>The json objects in json array.</returns>
		/// <param name="jsonObjects">Json objects.</param>
		public static string WrapJsonObjectsInJsonArray(IList<string> jsonObjects)
		{
			return "[ " + string.Join(",", jsonObjects) + "]";
		}

		public static string FormattedJsonArrayOfStrings(IList<string> value)
		{
			// An empty list gives [""], an array holding one empty string, not an empty array.
			return "[\"" + string.Join("\",\"", value) + "\"]";
		}

		/// <summary>
		/// Takes a given array of KVP formatted strings and returns a single full command ready to send via bluetooth. Begins and ends with {}'s
		/// </summary>
		/// <returns>A single formatted BLE command.</returns>
		/// <param name="kvPairs">A list of KVP sub-commands</param>
		public static string FormattedJsonObject(IList<string> kvPairs)
		{
			// Example: ["\"c\": \"keep_alive\""] gives { "c": "keep_alive"}, which is then wrapped
			// in % markers to become %{ "c": "keep_alive"}%.
			return "{ " + string.Join(", ", kvPairs) + "}";
		}

    #endregion

    //Callbacks
    #region Json Reading
    public void OnJsonReceived(object sender, CharacteristicUpdatedEventArgs args)
    {

      // Each notification carries one packet of a reply. It is read here, before the main-thread
      // hop, from the characteristic's current value.
      byte[] dataBytes = args.Characteristic.Value;
      string jsonString = Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length);
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					//Did we receive the beginning of a response?
					if (jsonString.Contains(RECEIVE_START_DELIMITER))
					{
						// A start marker always resets the buffer, so any partial reply received
						// before it is discarded.
						currentResponseBytes = new byte[0];
						receivingResponse = true;
					}

					//Append the current bytes to the overall response bytes
					var combinedResponseBytes = new byte[currentResponseBytes.Length + dataBytes.Length];
					System.Buffer.BlockCopy(currentResponseBytes, 0, combinedResponseBytes, 0, currentResponseBytes.Length);
					System.Buffer.BlockCopy(dataBytes, 0, combinedResponseBytes, currentResponseBytes.Length, dataBytes.Length);
					currentResponseBytes = new byte[combinedResponseBytes.Length];
					System.Buffer.BlockCopy(combinedResponseBytes, 0, currentResponseBytes, 0, combinedResponseBytes.Length);
					// The whole buffer is decoded again on every packet, because the end marker
					// may straddle a packet boundary.
					currentResponse = Encoding.UTF8.GetString(currentResponseBytes, 0, currentResponseBytes.Length);

					//Did we receive the end of a json message?
					if (currentResponse.Contains(RECEIVE_END_DELIMITER))
					{
						receivingResponse = false;

						// The next queued command goes out as soon as the end marker is seen,
						// before this reply is parsed or delivered.
						if (commandQue.Count > 0)
						{
							string queCmd = commandQue.First();
							SendBluetoothJson(queCmd);
							commandQue.RemoveAt(0);
						}

						//If we acitvated the end delimiter. This must be happening sometimes which is causing us to try and read off the respone.
						string[] jsonActivated = currentResponse.Split(new string[] { RECEIVE_END_DELIMITER },
											   StringSplitOptions.None);

						// Anything after the first "jsonend" in the buffer is dropped.
						if (jsonActivated.Length >= 1)
						{
							currentResponse = jsonActivated[0];
						}

						//If so, try to create a new json object from the string thats ended
						currentResponse = currentResponse.Replace(RECEIVE_START_DELIMITER, "");
						currentResponse = currentResponse.Replace(RECEIVE_END_DELIMITER, "");

						JsonBaseResponse jsonBaseResponse = null;
						if (currentResponse != null)
						{
							try
							{
                jsonBaseResponse = JsonConvert.DeserializeObject<JsonBaseResponse>(currentResponse);
							}
							catch
							{
								if (jsonReceiver != null)
								{
									jsonReceiver.OnJsonDataReadError("Couldn't convert message to JsonBasePage: " + currentResponse);
								}
								currentResponse = null;
								currentResponseBytes = new byte[0];
							}
						}
						else if (jsonReceiver != null)
						{
							currentResponse = null;
							currentResponseBytes = new byte[0];
						}
						//Do we have our final string ready?
						if (jsonBaseResponse != null)
						{
							//If we don't have a receiver stop sending out the notifications
							if (jsonReceiver == null)
							{
								currentResponse = null;
								currentResponseBytes = new byte[0];
							}
							else
							{
								//If we've received an error, send out a notification to the receiver
								if (jsonBaseResponse.rc == 0)
								{
									if (jsonBaseResponse.c == "unit_will_disconnect")
									{
										// Passing true suppresses the
										// OnDeviceDisconnectedSuccessfully callback, because the
										// unit ended the link itself.
										DisposeBluetoothConnection(true);
										currentResponse = null;
										currentResponseBytes = new byte[0];
									}
									//If the receiver is still valid (not nulled by disconnect)
									if (jsonReceiver != null)
									{
										if (jsonBaseResponse.c == "get_unit_properties")
										{
											// Reaching this step stops the connection-lost
											// handlers from treating later drops as connection
											// failures.
											connectionStep = BluetoothConnectionStep.BondedAndReady;
										}

										jsonReceiver.OnJsonStringReady(currentResponse, jsonBaseResponse.pid);

										currentResponse = null;
										currentResponseBytes = new byte[0];
									}
								}
								else
								{
									if (jsonReceiver != null)
									{
										jsonReceiver.OnJsonDataReadError("Received Error Code: " + jsonBaseResponse.rc);
										currentResponse = null;
										currentResponseBytes = new byte[0];
									}
								}
							}
						}
					}
				}
				catch (Exception some)
				{
				}
			});
		}
    #endregion

    /// <summary>
    /// This has side effects. A device that is no longer connected is disposed, and a
    /// lost-connection broadcast goes out whenever the result is false, including when no device
    /// was ever connected.
    /// </summary>
    public bool HasBluetoothConnection()
    {
      if (connectedDevice != null)
      {
        if (connectedDevice.State == DeviceState.Connected)
        {
          return true;
        }
        else
        {
          DisposeBluetoothConnection();
        }
      }

      BroadcastBlueConnectionLost("The device has been disconnected");
      return false;
    }

		private void OnBluetoothStateChanged(object sender, BluetoothStateChangedArgs args)
		{
			// Any state other than TurningOn or On, such as Off or Unavailable, tears down the
			// connection.
			if (args.NewState != BluetoothState.TurningOn && args.NewState != BluetoothState.On)
			{
				DisposeBluetoothConnection();
				string message = "Your bluetooth connection is now " + args.NewState.ToString().ToLower();
				//Alert our listener
				BroadcastBlueConnectionLost(message);
			}
		}

    private void BroadcastBlueConnectionLost(string message)
    {
      if (jsonReceiver != null)
      {
        Device.BeginInvokeOnMainThread(() =>
        {
          jsonReceiver.OnJsonReaderLostBluetoothConnection(message);
        });
      }
    }



    /// <summary>
    /// Attempts to clear the BLE connection to our device, if possible.
    /// </summary>
    public void DisposeBluetoothConnection(bool terminatedByUnit = false)
    {
			// The queue and the receive flag are reset at once, but the disconnect itself is
			// posted to the main thread.
			commandQue.Clear();
			receivingResponse = false;
			if (connectedDevice != null)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					//Only disconnect if we're actually contected
					if (connectedDevice != null && connectedDevice.State == DeviceState.Connected)
					{
						if (rn4678_NotifyCharacteristic != null)
						{
							await rn4678_NotifyCharacteristic.StopUpdatesAsync();
							rn4678_NotifyCharacteristic.ValueUpdated -= OnJsonReceived;
							rn4678_NotifyCharacteristic = null;
						}
						rn4678_WriteCharacteristic = null;
						await ble.Adapter.DisconnectDeviceAsync(connectedDevice);
						connectedDevice?.Dispose();
						connectedDevice = null;
					}
					//If we're not connected, just make sure we null everything out
					else
					{
						if (rn4678_NotifyCharacteristic != null)
						{
							rn4678_NotifyCharacteristic.ValueUpdated -= OnJsonReceived;
							rn4678_NotifyCharacteristic = null;
						}
						rn4678_WriteCharacteristic = null;
						if (connectedDevice != null)
						{
							connectedDevice.Dispose();
							connectedDevice = null;
						}
					}

					//Alert our listener
					if (!terminatedByUnit && connectionStatusReceiver != null)
					{
						connectionStatusReceiver.OnDeviceDisconnectedSuccessfully();
						connectionStatusReceiver = null;
					}
				});
			}
    }


  }
}
