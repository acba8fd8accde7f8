/*
 * Drives a Bluetooth LE connection to a controller and swaps delimited JSON commands and replies
 * over one characteristic, through one shared instance. ConnectToDevice starts a chain of
 * callbacks: connect, MTU request, service and characteristic discovery, notifications, pairing,
 * then a get_unit_properties request. The reply to that request, seen in OnJsonReceived, completes
 * the process. Outgoing commands are key/value fragments wrapped in percent delimiters and written
 * as UTF-8. Incoming bytes are buffered until a jsonstart/jsonend pair arrives. Sending needs
 * connectedDevice to be connected, and connection failures go through NotifyConnectionErrors,
 * which reports, drops subscriptions and disconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Plugin.BluetoothLE;
using Xamarin.Forms;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects;
using Newtonsoft.Json;

namespace SelteTec.Data.Readers
{
	public sealed class JsonBluetoothReaderMerged
    {
		/// <summary>
		/// Eagerly created static instance; the private constructor keeps it the only one, so every
		/// caller shares the connection state below.
		/// </summary>
		static readonly JsonBluetoothReaderMerged instance = new JsonBluetoothReaderMerged();
		private JsonBluetoothReaderMerged() { }

		public static JsonBluetoothReaderMerged Instance => instance;

		// For normal updates from readings
		public IJsonReaderReceiver jsonReceiver;

		// For the connection process.
		public IConnectionStatusReceiver connectionStatusReceiver;
		/// <summary>
		/// Set through UpdateConnectionStep, which also tells the status receiver, or set directly
		/// where no update is sent (GetUnitProperties, NotifyDeviceIsConnected,
		/// CancelConnectionProcess); IsConnectingToDevice and NotifyConnectionErrors read it.
		/// </summary>
		public BluetoothConnectionStep connectionStep { get; private set; }

		// References when connecting to device
		private Plugin.BluetoothLE.IDevice connectedDevice;

		/// <summary>
		/// Consecutive connection failures for failedConnectionDeviceName; NotifyConnectionErrors
		/// shows bond-clearing advice when this reaches 4.
		/// </summary>
		int failedConnectionAttempts = 0;
		/// <summary>
		/// Name of the device in the current attempt, compared with failedConnectionDeviceName to
		/// count repeated failures on one device.
		/// </summary>
		string connectingDeviceName = null;
		string failedConnectionDeviceName = null;

		// Plugin.BluetoothLE uses uppercase, all other places lowercase
		const string rn4678_ServiceUUID = "49535343-fe7d-4ae5-8fa9-9fafd205e455";
		const string uuid_1 = "49535343-6DAA-4D02-ABF6-19569ACA69FE";
		const string uuid_2 = "49535343-ACA3-481C-91EC-D85E28A60318";
		const string uuid_3 = "49535343-1E4D-4BD9-BA61-23C647249616";
		const string uuid_4 = "49535343-8841-43F4-A8D4-ECBE34729BB3";
		const string uuid_5 = "49535343-026E-3A9B-954C-97DAEF17E26E";
		const string uuid_6 = "49535343-4C8A-39B3-2F49-511CFF073B7E";

		/// <summary>
		/// Matched against the uppercased characteristic UUID in GetCharacteristics, while the
		/// service constant above is matched against the lowercased service UUID.
		/// </summary>
		const string rn4678_NotifyWriteUUID = uuid_3;
		/// <summary>
		/// Used both to write commands and to receive notifications; set by the first match during
		/// discovery and cleared in DisconnectDevice, and SendBluetoothJson sends nothing while it
		/// is null.
		/// </summary>
		IGattCharacteristic notifyWriteCharacteristic = null;

		// Disposables
		IDisposable deviceStatusSub;
		/// <summary>
		/// CleanupSubscriptions disposes these connection-stage subscriptions; deviceStatusSub and
		/// receiveNotificationsSub are disposed by DisconnectDevice instead.
		/// </summary>
		IDisposable deviceServicesSub;
		IDisposable deviceCharacteristicsSub;
		IDisposable deviceMTUSub;
		IDisposable receiveNotificationsSub;
		IDisposable enableNotificationsSub;
		IDisposable devicePairingSub;



		#region Connection Process

		/// <summary>
		/// Starts the chain and returns at once; progress reaches statusReceiver through
		/// OnConnectionStatusUpdated and ends in OnConnectionCompletedSuccessfully or
		/// OnConnectionError, after which the receiver is dropped.
		/// </summary>
		public void ConnectToDevice(IConnectionStatusReceiver statusReceiver, IDevice device)
		{
			this.connectionStatusReceiver = statusReceiver;

			// A device without a name is stored as "", so failure counting still compares two
			// strings.
			connectingDeviceName = (device.Name == null) ? "" : device.Name;

			// Reset per attempt so the first Disconnected status of this attempt is ignored rather
			// than treated as a failure.
			initialDisconnectFired = false;
			UpdateConnectionStep(BluetoothConnectionStep.ConnectingToDevice);
			var config = new ConnectionConfig { AutoConnect = false, AndroidConnectionPriority = ConnectionPriority.LowPower };
			device.Connect(config);

			deviceStatusSub = device.WhenStatusChanged().Subscribe((status) =>
			{
				// Only the first Disconnected before Connected is ignored; any later one,
				// including every one after Connected has set the flag, is reported as a
				// connection error and tears the connection down.
				if (status == Plugin.BluetoothLE.ConnectionStatus.Disconnected)
				{
					if (initialDisconnectFired == false)
					{
						initialDisconnectFired = true;
					}
					else
					{
						ShowErrorAndCleanup(null);
					}
				}
				else if (status == Plugin.BluetoothLE.ConnectionStatus.Connected)
				{
					initialDisconnectFired = true;

					// Each Connected status restarts the rest of the chain at the MTU step.
					ChangeMTU(device);
				}
			},
			(e) =>
			{
				// An error in the status stream is handled like a failed connection.
				ShowErrorAndCleanup(e);
			});
		}

		void ChangeMTU(IDevice device)
		{
			// CHANGE MTU - We don't actually check the response, just move on to the operation regardless of change/rejection
			UpdateConnectionStep(BluetoothConnectionStep.NegotiatingMTU);
			deviceMTUSub = device.RequestMtu(255).Subscribe((result) =>
			{
				GetServices(device);
			},
			(exception) =>
			{
				GetServices(device);
			});
		}

		void GetServices(IDevice device)
		{
			// GET SERVICES
			UpdateConnectionStep(BluetoothConnectionStep.GettingServices);
			// Every discovered service is checked; only the one whose lowercased UUID equals the
			// service constant leads on, and other services are passed over without error.
			deviceServicesSub = device.DiscoverServices().Subscribe((service) =>
			{
				var serviceUUID = service.Uuid.ToString();
				if (serviceUUID != null && serviceUUID.ToLower() == rn4678_ServiceUUID)
				{
					GetCharacteristics(device, service);
				}
			},
			(e) =>
			{
				ShowErrorAndCleanup(e);
			});
		}

		void GetCharacteristics(IDevice device, IGattService service)
		{
			// WRITE CHARACTERISTIC
			UpdateConnectionStep(BluetoothConnectionStep.GettingCharacteristics);
			// Only the first characteristic matching the notify/write UUID is used; the guard
			// ignores any later matches still arriving from discovery.
			deviceCharacteristicsSub = service.DiscoverCharacteristics().Subscribe((characteristic) =>
			{
				if (notifyWriteCharacteristic != null)
				{
					return;
				}
				var characteristicUUID = characteristic.Uuid.ToString();
				if (characteristicUUID != null)
				{
					var characteristicUUIDUpper = characteristicUUID.ToUpper();
					if (characteristicUUIDUpper == rn4678_NotifyWriteUUID)
					{
						notifyWriteCharacteristic = characteristic;
						// Each notification payload is fed into the JSON input buffer through
						// OnJsonReceived; errors on this stream are ignored.
						receiveNotificationsSub = characteristic.WhenNotificationReceived().Subscribe((result) =>
						{
							OnJsonReceived(result.Data);
						},
						(exception) => { });

						// Pairing starts only once notifications are enabled.
						enableNotificationsSub = characteristic.EnableNotifications().Subscribe((result) =>
						{
							PairToDevice(device);
						},
						(exception) => { });
					}
				}
			});
		}

		/// <summary>
		/// Last BLE step before the first command. iOS goes straight to requesting unit properties.
		/// Android pairs first unless the device is already paired, and a device where pairing
		/// isn't available ends in a connection error.
		/// </summary>
		void PairToDevice(IDevice device)
		{
			// PAIRING
			if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
			{
				UpdateConnectionStep(BluetoothConnectionStep.PairingRequestedIOS);
				GetUnitProperties(device);
			}
			else
			{
				var pairAvailable = device.IsPairingAvailable();
				if (pairAvailable)
				{
					UpdateConnectionStep(BluetoothConnectionStep.PairingRequestedAndroid);
					if (device.PairingStatus != PairingStatus.Paired)
					{
						// A successful pairing request doesn't continue the connection: the device
						// is stored and the user is told to rescan. A refused request cleans up
						// and disconnects without an alert.
						devicePairingSub = device.PairingRequest().Subscribe((isSuccessful) =>
						{
							if (isSuccessful)
							{
								connectedDevice = device;
								DisconnectForAndroidAfterPairing();
							}
							else
							{
								CleanupSubscriptions();
								DisconnectDevice();
							}
						},
						(e) =>
						{
							ShowErrorAndCleanup(e);
						});
					}
					else
					{
						// DEVICE IS CONNECTED
						GetUnitProperties(device);
					}
				}
				else
				{
					ShowErrorAndCleanup(new Exception());
				}
			}
		}

		/// <summary>
		/// Sends get_unit_properties, whose reply OnJsonReceived passes to NotifyDeviceIsConnected.
		/// connectedDevice must be set first because every send is dropped while
		/// HasBluetoothConnection is false. delay is in milliseconds; the callers here pass none.
		/// </summary>
		async void GetUnitProperties(IDevice device, int delay = 0)
		{
			connectionStep = BluetoothConnectionStep.GettingUnitProperties;
			if (delay > 0)
			{
				await Task.Delay(delay);
			}
			connectedDevice = device;
			GetJsonUnitProperties();
		}


		/// <summary>
		/// Runs for every get_unit_properties reply; the receiver gets the raw reply once and is
		/// then cleared, so later replies only set the step.
		/// </summary>
		void NotifyDeviceIsConnected(string jsonString)
		{
			connectionStep = BluetoothConnectionStep.BondedAndReady;

			if (connectionStatusReceiver == null)
			{
				return;
			}

			connectionStatusReceiver.OnConnectionCompletedSuccessfully(jsonString);
			connectionStatusReceiver = null;
		}

		/// <summary>
		/// Waits one second, then sends a "Controller Paired" message through the error path, which
		/// also drops the status receiver, cleans up and disconnects. Because a message is given,
		/// failed-attempt counting is skipped.
		/// </summary>
		async void DisconnectForAndroidAfterPairing()
		{
			await Task.Delay(1000);
			// If we continue to immediately attempt to connect to the device, there's a chance it'll silently fail to connect.
			NotifyConnectionErrors("Controller Paired", "To connect, wait 10 seconds, select \"Rescan\" below and re-select the device.", true);
			if (connectionStatusReceiver != null)
			{
				connectionStatusReceiver.OnRequestRescanForDevices();
			}
		}

		/// <summary>
		/// The given receiver replaces any current one before disconnecting; connection-stage
		/// subscriptions are not disposed here.
		/// </summary>
		public void DisconnectFromDevice(IConnectionStatusReceiver statusReceiver)
		{
			connectionStatusReceiver = statusReceiver;
			DisconnectDevice();
		}

		/// <summary>
		/// True only once GetUnitProperties or a successful Android pairing has stored the device
		/// and it still reports connected; pass true to skip the lost-connection broadcast.
		/// </summary>
		public bool IsConnectedToDevice(bool bypassAlert = false)
		{
			return HasBluetoothConnection(bypassAlert);
		}

		public bool IsConnectingToDevice()
		{
			return BluetoothConnectionStepMethods.StepIsPartOfConnectionProcess(connectionStep);
		}

		public IDevice GetConnectedDevice()
		{
			return connectedDevice;
		}


		/// <summary>
		/// Every progress update the status receiver sees passes through here.
		/// </summary>
		void UpdateConnectionStep(BluetoothConnectionStep nextStep)
		{
			connectionStep = nextStep;
			if (connectionStatusReceiver != null)
			{
				connectionStatusReceiver.OnConnectionStatusUpdated(nextStep);
			}
		}

		/// <summary>
		/// Does nothing outside the connection steps, so a late cancel won't drop an established
		/// connection; otherwise tears down and returns to Idle without calling any receiver.
		/// </summary>
		public void CancelConnectionProcess()
		{
			if (BluetoothConnectionStepMethods.StepIsPartOfConnectionProcess(connectionStep))
			{
				CleanupSubscriptions();
				DisconnectDevice();
				connectionStep = BluetoothConnectionStep.Idle;
			}
		}

		#endregion

		#region JSON Output


		/// <summary>
		/// Also sent by GetUnitProperties as the final connection step; its reply marks the device
		/// ready.
		/// </summary>
		public void GetJsonUnitProperties()
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_unit_properties");
			FormatJsonCommandsAndSend(commandKVPs);
		}

		/// <summary>
		/// Example: GetJsonDataForPage("p1", true) sends %{ "c": "get_page_data", "pid": "p1",
		/// "lt": "true"}%; flags of 0 or less and a null deviceItemID add nothing.
		/// </summary>
		public void GetJsonDataForPage(string pageID, bool includeLabelText = false, bool includeSetupData = false, int flags = 0, string deviceItemID = null)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_page_data", pageID, includeLabelText, includeSetupData, flags, deviceItemID);
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetJsonFooterDataForPage(string pageID, string footerID, int flags = 0)
		{
			// Label text and setup data are never requested here; fid is appended after the base
			// keys.
			IList<string> commandKVPs = JsonBaseCommandList("get_page_footer_data", pageID, includeLabelText: false, includeSetupData: false, flags: flags);
			commandKVPs.Add(JsonKVP("fid", footerID));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		/// <summary>
		/// Booleans go out lowercased inside quotes, e.g. "ipel": "false", because JsonKVP quotes
		/// every plain value.
		/// </summary>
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

		// Trending Graph Methods

		public void GetTrendingGraphHistory(string pageID, string graphID, string timeID)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_trending_history", pageID);
			commandKVPs.Add(JsonKVP("gid", graphID));
			commandKVPs.Add(JsonKVP("tid", timeID));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		/// <summary>
		/// The IDs become a JSON array inserted raw (hasChildren true): ["a","b"] gives "gid":
		/// ["a","b"], and an empty list gives [""].
		/// </summary>
		public void GetTrendingGraphLiveData(string pageID, IList<string> graphIDs)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_trending_live_data", pageID);
			string graphIDsJSON = FormattedJsonArrayOfStrings(graphIDs);
			commandKVPs.Add(JsonKVP("gid", graphIDsJSON, true));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		public void GetTrendingGraphSetupInfo(string pageID, string graphType)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_tr_graph_info", pageID);
			commandKVPs.Add(JsonKVP("gt", graphType));
			FormatJsonCommandsAndSend(commandKVPs);
		}

		/// <summary>
		/// Needs at least four IDs and sends only the first four, as gid1 to gid4; with fewer it
		/// throws before anything is sent.
		/// </summary>
		public void GetTrendingGraphDataPoints(string pageID, IList<string> graphIDs, int dataPointCount, int pointerID = 0, bool isFirstCall = false)
		{
			IList<string> commandKVPs = JsonBaseCommandList("get_tr_graph_data", pageID);
			if (graphIDs.Count >= 4)
			{
				commandKVPs.Add(JsonKVP("gid1", graphIDs[0]));
				commandKVPs.Add(JsonKVP("gid2", graphIDs[1]));
				commandKVPs.Add(JsonKVP("gid3", graphIDs[2]));
				commandKVPs.Add(JsonKVP("gid4", graphIDs[3]));

				commandKVPs.Add(JsonKVP("pc", dataPointCount.ToString()));
				commandKVPs.Add(JsonKVP("ptr", pointerID.ToString()));
				commandKVPs.Add(JsonKVP("ifc", isFirstCall.ToString().ToLower()));

				FormatJsonCommandsAndSend(commandKVPs);
			}
			else
			{
				throw new Exception("Need four graph IDs to send");
			}
		}

		/// <summary>
		/// A null value leaves out "v". A bool is lowercased, and any other value uses its ToString
		/// text, quoted unless it looks like a JSON array or object. "r" asks for a data refresh.
		/// </summary>
		public void SendJsonControlCommand(string pageID, string controlID, object value, bool requestDataRefresh = false, int flags = 0)
		{
			IList<string> commandKVPs = JsonBaseCommandList("set_control", pageID, false, false, flags, null);
			commandKVPs.Add(JsonKVP("cid", controlID));
			
			if (value != null)
			{
				if (value is Boolean)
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

		// Formatting

		public const string SEND_START_DELIMITER = "%";
		public const string SEND_END_DELIMITER = "%";

		/// <summary>
		/// The guard calls HasBluetoothConnection without bypass, so a send while disconnected
		/// broadcasts a lost-connection notice and is dropped.
		/// </summary>
		public void FormatJsonCommandsAndSend(IList<string> commandKVPs)
		{
			// Guard
			if (HasBluetoothConnection() == false)
			{
				return;
			}

			string jsonCommand = SEND_START_DELIMITER;
			jsonCommand += FormattedJsonObject(commandKVPs);
			jsonCommand += SEND_END_DELIMITER;

			SendBluetoothJson(jsonCommand);
		}

		/// <summary>
		/// Writes the whole UTF-8 command in one Write call and ignores its result and errors;
		/// nothing is sent until the characteristic has been found.
		/// </summary>
		public void SendBluetoothJson(string fullCommand)
		{
			// Guard
			if (HasBluetoothConnection() == false)
			{
				return;
			}

			byte[] commandAsBytes = Encoding.UTF8.GetBytes(fullCommand);
			var unwrappedCharacteristic = notifyWriteCharacteristic;
			if (unwrappedCharacteristic == null)
			{
				return;
			}
			unwrappedCharacteristic.Write(commandAsBytes).Subscribe((result) => { }, (error) => { });
		}


		// These KVP methods are separated into Static functions and Instance functions so they can be unit tested without requiring an instance
		public static IList<string> JsonBaseCommandList(string command, string pageID = null, bool includeLabelText = false, bool includeSetupData = false, int flags = 0, string deviceItemID = null)
		{
			// "c" always comes first; each optional key appears only when its argument is set, and
			// flags only when positive.
			IList<string> commandKVPs = new List<string>();
			commandKVPs.Add(JsonKVP("c", command));
			if (pageID != null)
			{
				commandKVPs.Add(JsonKVP("pid", pageID));
			}

			if (includeLabelText == true)
			{
				commandKVPs.Add(JsonKVP("lt", "true"));

			}
			if (includeSetupData == true)
			{
				commandKVPs.Add(JsonKVP("sd", "true"));
			}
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
		/// Builds one "key": value fragment. Values flagged hasChildren, or wrapped in [ ] or { },
		/// are inserted raw, and others are quoted: JsonKVP("pid", "p1") gives "pid": "p1", and a
		/// null value gives "pid": "". Values are copied without escaping.
		/// </summary>
		public static string JsonKVP(string key, string value, bool hasChildren = false)
		{
			string jsonKVP = "\"" + key + "\": ";
			if (hasChildren == true)
			{
				jsonKVP += value;
			}
			else if (value != null && value.StartsWith("[", StringComparison.Ordinal) && value.EndsWith("]", StringComparison.Ordinal))
			{
				jsonKVP += value;
			}
			else if (value != null && value.StartsWith("{", StringComparison.Ordinal) && value.EndsWith("}", StringComparison.Ordinal))
			{
				jsonKVP += value;
			}
			else
			{
				jsonKVP += ("\"" + value + "\"");
			}
			return jsonKVP;
		}

		/// <summary>
		/// Joins with ", "; WrapJsonObjectsInJsonArray differs only by joining with ",", and both
		/// open with "[ ".
		/// </summary>
		public static string FormattedJsonArray(IList<string> kvPairs)
		{
			string result = "[ ";
			result += string.Join(", ", kvPairs);
			result += "]";
			return result;
		}

		public static string WrapJsonObjectsInJsonArray(IList<string> jsonObjects)
		{
			string result = "[ ";
			result += string.Join(",", jsonObjects);
			result += "]";
			return result;
		}

		/// <summary>
		/// The element quotes come from the wrapper and the join separator: {"a","b"} becomes
		/// ["a","b"].
		/// </summary>
		public static string FormattedJsonArrayOfStrings(IList<string> value)
		{
			string result = "[\"";
			result += string.Join("\",\"", value);
			result += "\"]";
			return result;
		}

		/// <summary>
		/// Two fragments give { "c": "keep_alive", "pid": "p1"}, with no space before the closing
		/// brace.
		/// </summary>
		public static string FormattedJsonObject(IList<string> kvPairs)
		{
			string result = "{ ";
			result += string.Join(", ", kvPairs);
			result += "}";
			return result;
		}


		#endregion

		#region JSON Input

		/// <summary>
		/// Appends a notification's bytes to the pending buffer, creating it empty on first use;
		/// the buffer persists across notifications until MessageInCurrentResponse trims it.
		/// </summary>
		public void AddBytesToCurrentResponse(byte[] bytes)
		{
			if (currentResponseBytes == null)
			{
				currentResponseBytes = new byte[0];
			}
			byte[] combined = new byte[currentResponseBytes.Length + bytes.Length];
			System.Buffer.BlockCopy(currentResponseBytes, 0, combined, 0, currentResponseBytes.Length);
			System.Buffer.BlockCopy(bytes, 0, combined, currentResponseBytes.Length, bytes.Length);

			currentResponseBytes = new byte[combined.Length];
			System.Buffer.BlockCopy(combined, 0, currentResponseBytes, 0, combined.Length);
		}

		/// <summary>
		/// Received bytes not yet delivered as a message; only OnJsonReceived's main-thread work
		/// touches it here.
		/// </summary>
		byte[] currentResponseBytes;
		public const string RECEIVE_START_DELIMITER = "jsonstart";
		public const string RECEIVE_END_DELIMITER = "jsonend";

		/// <summary>
		/// Needs a non-null buffer. Returns null until both markers are present. It then returns
		/// the text after the last jsonstart that comes before the first jsonend, or that whole
		/// leading piece if it has no jsonstart. Example: "xjsonstart{A}jsonendjsonstart{B" returns
		/// "{A}" and keeps "jsonstart{B".
		/// </summary>
		public string MessageInCurrentResponse()
		{
			string currentResponseString = Encoding.UTF8.GetString(currentResponseBytes, 0, currentResponseBytes.Length);

			if (currentResponseString.Contains(RECEIVE_START_DELIMITER) &&
				currentResponseString.Contains(RECEIVE_END_DELIMITER))
			{
				var splitOnEnd = currentResponseString.Split(new string[] { RECEIVE_END_DELIMITER }, StringSplitOptions.None);
				var firstMessage = splitOnEnd.First().Split(new string[] { RECEIVE_START_DELIMITER }, StringSplitOptions.None).Last();
				// Everything after the first jsonend is re-joined and kept. Only one message is
				// taken per call, so a second complete message waits for the next notification.
				var unfinishedMessage = string.Join(RECEIVE_END_DELIMITER, splitOnEnd.Skip(1));

				currentResponseBytes = Encoding.UTF8.GetBytes(unfinishedMessage);
				return firstMessage;
			}
			return null;
		}

		/// <summary>
		/// Reset per attempt in ConnectToDevice and read by the status subscription.
		/// </summary>
		private bool initialDisconnectFired = false;

		/// <summary>
		/// Queued to the main thread, so buffer updates and receiver callbacks never overlap. A
		/// get_unit_properties reply completes the connection whatever its rc. Other replies reach
		/// jsonReceiver only when rc is 0 and are lost when no jsonReceiver is set. Any exception
		/// is swallowed.
		/// </summary>
		public void OnJsonReceived(byte[] bytes)
		{
			Device.BeginInvokeOnMainThread(() =>
										   {
											   try
											   {
												   AddBytesToCurrentResponse(bytes);
												   string potentialMessage = MessageInCurrentResponse();
												   if (potentialMessage != null)
												   {
													   JsonBaseResponse jsonBasePage = null;
													   try
													   {
														   jsonBasePage = JsonConvert.DeserializeObject<JsonBaseResponse>(potentialMessage);
													   }
													   catch
													   {
														   if (jsonReceiver != null)
														   {
															   jsonReceiver.OnJsonDataReadError("Couldn't convert message to JsonBasePage: " + potentialMessage);
														   }
													   }
													   if (jsonBasePage != null)
													   {
														   if (jsonBasePage.c == "get_unit_properties")
														   {
															   NotifyDeviceIsConnected(potentialMessage);
														   }
														   else
														   {
															   if (jsonReceiver != null)
															   {
																   if (jsonBasePage.rc == 0)
																   {
																	   // A unit_will_disconnect reply disconnects first and
																	   // is still forwarded to the receiver.
																	   if (jsonBasePage.c == "unit_will_disconnect")
																	   {
																		   DisconnectDevice(true);
																	   }
																	   if (jsonReceiver != null)
																	   {
																		   jsonReceiver.OnJsonStringReady(potentialMessage, jsonBasePage.pid);
																	   }
																   }
																   else
																   {
																	   if (jsonReceiver != null)
																	   {
																		   // A non-zero rc is reported with just the code; the
																		   // message text is not forwarded.
																		   jsonReceiver.OnJsonDataReadError("Received Error Code: " + jsonBasePage.rc);
																	   }
																   }
															   }
														   }
													   }
												   }
											   }
											   catch (Exception)
											   {

											   }



										   });
		}

		public async void NotifyUnitDisconnected(string title, string message, string buttonText)
		{
			if (jsonReceiver != null)
			{
				jsonReceiver.OnRequestsSystemAlert(title, message, buttonText);
			}
		}

		/// <summary>
		/// Also false during a connection before GetUnitProperties stores connectedDevice. Without
		/// bypassAlert, every false result broadcasts a lost-connection notice.
		/// </summary>
		public bool HasBluetoothConnection(bool bypassAlert = false)
		{
			bool bluetoothSetupIsReady = (connectedDevice != null && connectedDevice.IsConnected());

			if (bluetoothSetupIsReady == true)
			{
				return true;
			}
			else
			{
				if (bypassAlert == false)
				{
					BroadcastBlueConnectionLost("The device has been disconnected");
				}
				return false;
			}
		}

		/// <summary>
		/// Posts to the main thread only if a jsonReceiver is set at the time of the call.
		/// </summary>
		void BroadcastBlueConnectionLost(string message)
		{
			if (jsonReceiver != null)
			{
				Device.BeginInvokeOnMainThread(() =>
											   {
												   jsonReceiver.OnJsonReaderLostBluetoothConnection(message);
											   });
			}
		}

		#endregion

		#region Controller
		/// <summary>
		/// Builds the alert for a failed or lost connection. On the main thread it reports the
		/// alert once, then clears the status receiver so it gets no further callbacks, cleans up
		/// and disconnects. The message is worked out only when none is passed; during connection
		/// steps with tracking off it stays null.
		/// </summary>
		void NotifyConnectionErrors(string alertTitle = null, string alertMessage = null, bool keepTrackOfFailedAttempts = true)
		{
			if (alertTitle == null)
			{
				alertTitle = "Unit Disconnected";
			}

			if (alertMessage == null)
			{
				if (BluetoothConnectionStepMethods.StepIsPartOfConnectionProcess(connectionStep))
				{
					// Couldn't connect to the device 4 times in a row.  This could be due to Android's bonding process creating complications or the device disconnecting after pairing.
					// Give instructions to clear the saved bonds for the device and try again.
					if (keepTrackOfFailedAttempts == true)
					{
						// Trace for device A: the first failure sets the count to 1, and the next
						// two raise it to 2 and 3. The fourth reaches 4, shows the bond-clearing
						// instructions and resets to 1, so the advice returns every third failure
						// after that. A failure on another device restarts at 1.
						if (connectingDeviceName == failedConnectionDeviceName)
						{
							failedConnectionAttempts++;

							if (failedConnectionAttempts >= 4)
							{
								alertMessage = "If you're having trouble connecting to this device, try clearing the Bluetooth bonds:";

								alertMessage += "\n\nTHIS DEVICE\n" +
									"Navigate to the 'Bluetooth' page in the 'Settings' App.  ";
								if (Xamarin.Forms.Device.RuntimePlatform == "Android")
								{
									alertMessage += "Press the gear icon next to the device and select 'Forget'.";
								}
								else
								{
									alertMessage += "Press the 'i' icon next to the device and select 'Forget This Device'.";
								}
								alertMessage += "  Next, toggle Bluetooth off and back on.";
								alertMessage += "\n\n";

								alertMessage += "EDGE CONTROLLER\n" +
									"Go to 'Advanced Setup -> Comm & Network -> Smart Devices' and select 'Clear Connections'.";
								alertMessage += "  Toggle Bluetooth off and back on.";
								alertMessage += "\n\n";

								failedConnectionAttempts = 1;
							}
							else
							{
								alertMessage = "Error when connecting to device. Try again.";
							}
						}
						else
						{
							failedConnectionDeviceName = connectingDeviceName;
							alertMessage = "Error when connecting to device. Try again.";
							failedConnectionAttempts = 1;
						}
					}
				}
				else
				{
					alertMessage = "Disconnected from device.";
				}
			}

			if (alertTitle != null || alertMessage != null)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					if (connectionStatusReceiver != null)
					{
						connectionStatusReceiver.OnConnectionError(alertTitle, alertMessage);
					}
					connectionStatusReceiver = null;
					CleanupSubscriptions();
					DisconnectDevice();
				});
			}


		}

		/// <summary>
		/// Routes chain failures into NotifyConnectionErrors with the default texts and attempt
		/// counting.
		/// </summary>
		void ShowErrorAndCleanup(Exception e = null)
		{
			NotifyConnectionErrors(null, null, keepTrackOfFailedAttempts: true);
		}

		/// <summary>
		/// Disposes only the connection-stage subscriptions; the status and notification
		/// subscriptions are disposed in DisconnectDevice.
		/// </summary>
		void CleanupSubscriptions()
		{
			deviceServicesSub?.Dispose();
			deviceCharacteristicsSub?.Dispose();
			deviceMTUSub?.Dispose();
			enableNotificationsSub?.Dispose();
			devicePairingSub?.Dispose();
		}

		/// <summary>
		/// Disposing the status subscription first keeps the disconnect this causes from being
		/// reported as a connection error. Both device references are then dropped, so
		/// HasBluetoothConnection returns false afterwards.
		/// </summary>
		void DisconnectDevice(bool terminatedByUnit = false)
		{
			deviceStatusSub?.Dispose();
			receiveNotificationsSub?.Dispose();
			notifyWriteCharacteristic?.DisableNotifications();
			notifyWriteCharacteristic?.Service.Device.CancelConnection();
			notifyWriteCharacteristic = null;
			connectedDevice?.CancelConnection();
			connectedDevice = null;
		}
		#endregion
	}
}
