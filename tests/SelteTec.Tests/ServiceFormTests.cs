using System.Linq;
using SelteTec.DRANEDOR.Utils;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class ServiceFormTests {
        readonly RunningApp app;

        public ServiceFormTests(RunningApp app) {
            this.app = app;
        }

        [Fact]
        public void FormFromFaultDetailsIsSentAsMailtoWithSubjectAndBody() {
            // The form is reached from a fault's details, so its fields are filled in from that
            // fault.
            app.Open("Unit Status");
            app.Session.Do("tap Unit Event History");
            app.Session.Do("tap Flame Loss During Run");
            string form = app.Session.Do("tap Send Service Form");
            Assert.StartsWith("== Compose Service Form", form);
            Assert.Contains("entry 1: '" + app.Session.Unit.SerialNumber + "'", form);
            Assert.Contains("entry 3: 'Flame signal lost while the unit was firing.'", form);

            // Counting first means only the URIs opened after this point are checked, and Single
            // requires exactly one.
            int opened = app.Session.Platform.OpenedUris.Count;
            app.Session.Do("type 4 Replaced the flame rod");
            string after = app.Session.Do("type 5 Jo Tech");

            var uri = app.Session.Platform.OpenedUris.Skip(opened).Single().ToString();
            // Each field goes into the body as its title, "<br/>", the value and "<br/><br/>", in
            // form order, for example "Serial Number<br/>G-18-0412<br/><br/>".
            Assert.StartsWith("mailto:techservices@company.example?subject=SelteTec Service Form&body=Product<br/>Benchmark 4000<br/><br/>Serial Number<br/>G-18-0412<br/><br/>", uri);
            Assert.Contains("Fault Code<br/>8<br/><br/>Fault Date<br/>12-11-26 09:14:03<br/><br/>Fault Event ID<br/>8<br/><br/>Fault Title<br/>Flame Loss During Run", uri);
            Assert.EndsWith("Additional Comments<br/>Replaced the flame rod<br/><br/>Technician's Name<br/>Jo Tech<br/><br/>", uri);
            // After sending, the view is back on the fault's details.
            Assert.StartsWith("== Event Details", after);
        }

        [Fact]
        public void SendingRefusesTheFirstMissingOrInvalidField() {
            // Opened from the menu, the form starts with no field filled in.
            app.Session.Do("menu");
            app.Session.Do("tap Service Form");
            int opened = app.Session.Platform.OpenedUris.Count;
            // The alert is answered on every call, so the next send never finds an old alert still
            // open; the title is null when no alert showed.
            string Send() {
                app.Session.Do("tap Send");
                string title = app.Session.Platform.OpenAlert?.Title;
                app.Session.Do("answer Ok");
                return title;
            }

            // Each send reports only the first failing field, in this order: serial empty, serial
            // format, fault title, technician's name.
            app.Session.Do("type 1 ");
            Assert.Equal("Please Enter a Serial Number", Send());
            app.Session.Do("type 1 C1234");
            Assert.Equal("Please Enter a Valid Serial Number", Send());
            app.Session.Do("type 1 C-12-3456");
            app.Session.Do("type 2 ");
            Assert.Equal("Please Enter a Fault Title", Send());
            app.Session.Do("type 2 Igniter worn");
            Assert.Equal("Please Enter the Technician's Name", Send());
            // No refused send opens a URI, and the form stays open.
            Assert.Equal(opened, app.Session.Platform.OpenedUris.Count);
            Assert.StartsWith("== Compose Service Form", app.Session.Do("show"));
            app.Session.Do("back");
        }

        [Fact]
        public void SerialNumberDashIsAddedWhileTypingAndDroppedWhileDeleting() {
            // A dash is added after the letter and after the two-digit group: "C" gives "C-" and
            // "C-12" gives "C-12-", while "C-1" is left as it is.
            Assert.Equal("C-", StringUtils.AddSerialNumberDashIfNeeded("C"));
            Assert.Equal("C-12-", StringUtils.AddSerialNumberDashIfNeeded("C-12"));
            Assert.Equal("C-1", StringUtils.AddSerialNumberDashIfNeeded("C-1"));
            // Deleting drops a trailing dash only: "C-12-" gives "C-12".
            Assert.Equal("C", StringUtils.RemoveSerialNumberDashIfNeeded("C-"));
            Assert.Equal("C-12", StringUtils.RemoveSerialNumberDashIfNeeded("C-12-"));
            Assert.Equal("C-12-3", StringUtils.RemoveSerialNumberDashIfNeeded("C-12-3"));
            // A lowercase letter is accepted, and the digit groups must be two then four long:
            // "C-1-23456" is invalid.
            Assert.False(FormValidator.InvalidShortSerialNumber("x-98-7654"));
            Assert.True(FormValidator.InvalidShortSerialNumber("C-1-23456"));
        }
    }
}
