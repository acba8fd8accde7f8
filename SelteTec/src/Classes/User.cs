/*
 * Keeps the app-wide session state as one shared instance: the unit in use, the page on screen and
 * the EZSetup helper. Each request method picks the Bluetooth reader for a live unit or the local
 * reader for other units, and it registers this instance as the reader's receiver. Replies come
 * back through OnJsonStringReady, which reads the command type and hands the JSON to the current
 * page, usually only when the reply's page ID matches that page. A 60-second keep-alive timer runs
 * while a live unit is connected and sends a keep-alive only if no request or reply was seen in
 * the last interval. When the connection is lost, the current unit is cleared, open modals are
 * closed, the navigation stack is trimmed and an alert is shown.
 */
using System;
using System.Collections.Generic;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.Connection;
using SelteTec.Data.JsonObjects.System;
using SelteTec.Data.Readers;
using SelteTec.Pages;
using SelteTec.Pages.Connection;
using SelteTec.Pages.Diagnostics;
using SelteTec.Pages.ServiceForms.Base;
using SelteTec.UI;
using SelteTec.UI.Nav;

using Newtonsoft.Json;

using Xamarin.Forms;

using EZSetupHelper = SelteTec.Classes.EZSetup.EZSetupHelper;


// ===================================

namespace SelteTec.Classes
{
	public sealed class User : Contracts.IJsonReaderReceiver
	{

		/// <summary>
		/// Built by the static field initializer; the empty static constructor below stops the
		/// runtime from running that initializer early, so the instance is created on first use of
		/// the class.
		/// </summary>
		private static readonly User instance = new User();

		public string firstName = "Jordan";
		public string lastName = "Tester";

		public string emailAddress = "emailAddress";
		public string userName;
		public bool hasSeenFTUE = false;

		// USERS
		public Unit currentUnit {private set; get;}

		// MODELS
		public EZSetupHelper eZSetupHelper { private set; get; }
		public string lastPageID;

		public Terms terms;
		public BasePage currentPage;

		/// <summary>
		/// Guards against starting a second keep-alive timer; it is cleared when the timer stops
		/// itself.
		/// </summary>
		bool hasTimer = false;
		/// <summary>
		/// Set by every outgoing live request and by every incoming reply, and cleared on each
		/// keep-alive tick, so it records activity within one timer interval.
		/// </summary>
		bool madeJsonCall = false;


		static User()
		{
		}

		User()
		{
			currentUnit = null;
			terms = Terms.Instance;
		}


		public static User Instance
		{
			get
			{
				return instance;
			}
		}


		//=========================================
		// UNITS


		public void SetCurrentUnit(Unit unit)
		{
			// Term entries from the previous unit are cleared before the switch. Only a live unit
			// starts the keep-alive timer, and calling this again while a timer runs does not
			// start another.
			terms.ClearAllEntries();
			currentUnit = null;
			currentUnit = unit;

			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				StartKeepAliveTimer();
			}
		}



		// FOR JSON UNIT PROPERTIES
		public void GetLiveJsonUnitProperties()
		{
			JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
			// The receiver is set before each request so the reader's reply is routed back to
			// OnJsonStringReady on this instance.
			jsonReader.jsonReceiver = this;
			jsonReader.GetJsonUnitProperties();
			madeJsonCall = true;
		}

		// FOR STANDARD PAGE DATA
		public void GetJsonPageData(BasePage page, string pageID, bool includeSetupData = false, int flags = 0, string deviceItemID = null, bool reloadPageText = false)
		{
			// With no unit selected the request is dropped and nothing is sent or returned.
			if (currentUnit == null) {return;}

			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetJsonDataForPage(pageID, true, includeSetupData, flags, deviceItemID);
				madeJsonCall = true;
			}
			else
			{
				// Non-live units are served from local JSON by page ID alone, so the setup, flags
				// and device item arguments have no effect on this path.
				JsonLocalReader jsonReader = JsonLocalReader.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetJsonDataForPage(pageID);
			}
		}

		// FOR HISTORY EVENT PAGE DATA
		public void GetJsonUnitEventHistory(BasePage page, int eventRecordCount, bool isPlantOverviewPage = false)
		{
			if (currentUnit == null) {return;}

			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetUnitEventHistory(page.pageID, eventRecordCount, isPlantOverviewPage);
				madeJsonCall = true;
			}
			else
			{
				JsonLocalReader jsonReader = JsonLocalReader.Instance;
				jsonReader.jsonReceiver = this;
				// Local units get fixed page IDs for the plant overview and unit event lists, and
				// the event record count is not used.
				if (isPlantOverviewPage) {jsonReader.GetJsonDataForPage("po_2_list");}
				else {jsonReader.GetJsonDataForPage("us_12_list");}
			}
		}

		// FOR LIVE EVENT PAGE DATA
		public void GetJsonLiveUnitEvents(BasePage page, bool isPlantOverviewPage = false)
		{
			if (currentUnit == null) {return;}

			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetLiveUnitEvents(page.pageID, isPlantOverviewPage);
				madeJsonCall = true;
			}
			else
			{
				JsonLocalReader jsonReader = JsonLocalReader.Instance;
				jsonReader.jsonReceiver = this;
				if (isPlantOverviewPage){jsonReader.GetJsonDataForPage("po_2_live");}
				else {jsonReader.GetJsonDataForPage("us_12_live");}
			}
		}


		// FOR TRENDING GRAPH HISTORY DATA
		public void GetJsonTrendingGraphHistory(BasePage page, string graphID, string timeID)
		{
			if (currentUnit == null) {return;}

			// Graph history, live graph data and data points are only requested for live units;
			// other units send nothing and get no reply.
			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetTrendingGraphHistory(page.pageID, graphID, timeID);
				madeJsonCall = true;
			}
		}

		// FOR TRENDING GRAPH LIVE DATA
		public void GetJsonTrendingGraphLiveData(BasePage page, IList<string> graphIDs)
		{
			if (currentUnit == null) {return;}

			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetTrendingGraphLiveData(page.pageID, graphIDs);
				madeJsonCall = true;
			}
		}


		// FOR TRENDING GRAPH SETUPINFO
		public void GetJsonTrendingGraphSetuInfo(BasePage page, string graphType)
		{
			if (currentUnit == null) {return;}

			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetTrendingGraphSetupInfo(page.pageID, graphType);
				madeJsonCall = true;
			}
			else
			{
				JsonLocalReader jsonReader = JsonLocalReader.Instance;
				jsonReader.jsonReceiver = this;
				// Only the exact code "f" loads the fast setup data; every other graph type loads
				// the slow one.
				if (graphType.Equals("f")){jsonReader.GetJsonDataForPage("tr_0_fast");}
				else {jsonReader.GetJsonDataForPage("tr_0_slow");}
			}
		}


		// FOR TRENDING GRAPH DATA POINTS
		public void GetJsonTrendingGraphDataPoints(BasePage page, IList<string> graphIDs, int dataPointCount, int pointerID = 0, bool isFirstCall = false)
		{
			if (currentUnit == null) {return;}

			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.GetTrendingGraphDataPoints(page.pageID, graphIDs, dataPointCount, pointerID, isFirstCall);
				madeJsonCall = true;
			}
		}


		// ==============
		// SETTING CONTROLS


		public void PauseCurrentPageRefreshing()
		{
			if (currentPage != null)
			{
				currentPage.PauseRefreshPolls();
			}
		}

		public void ResumeCurrentPageRefreshing()
		{
			if (currentPage != null)
			{
				currentPage.ResumeRefreshPolls();
			}
		}

		/// <summary>
		/// When the control being set is the unit's temperature scale control, the unit's scale is
		/// updated from the sent value before sending. Any exception during that check, for example
		/// a null controlID or value, is swallowed so the command is still sent.
		/// </summary>
		public void SendJsonControlCommand(string controlID, object value, bool requestRefreshedData = false)
		{
			// Check for temp control id:
			if (currentUnit != null && currentUnit.temperatureControlID != null)
			{
				try
				{
					if (controlID.Equals(currentUnit.temperatureControlID))
					{
						string jsonStr = value.ToString();
						currentUnit.SetTemperatureScaleWithString(jsonStr);
					}
				}
				catch
				{

				}
			}

			if (currentUnit == null) {return;}
			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.SendJsonControlCommand(currentPage.pageID, controlID, value, requestRefreshedData);
				madeJsonCall = true;

				// After a live command, the page skips its next refresh poll and disables its UI,
				// which keeps a poll from overwriting the pending change.
				if (currentPage != null)
				{
					currentPage.SkipSingleRefreshPoll();
					currentPage.DeactivateUIAfterSendingCommand();
				}
			}
			else
			{
				JsonLocalReader jsonReader = JsonLocalReader.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.SendJsonControlCommand(currentPage.pageID, controlID, value, requestRefreshedData);

				// The local reader does not answer EZSetup save or load controls, so a set_control
				// reply is built and delivered after a delay to stand in for the unit's answer.
				if (controlID != null && eZSetupHelper != null)
				{
					if (controlID.Equals(eZSetupHelper.saveNewConfigControlID) || controlID.Equals(eZSetupHelper.loadProfileControlID))
					{
						TriggerFakeControlResponse(controlID, currentPage.pageID);
					}
				}
			}
		}


		public void SetupUnitPropertiesWithJson(string jsonString)
		{
			try
			{
				// The unit is parsed and configured, made current, and then the root page and
				// navigation are reset for it. Any failure along the way shows an alert that
				// includes the raw JSON.
				var unit = new Unit();
				JsonUnitProperties propertiesJson = JsonConvert.DeserializeObject<JsonUnitProperties>(jsonString);
				unit.ConfigureWithJson(propertiesJson);
				SetCurrentUnit(unit);
				RootPage.Instance.ResetForNewUnit();
				RootNav.Instance.ConfigureWithUnit(unit);
			}
			catch
			{
				DisplaySystemAlert("JSON Error", "Couldn't parse unit data: " + jsonString);
			}
		}


		/// <summary>
		/// The base response is parsed only for its command field "c", and each known command is
		/// checked in turn. Most replies reach the page only when their page ID matches the current
		/// page. In a next_page reply, the page ID names the page to load, and alerts and
		/// disconnect notices are handled whatever page is showing. Command texts must match
		/// exactly, and any other command is ignored apart from marking activity.
		/// </summary>
		public void OnJsonStringReady(string jsonString, string pageID)
		{
			// Check Command Type
			string jsonCommandType = JsonConvert.DeserializeObject<JsonBaseResponse>(jsonString).c;

			// PAGE DATA
			if (jsonCommandType.Equals("get_page_data"))
			{
				if (currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonStringReady(jsonString);
					}
				}
			}

			// FOOTER DATA
			if (jsonCommandType.Equals("get_page_footer_data"))
			{
				// Footer data also needs the page to be attached to the visual tree, not just set.
				if(CurrentPageIsDisplayed() && PageIDmatchesCurrentPageID(pageID))
				{
					try
					{
						var footerDataObject = JsonConvert.DeserializeObject<JsonPageFooter>(jsonString);
						var footer = new Dictionary<string, string>() {};
						// Dictionary.Add throws on a repeated title, and that exception lands in
						// the catch below and shows the footer error alert.
						foreach (var item in footerDataObject.l)
						{
							footer.Add(item.t, item.v);
						}
						currentPage.UpdateFooterData(footer);
					}
					catch
					{
						DisplaySystemAlert("Footer Error", "Could not parse footer data");
					}
				}
			}

			// EVENT HISTORY
			if (jsonCommandType.Equals("get_event_history"))
			{
				if(currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonUnitEventHistoryStringReady(jsonString);
					}
				}
			}

			// LIVE EVENTS
			if (jsonCommandType.Equals("get_live_events"))
			{
				if(currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonLiveUnitEventsStringReady(jsonString);
					}
				}
			}

			// TRENDING GRAPH HISTORY
			if (jsonCommandType.Equals("get_trending_history"))
			{
				if(currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonTrendingHistoryStringReady(jsonString);
					}
				}
			}

			// TRENDING GRAPH LIVE DATA
			if (jsonCommandType.Equals("get_trending_live_data"))
			{
				if(currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonTrendingLiveDataStringReady(jsonString);
					}
				}
			}


			// TRENDING SETUP INFO
			if (jsonCommandType.Equals("get_tr_graph_info"))
			{
				if(currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonTrendingGraphSetupInfoStringReady(jsonString);
					}
				}
			}

			// TRENDING DATA
			if (jsonCommandType.Equals("get_tr_graph_data"))
			{
				if(currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonTrendingGraphDataPointsStringReady(jsonString);
					}
				}
			}


			// SET CONTROL RESPONSE
			if (jsonCommandType.Equals("set_control"))
			{
				if (currentPage != null)
				{
					if (PageIDmatchesCurrentPageID(pageID))
					{
						currentPage.OnJsonSetControlResponseReceived(jsonString);
					}
				}
			}

			// NEXT PAGE
			if (jsonCommandType.Equals("next_page"))
			{
				if(currentPage != null)
				{
					currentPage.LoadPageOntoStack(pageID);
				}
			}

			// NEXT ALERT
			if (jsonCommandType.Equals("show_alert"))
			{
				try
				{
					var alert = JsonConvert.DeserializeObject<JsonAlertMessage>(jsonString);
					RootPage.Instance.DisplayAlert(alert.t, alert.m, alert.bt);
					if (currentPage != null)
					{
						currentPage.OnShowAlertCalled(alert.t, alert.m, jsonString);
					}
				}
				catch
				{
					DisplaySystemAlert("JSON Error", "Couldn't parse Alert Data: " + jsonString);
				}
			}

			// HIDE BACK BUTTON (DANGER)
			if (jsonCommandType.Equals("hide_back_button"))
			{
				if(currentPage != null)
				{
					try
					{
						var hbb = JsonConvert.DeserializeObject<JsonHideBackButton>(jsonString).hbb;

						// A true hbb flag hides the back button, and false shows it.
						bool visible = !hbb;
						if (currentPage != null)
						{
							NavigationPage.SetHasBackButton(currentPage, visible);
						}
					}
					catch
					{
						DisplaySystemAlert("JSON Error", "Couldn't change back button visible state.");
					}
				}
			}

			// UNIT WILL DISCONNECT
			if (jsonCommandType.Equals("unit_will_disconnect"))
			{
				try
				{
					var unitDisconnect = JsonConvert.DeserializeObject<JsonUnitDisconnected>(jsonString);
					ShowLostBluetoothConnection(unitDisconnect.t, unitDisconnect.m, unitDisconnect.bt);
				}
				catch
				{
					// When the notice cannot be parsed, the loss of connection is still shown,
					// with fixed text.
					ShowLostBluetoothConnection("Lost Connection", "Your connection was terminated by the unit.", "OK");
				}
			}

			// CLOSE MODAL
			if (jsonCommandType.Equals("close_modal"))
			{
				try
				{
					// The pop is not awaited, so only exceptions thrown synchronously are caught
					// here.
					currentPage.Navigation.PopModalAsync();
				}
				catch
				{
					// Don't care.
				}
			}

			// Every reply counts as activity, so the next keep-alive tick skips sending.
			madeJsonCall = true;
		}

		public void OnRequestsSystemAlert(string title, string message, string cancel)
		{
			DisplaySystemAlert(title, message, cancel);
		}

		public void OnJsonReaderLostBluetoothConnection(string errorMessage = null)
		{
			// Clearing the unit also makes the next keep-alive tick stop the timer.
			currentUnit = null;
			ShowLostBluetoothConnection("Lost Connection", errorMessage, "OK");
		}


		/// <summary>
		/// Clears the unit, marks the navigation as disconnected, closes modals and trims the stack
		/// when a page is showing, and always ends with the alert.
		/// </summary>
		public void ShowLostBluetoothConnection(string title, string errorMessage, string buttonText)
		{
			currentUnit = null;
			RootNav.Instance.ShowNotConnected();

			if (CurrentPageIsDisplayed())
			{
				INavigation nav = currentPage.Navigation;

				// The connection page and service form compose pages keep their modals and show no
				// no-unit dialog; their stack is still trimmed below.
				if (!(currentPage is UnitConnectionPageMerged) && !(currentPage is ServiceFormComposeBase))
				{
					// Dismiss any modals first so we don't pop pages out from under a modal... which is apparently ok until Android 7.0
					int modalPageCount = nav.ModalStack.Count;

					// alert dialog: extra two pages, neither count among modal stack
					if (Device.RuntimePlatform == Device.Android)
					{
						 // On Android, two extra pops are attempted, so one open modal leads to
						 // three pop attempts.
						 modalPageCount = modalPageCount + 2;
					}

					// Pops run without animation and are not awaited. The loop stops at the first
					// pop that throws synchronously.
					if (modalPageCount > 0) { for (int a = 0; a < modalPageCount; a++) { try { currentPage.Navigation.PopModalAsync(false); } catch {break;} } }


					// Show dialog
					currentPage.ShowNoUnitConnected();
				}

				// Remove pages until there's only two left - the OG Root Page and the first child page (useful for CE forms)
				if (nav.NavigationStack.Count > 0)
				{
					// For example, a stack of five pages loses three, which leaves the root and
					// the page that was on top.
					if (nav.NavigationStack.Count > 2)
					{
						// Pages are removed just above the root until two remain, so the shown page is
						// never removed. The loop body runs at least once when more than two are present.
						do
						{
							var pageAboveRoot = nav.NavigationStack[1] as BasePage;
							nav.RemovePage(pageAboveRoot);
						}
						while (nav.NavigationStack.Count > 2);
					}

					// Highlight the first at the very end
					try
					{
						// The root page is also told no unit is connected, and a failure here is
						// ignored.
						var firstPage = nav.NavigationStack[0] as BasePage;
						if (firstPage != null)
						{
							firstPage.ShowNoUnitConnected();
						}
					}
					catch
					{
						// Don't care
					}
				}
			}

			// show dialog
			RootPage.Instance.DisplayAlert(title, errorMessage, buttonText);
		}

		/// <summary>
		/// The command goes out through the reader for the unit type, and then the banner, the
		/// unit's manual flag and the manual run page's button text are updated locally without
		/// waiting for a reply.
		/// </summary>
		public void ActivateManualMode(bool activate = true)
		{
			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.SendJsonActivateManualMode(activate);
				madeJsonCall = true;
			}
			else
			{
				JsonLocalReader jsonReader = JsonLocalReader.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.SendJsonActivateManualMode(activate);
			}

			if (currentPage != null)
			{
				if (activate)
				{
					currentPage.ShowManualModeBanner();
				}
				else
				{
					currentPage.HideManualModeBanner();
				}
			}


			currentUnit.isInManualMode = activate;

			if ((currentPage != null) && (currentPage is ManualRunPage))
			{
				(currentPage as ManualRunPage).UpdateButtonText(activate);
			}
		}


		/// <summary>
		/// We Sent the JSON EXITED_PAGE message to the unit. Contains the pageID so the unit can do whatever it needs to do when the user exists that page.
		/// </summary>
		/// <param name="pageID">Page I.</param>
		public void SendJsonExitedPageCommand(string pageID)
		{
			// Exiting a page is only reported to live units; for local units nothing is sent.
			if (currentUnit == null) {return;}
			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.SendJsonExitedPage(pageID);
				madeJsonCall = true;
			}
		}

		/// <summary>
		/// For USNextButtons (o) On StackBase
		/// Sends the value if DeviceItem is an option, set, or btn
		/// </summary>
		/// <param name="value">string, (if left null, checks in JsonBluetoothReaderMerged for default pageItem value)</param>
		public void SendJsonRequestNextPage(object value = null)
		{
			if (currentUnit == null) {return;}
			if (currentUnit.unitType == Contracts.UnitType.LiveUnit)
			{
				JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;
				jsonReader.jsonReceiver = this;
				jsonReader.SendJsonRequestNextPage(value);
				madeJsonCall = true;
			}
			else
			{
				// Local units cannot advance pages, so an alert shows the value that would have
				// been sent.
				DisplaySystemAlert("Fake JSON Local Reader", "Requesting Next Page (only works on live device.): Value = " + value);
			}
		}

		// ========
		// "some page" <-> "current page" <-> JSON <-> "server/jsreader".

		public void OnJsonDataReadError(string errorMessage = null)
		{
			// Read and write errors are only passed on when the current page is attached, and
			// otherwise they are dropped.
			if (CurrentPageIsDisplayed())
			{
				currentPage.OnJsonDataReadError(errorMessage);
			}
		}

		public void OnJsonDataWriteError(string errorMessage = null)
		{
			if (CurrentPageIsDisplayed())
			{
				currentPage.OnJsonDataWriteError(errorMessage);
			}
		}


		public void DisplayInputAlert(string message)
		{
			if (CurrentPageIsDisplayed())
			{
				currentPage.DisplayAlert("Input Alert", message, "OK");
			}
		}

		public void DisplaySystemAlert(string title, string message = null, string okButtonText = "Ok")
		{
			RootPage.Instance.DisplaySystemAlert(title, message, okButtonText);
		}


		// ==================

		void StartKeepAliveTimer()
		{
			// Only one timer may run; a later call while it runs does nothing.
			if (!hasTimer)
			{
				// Device.StartTimer calls the callback every 60 seconds for as long as it returns
				// true.
				Device.StartTimer(TimeSpan.FromSeconds(60), OnKeepAliveTimerFired);
				hasTimer = true;
			}
		}

		bool OnKeepAliveTimerFired()
		{
			// The timer stops itself when no live unit remains, and it clears hasTimer so a later
			// live unit can start a new one.
			if ((currentUnit == null) || (currentUnit.unitType != Contracts.UnitType.LiveUnit))
			{
				hasTimer = false;
				return false;
			}

			JsonBluetoothReaderMerged jsonReader = JsonBluetoothReaderMerged.Instance;

			if (!jsonReader.HasBluetoothConnection())
			{
				hasTimer = false;
				return false;
			}

			// For example, a request at 30 s leaves the flag set, so the 60 s tick sends nothing
			// and clears the flag. If nothing happens before 120 s, that tick sends a keep-alive.
			if (!madeJsonCall)
			{
				jsonReader.jsonReceiver = this;
				jsonReader.SendJsonKeepAlive();
			}

			madeJsonCall = false;

			return true;
		}

		bool CurrentPageIsDisplayed()
		{
			// A page counts as displayed only when it has a parent, meaning it is attached to the
			// navigation tree.
			if ((currentPage != null) && (currentPage.Parent != null))
			{
				return true;
			}
				
			return false;
		}


		bool PageIDmatchesCurrentPageID(string pageID)
		{
			// With no current page or no page ID, nothing matches. Otherwise the comparison is an
			// exact, case-sensitive string match.
			if ((currentPage == null) || (currentPage.pageID == null)) { return false; }

			if (pageID.Equals(currentPage.pageID))
			{
				return true;
			}
			return false;
		}

		// EZSetup Stuff

		public void CreateEZSetupHelper()
		{
			// Each call replaces the helper with a fresh one, discarding any earlier EZSetup
			// state.
			eZSetupHelper = null;
			eZSetupHelper = new EZSetupHelper();
		}



		/// <summary>
		/// Waits msDelay milliseconds (1000 by default) and then builds a set_control reply
		/// carrying the control ID and response code. The reply is fed to OnJsonStringReady as if
		/// it came from the unit. The command uses the page ID at the time it fires, but matching
		/// uses the pageID passed in, so if the user changed page during the delay the reply is
		/// dropped.
		/// </summary>
		async void TriggerFakeControlResponse(string controlID, string pageID, int responseCode = 0, int msDelay = 1000)
		{
			await System.Threading.Tasks.Task.Delay(msDelay);
			IList<string> commands = JsonBluetoothReader.JsonBaseCommandList("set_control", currentPage.pageID);
			commands.Add(JsonBluetoothReader.JsonKVP("cid", controlID));
			commands.Add(JsonBluetoothReader.JsonKVP("rc", responseCode.ToString()));

			string json = JsonBluetoothReader.FormattedJsonObject(commands);
			OnJsonStringReady(json, pageID);
		}


		// ======





	}
}
