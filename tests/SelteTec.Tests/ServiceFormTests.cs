/*
 * Tests the service form in the shared running app: one test fills it from a fault's details and
 * checks the mailto link it opens, one checks that Send stops at the first missing or invalid
 * field without opening anything, and one calls the serial-number helpers directly. The UI tests
 * count the platform's opened URIs before acting, so only URIs opened by the test itself are
 * examined.
 */
using System;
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
            app.Open("Unit Status");
            app.Session.Do("tap Unit Event History");
            app.Session.Do("tap Flame Loss During Run");
            // The form opens with serial number, product and fault details already taken from the
            // event.
            string form = app.Session.Do("tap Send Service Form");
            Assert.StartsWith("== Compose Service Form", form);
            Assert.Contains("entry 1: '" + app.Session.Unit.SerialNumber + "'", form);
            Assert.Contains("entry 3: 'Flame signal lost while the unit was firing.'", form);

            // Counting first lets Skip ignore any URIs that earlier tests opened.
            int opened = app.Session.Platform.OpenedUris.Count;
            app.Session.Do("type 4 Replaced the flame rod & gasket #2");
            // Entering the technician's name completes the form, and the test expects the link to
            // be opened and the screen to return to Event Details.
            string after = app.Session.Do("type 5 Jo Tech");

            var uri = app.Session.Platform.OpenedUris.Skip(opened).Single();
            Assert.StartsWith("mailto:techservices@company.example?subject=SelteTec Service Form&body=", uri.ToString());
            // What was typed stays in the body, a plain text with a line a title or value: no '&'
            // starts another field and no '#' a fragment.
            var fields = uri.Query.Split('&');
            // Exactly two fields, subject and body, show that the '&' typed in the comments was
            // escaped and did not split the query.
            Assert.Equal(2, fields.Length);
            Assert.Empty(uri.Fragment);
            // The "body=" prefix is cut off and the rest is unescaped to get the plain text back.
            string body = Uri.UnescapeDataString(fields[1].Substring("body=".Length));
            // Each field is written as a title line, a value line and a blank line.
            Assert.StartsWith("Product\nBenchmark 4000\n\nSerial Number\nG-18-0412\n\n", body);
            Assert.Contains("Fault Code\n8\n\nFault Date\n12-11-26 09:14:03\n\nFault Event ID\n8\n\nFault Title\nFlame Loss During Run", body);
            Assert.EndsWith("Additional Comments\nReplaced the flame rod & gasket #2\n\nTechnician's Name\nJo Tech\n\n", body);
            Assert.StartsWith("== Event Details", after);
        }

        [Fact]
        public void SendingRefusesTheFirstMissingOrInvalidField() {
            app.Session.Do("menu");
            app.Session.Do("tap Service Form");
            int opened = app.Session.Platform.OpenedUris.Count;
            // Taps Send, reads the title of any alert that appears (null if none) and dismisses
            // it, so each call reports one refusal.
            string Send() {
                app.Session.Do("tap Send");
                string title = app.Session.Platform.OpenAlert?.Title;
                app.Session.Do("answer Ok");
                return title;
            }

            // The fields are filled one at a time, so each Send shows which check comes next: an
            // empty serial, a badly shaped serial, an empty fault title, then a missing name.
            app.Session.Do("type 1 ");
            Assert.Equal("Please Enter a Serial Number", Send());
            app.Session.Do("type 1 C1234");
            Assert.Equal("Please Enter a Valid Serial Number", Send());
            app.Session.Do("type 1 C-12-3456");
            app.Session.Do("type 2 ");
            Assert.Equal("Please Enter a Fault Title", Send());
            app.Session.Do("type 2 Igniter worn");
            Assert.Equal("Please Enter the Technician's Name", Send());
            // No URI was opened by any refused Send.
            Assert.Equal(opened, app.Session.Platform.OpenedUris.Count);
            Assert.StartsWith("== Compose Service Form", app.Session.Do("show"));
            // Going back leaves the shared app off this form for the next test.
            app.Session.Do("back");
        }

        [Fact]
        public void SerialNumberDashIsAddedWhileTypingAndDroppedWhileDeleting() {
            // A dash is added after the first character and after "C-12", but "C-1" is left alone
            // because it is not yet at a dash position.
            Assert.Equal("C-", StringUtils.AddSerialNumberDashIfNeeded("C"));
            Assert.Equal("C-12-", StringUtils.AddSerialNumberDashIfNeeded("C-12"));
            Assert.Equal("C-1", StringUtils.AddSerialNumberDashIfNeeded("C-1"));
            Assert.Equal("C", StringUtils.RemoveSerialNumberDashIfNeeded("C-"));
            Assert.Equal("C-12", StringUtils.RemoveSerialNumberDashIfNeeded("C-12-"));
            Assert.Equal("C-12-3", StringUtils.RemoveSerialNumberDashIfNeeded("C-12-3"));
            // A lower-case letter followed by two digits and four digits passes, while one digit
            // followed by five fails.
            Assert.False(FormValidator.InvalidShortSerialNumber("x-98-7654"));
            Assert.True(FormValidator.InvalidShortSerialNumber("C-1-23456"));
        }
    }
}
