/*
 * Checks connecting to the session's unit, losing it, and watching its Bluetooth adapter, and also
 * the JSON reader that joins raw packets into replies. The UI tests go through RunningApp's
 * Connected and Open helpers and post unit events onto the session loop so that they run where the
 * app's own code runs. The reader tests put a recording Receiver into the reader singleton, feed
 * it packets, let the loop run and then put the previous receiver back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelteTec.Classes;
using SelteTec.Contracts;
using SelteTec.Data.Readers;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class ConnectionTests {
        readonly RunningApp app;

        public ConnectionTests(RunningApp app) {
            this.app = app;
        }

        [Fact]
        public void ConnectingMakesTheStandInUnitTheLiveCurrentUnit() {
            app.Connected();
            var unit = User.Instance.currentUnit;
            Assert.Equal(UnitType.LiveUnit, unit.unitType);
            Assert.Equal(app.Session.Unit.SerialNumber, unit.serialNumber);
            Assert.Equal(UnitModel.Benchmark4000, unit.unitModel);
            Assert.True(unit.isManager);
            Assert.Equal("i_temp_scale", unit.temperatureControlID);
            Assert.Contains(app.Session.Unit.Commands, c => (string)c["c"] == "get_unit_properties");

            string menu = app.Session.Screen.RenderPage(UI.RootPage.Instance.Master);
            Assert.Contains("Benchmark 4000", menu);
            Assert.Contains("Plant Overview", menu);
            // The sections and the links below them stand one under another.
            var buttons = app.OnMainThread(() => {
                // Lays out the menu at a fixed 360 by 640 size on the main thread so the buttons
                // have bounds whose Y values can be compared.
                UI.RootPage.Instance.Master.Layout(new Xamarin.Forms.Rectangle(0, 0, 360, 640));
                return Host.ScreenReader.Elements(UI.RootPage.Instance.Master).OfType<UI.Nav.NavButton>().ToDictionary(b => b.Title, b => b.Bounds);
            });
            Assert.True(buttons["Trending"].Y > buttons["Unit Status"].Y);
            Assert.True(buttons["Device List"].Y > buttons["Plant Overview"].Y);
            Assert.Contains("158°F", app.Open("Unit Status"));
        }

        [Fact]
        public void LostConnectionIsReportedAndTheUnitSectionsHidden() {
            app.Open("Diagnostics");
            app.Session.Do("tap Sub Systems");
            app.Session.Do("tap Ignition");
            var section = (Xamarin.Forms.NavigationPage)UI.RootPage.Instance.Detail;
            // Records the page IDs of the section's root and of the page on top before the link
            // drops, for the stack check after the alert.
            var shown = new[] { section.RootPage, section.CurrentPage }.Cast<Pages.BasePage>().Select(page => page.pageID).ToArray();
            // The disconnect is posted to the session loop instead of being called on the test
            // thread, and RunUntil then waits up to 8000 for the Lost Connection alert.
            app.Session.Loop.Post(_ => app.Session.Unit.Disconnect(), null);
            Assert.True(app.Session.RunUntil(() => app.Session.Platform.OpenAlert?.Title == "Lost Connection", 8000));
            Assert.Null(User.Instance.currentUnit);
            // The pages between the section's root and the shown page are taken away.
            Assert.Equal(shown, section.Navigation.NavigationStack.Cast<Pages.BasePage>().Select(page => page.pageID));
            app.Session.Do("answer OK");
            string menu = app.Session.Screen.RenderPage(UI.RootPage.Instance.Master);
            Assert.Contains("Not Connected", menu);
            Assert.DoesNotContain("Unit Status", menu);

            // Reconnects so that later tests on the same app start from a live unit again.
            app.Connected();
            Assert.Equal(UnitType.LiveUnit, User.Instance.currentUnit.unitType);
        }

        [Fact]
        public void DeviceListReportsBluetoothSwitchedOffAndTheLinkWhenOn() {
            app.Connected();
            app.Session.Do("menu");
            Assert.Contains("Currently connected to", app.Session.Do("tap Device List"));
            // Adapter status changes are posted onto the loop, and show renders the page again so
            // the text for each status can be read.
            app.Session.Loop.Post(_ => app.Session.Unit.Adapter.SetStatus(Plugin.BluetoothLE.AdapterStatus.PoweredOff), null);
            Assert.Contains("Turn on Bluetooth on this device.", app.Session.Do("show"));
            app.Session.Loop.Post(_ => app.Session.Unit.Adapter.SetStatus(Plugin.BluetoothLE.AdapterStatus.PoweredOn), null);
            Assert.Contains(app.Session.Unit.Name, app.Session.Do("show"));
            // Leaves the Device List by popping every modal page.
            app.CloseModals();
        }

        /// <summary>Takes what the reader hands on, in place of User.</summary>
        class Receiver : IJsonReaderReceiver {
            /// <summary>
            /// Each handed-on reply is kept as its page ID, a space and the JSON. A reply without
            /// pid gives a leading space, as the keep_alive case shows.
            /// </summary>
            public List<string> Ready = new List<string>();
            public List<string> Errors = new List<string>();
            public void OnJsonStringReady(string jsonString, string pageID = null) => Ready.Add(pageID + " " + jsonString);
            public void OnJsonDataReadError(string errorMessage = null) => Errors.Add(errorMessage);
            public void OnJsonDataWriteError(string errorMessage = null) => Errors.Add(errorMessage);
            public void OnJsonReaderLostBluetoothConnection(string errorMessage = null) => Errors.Add(errorMessage);
            public void OnRequestsSystemAlert(string title, string message, string cancel) => Errors.Add(message);
        }

        /// <summary>
        /// Swaps in the receiver, feeds each packet as UTF-8 bytes, runs the loop for 100 so that
        /// queued work finishes, and then restores the previous receiver.
        /// </summary>
        Receiver Feed(params string[] packets) {
            var reader = JsonBluetoothReaderMerged.Instance;
            var receiver = new Receiver();
            var previous = reader.jsonReceiver;
            reader.jsonReceiver = receiver;
            foreach (var packet in packets) reader.OnJsonReceived(Encoding.UTF8.GetBytes(packet));
            app.Session.Run(100);
            reader.jsonReceiver = previous;
            return receiver;
        }

        [Fact]
        public void ReplySplitAcrossPacketsIsJoinedIntoOneMessage() {
            // Text before jsonstart is dropped, the first reply is split mid-word and across its
            // jsonend marker, and the second reply begins in the packet that ends the first. Both
            // must come out whole and in order.
            var receiver = Feed("noise jsonstart{\"c\":\"set_con", "trol\",\"pid\":\"di_31\",\"rc\":0}json", "endjsonstart{\"c\":\"keep_alive\",", "\"rc\":0}jsonend");
            Assert.Equal(new[] { "di_31 {\"c\":\"set_control\",\"pid\":\"di_31\",\"rc\":0}", " {\"c\":\"keep_alive\",\"rc\":0}" }, receiver.Ready);
            Assert.Empty(receiver.Errors);
        }

        [Fact]
        public void ReplyWithErrorCodeIsReportedAndNotHandedOn() {
            // An rc of 3 becomes the message Received Error Code: 3, and nothing reaches Ready.
            var receiver = Feed("jsonstart{\"c\":\"get_page_data\",\"pid\":\"us_0\",\"rc\":3}jsonend");
            Assert.Empty(receiver.Ready);
            Assert.Equal(new[] { "Received Error Code: 3" }, receiver.Errors);
        }
    }
}
