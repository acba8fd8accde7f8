/*
 * Builds a modal form for reporting a unit fault and sends it as an email through a mail app. The
 * form is prefilled from the current unit, and PreFillOutForm can also fill it. The constructor
 * creates every input control, so PreFillOutForm and the send handler rely on it having run. On
 * send, the fields are validated in order, then formatted into title and value pairs by
 * FormattedItemForEmailBody. On iOS the user may pick an installed mail app, and each app needs
 * the body shaped differently. After opening the mail URL, the page pops itself off the modal
 * stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SelteTec.Classes;
using SelteTec.Contracts;
using SelteTec.Data.API;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.DRANEDOR.Utils;

using Plugin.Clipboard;

using Xamarin.Forms;

namespace SelteTec.Pages.ServiceForms.Base
{
	public class ServiceFormComposeBase: BasePage
	{
		/// <summary>
		/// Assigned by ServiceFormsMailboxBase.LaunchBlankServiceForm to the mailbox page that
		/// opened this form.
		/// </summary>
		public IServiceFormReceiver serviceFormReceiver;

		private IApiManager Api{ get; set; }
		private Picker productPicker;
		private Entry serialNumberEntry;
		private Entry faultNameEntry;
		private Editor descriptionEditor;
		private Editor commentsEditor;
		private Entry technicianNameEntry;
		private string dateString;

		private Button submitButton;

		// User can prefill form if they come from alarm page
		private Int32 faultCode = -1;
		private Int32 faultEventID = -1;

		// --- sample product list ---
		IList<String> productTitles;
		/// <summary>
		/// Indexed in parallel with productTitles. The picker shows productTitles, and the send
		/// handler reads productValues at the picker's SelectedIndex, so both lists must keep the
		/// same order and length.
		/// </summary>
		IList<String> productValues;


		public ServiceFormComposeBase(string pageName) : base(pageName)
		{
			base.Title = "Compose Service Form";
			AddCloseButtonToolbarItem();

			Api = new ApiManager();
			//IF Mock Unit, we Mock the Service Form data as well
			if (user.currentUnit != null && (user.currentUnit.IsTestUnit()))
				Api = new ApiMockManager();


			productTitles = new List<String>()
			{
				"Benchmark 750",
				"Benchmark 1000",
				"Benchmark 1500",
				"Benchmark 2000",
				"Benchmark 2500",
				"Benchmark 3000",
				"Benchmark 4000",
				"Benchmark 5000",
				"Benchmark 6000",
			};

			productValues = new List<String>()
			{
				"Benchmark 750", // 0
				"Benchmark 1000",
				"Benchmark 1500", // 2
				"Benchmark 2000",
				"Benchmark 2500", // 4
				"Benchmark 3000",
				"Benchmark 4000", // 6
				"Benchmark 5000",
				"Benchmark 6000", // 8
			};

			StackLayout stack = new StackLayout()
			{
				Spacing = 22,
				Margin = new Thickness(0, 30, 0, 0)
			};
			// On tablets, 80-unit side margins keep the form from stretching across the full
			// screen width.
			if (Tablet()){
				stack.Margin = new Thickness(80, 30, 80, 0);
			}


			// Items are added before SelectedIndex is set, because an index is only valid once the
			// picker holds that many items. Index 0 is a default that the current unit's model may
			// replace further down.
			productPicker = FormPicker();
			foreach (string s in productTitles){
				productPicker.Items.Add(s);
			}
			productPicker.SelectedIndex = 0;
			AddFormElementToView(productPicker, "Product",  stack);

			// The serial entry gets a plain keyboard, spell check off and a length cap from
			// StringUtils. Its TextChanged handler inserts or removes the dash as the user types.
			serialNumberEntry = FormEntry("X-00-0000");
			serialNumberEntry.MaxLength = StringUtils.SERIAL_NUMBER_CHARACTER_MAX;
			serialNumberEntry.IsSpellCheckEnabled = false;
			serialNumberEntry.Keyboard = Keyboard.Create(KeyboardFlags.None);
			serialNumberEntry.TextChanged += OnSerialNumberEntryTextChanged;
			AddFormElementToView(serialNumberEntry, "Serial Number", stack);

			faultNameEntry = FormEntry("Fault Name Here");
			AddFormElementToView(faultNameEntry, "Fault Name", stack);

			descriptionEditor = FormEditor();
			descriptionEditor.HeightRequest = 100;
			AddFormElementToView(descriptionEditor, "Fault Description", stack);

			commentsEditor = FormEditor();
			commentsEditor.HeightRequest = 100;
			AddFormElementToView(commentsEditor, "AdditionalComments", stack);


			technicianNameEntry = FormEntry("Technician's Name Here");
			technicianNameEntry.IsSpellCheckEnabled = false;
			AddFormElementToView(technicianNameEntry, "Technician Name", stack);



			// Enter button on keyboard functions
			serialNumberEntry.Completed += (sender, e) => { faultNameEntry.Focus(); };
			faultNameEntry.Completed += (sender, e) => { descriptionEditor.Focus(); };
			// Completing the technician name, the last entry, submits the form directly. The
			// handler ignores its sender and args, so nulls are passed.
			technicianNameEntry.Completed += (sender, e) => { OnBottomButtonPressed(null,null); };


			submitButton = ButtonFactory.BottomButton("Send", OnBottomButtonPressed);
			stack.Children.Add(submitButton);

			// When a unit is current, its model and serial prefill the form. A later
			// PreFillOutForm call always overwrites the model, but overwrites the serial only when
			// the new serial passes validation.
			if (user.currentUnit != null)
			{
				Unit unit = user.currentUnit;
				int productIndex = UnitModelUtils.GetUnitModelIndex(unit.unitModel);
				productPicker.SelectedIndex = productIndex;
				string serialNumber = unit.serialNumber;
				serialNumberEntry.Text = serialNumber;
			}

			// On Android phones, an empty 205-unit stack is appended after the send button, adding
			// that much scrollable space below it.
			if (Phone() && Device.RuntimePlatform == "Android")
			{
				StackLayout stackLayout = new StackLayout()
				{
					HeightRequest = 205
				};
				stack.Children.Add(stackLayout);
			}


			ScrollView scroll = new ScrollView
			{
				Content = stack
			};
			Content = scroll;
		}

		/// <summary>
		/// Returns early when either text is null. A longer new value means characters were added,
		/// so the dash helper may insert a dash; otherwise a dash may be removed. Writing Text back
		/// raises TextChanged again only if the helper changed the value, so the handler then runs
		/// once more on its own output.
		/// </summary>
		void OnSerialNumberEntryTextChanged(System.Object sender, TextChangedEventArgs args)
		{
			String oldValue = args.OldTextValue;
			String newValue = args.NewTextValue;

			if (oldValue == null || newValue == null){
				return;
			}


			if (oldValue.Length < newValue.Length)
			{ // ADDING CHARACTERS
				// ensure dash is after 2nd character
				newValue = StringUtils.AddSerialNumberDashIfNeeded(newValue);
			}
			else
			{ // DELETING CHARACTERS
				newValue = StringUtils.RemoveSerialNumberDashIfNeeded(newValue);
			}

			serialNumberEntry.Text = newValue;
		}


		/// <summary>
		/// Replaces the constructor's defaults after construction. The model is always applied, and
		/// the serial only when it passes the short-serial check. dateString, faultCode and
		/// faultEventID are not shown in any field; they are stored for the email body.
		/// </summary>
		public void PreFillOutForm(string dateString, UnitModel unitModel, String serialNumber, int faultCode, int faultEventID, string faultTitle, string faultDescription){
			
			// Set the Unit Model visually 
			int productIndex = 0;

			productIndex = UnitModelUtils.GetUnitModelIndex(unitModel);
			productPicker.SelectedIndex = productIndex;

			if (!FormValidator.InvalidShortSerialNumber(serialNumber)){
				serialNumberEntry.Text = serialNumber;
			}
			faultNameEntry.Text = faultTitle;
			descriptionEditor.Text = faultDescription;

			this.dateString = dateString;
			this.faultCode = faultCode;
			this.faultEventID = faultEventID;
		}


		/// <summary>
		/// Wraps a control in its own stack beneath a grey title label, with 20-unit side margins,
		/// and appends that stack to mainStack. The title is 16 points, or 17 on tablets.
		/// </summary>
		public void AddFormElementToView(View formElement, String title, StackLayout mainStack){
			StackLayout stack = new StackLayout(){
				Spacing = 3,
				Margin = new Thickness(20, 0, 20, 0)
			};

			Label formElementTitle = LabelFactory.GetLabel(title, 16, Colors.textGrey, SelteTec.UI.Factories.CustomFont.Helvetica_55_Roman);
			formElementTitle.HorizontalOptions = LayoutOptions.Start;
			formElementTitle.Margin = new Thickness(4,0,0,0);
			if (Device.Idiom == TargetIdiom.Tablet){
				formElementTitle.FontSize = 17;
			}
			stack.Children.Add(formElementTitle);
			stack.Children.Add(formElement);
			mainStack.Children.Add(stack);
		}


		public Entry FormEntry(string placeholderText = null)
		{
			Entry formEntry = new Entry()
			{
				HeightRequest = 42,
				Placeholder = placeholderText,
				PlaceholderColor = Colors.textLightGrey
			};

			return formEntry;
		}
		/// <summary>
		/// The 104 height is only a default here, since the constructor sets both editors to 100.
		/// </summary>
		public Editor FormEditor()
		{
			Editor editor = new Editor
			{
				HeightRequest = 104,
			};

			return editor;
		}
		public Picker FormPicker()
		{
			Picker picker = new Picker
			{
				HeightRequest = 42
			};

			return picker;
		}


		/// <summary>
		/// Validation stops at the first failing check and shows only a title, because errorMessage
		/// stays null. Description and comments are not checked and may be null; string
		/// concatenation in FormattedItemForEmailBody turns null into an empty value. Fault code,
		/// date and event ID go into the body only when PreFillOutForm replaced their -1 or null
		/// defaults.
		/// </summary>
		async void OnBottomButtonPressed(System.Object sender, EventArgs args)
		{
			// Build Email subject and body
			int productIndex = productPicker.SelectedIndex;
			string productTitle = productValues[productIndex];
			string serialNumber = serialNumberEntry.Text;
			string faultName = faultNameEntry.Text;
			string faultDescription = descriptionEditor.Text;
			string comments = commentsEditor.Text;
			string technicianName = technicianNameEntry.Text;

			string errorTitle = null;
			string errorMessage = null;

			if (FormValidator.InvalidString(serialNumber)){
				errorTitle = "Please Enter a Serial Number";
			} else if (FormValidator.InvalidShortSerialNumber(serialNumber)){
				errorTitle = "Please Enter a Valid Serial Number";
			} else if (FormValidator.InvalidString(faultName)){
				errorTitle = "Please Enter a Fault Title";
			} else if (FormValidator.InvalidString(technicianName)){
				errorTitle = "Please Enter the Technician's Name";
			}

			if (errorTitle != null){
				await DisplayAlert(errorTitle, errorMessage, "Ok");
				return;
			}


			string emailSubject = "SelteTec Service Form";
			string replyEmail = "techservices@company.example";
			string emailBody = "";

			emailBody += FormattedItemForEmailBody("Product", productTitle);
			emailBody += FormattedItemForEmailBody("Serial Number", serialNumber);

			if (faultCode != -1){
				emailBody += FormattedItemForEmailBody("Fault Code", faultCode.ToString());
			}
			if (dateString != null){
				emailBody += FormattedItemForEmailBody("Fault Date", dateString);
			}
			if (faultEventID != -1){
				emailBody += FormattedItemForEmailBody("Fault Event ID", faultEventID.ToString());
			}
			emailBody += FormattedItemForEmailBody("Fault Title", faultName);
			emailBody += FormattedItemForEmailBody("Fault Description", faultDescription);

			emailBody += FormattedItemForEmailBody("Additional Comments", comments);
			emailBody += FormattedItemForEmailBody("Technician's Name", technicianName);

			// trying to get specific app email client instead of all others
			string url = String.Empty;

			// Only on iOS does FormattedItemForEmailBody add <b> tags, so each iOS client below
			// gets its own conversion. Other platforms only need the <br/> markers replaced.
			if (Device.RuntimePlatform == "iOS")
			{
				// check which app they have: gmail, outlook, others?
				bool isGmailInstalled = DependencyService.Get<SelteTec.DependencyServices.IAppVersion>().HasGmail();
				bool isOutlookInstalled = DependencyService.Get<SelteTec.DependencyServices.IAppVersion>().HasOutlook();

				// replace unwanted chars (anything outside our alphabet)
				string subject = Regex.Replace(emailSubject, "[^\\u0000-\\u00FF]", String.Empty);
				// The pattern removes every character above U+00FF. The Mail URLs use these
				// filtered strings, while the Gmail and Outlook branches build from the unfiltered
				// subject and body.
				string body = Regex.Replace(emailBody, "[^\\u0000-\\u00FF]", String.Empty);
				string email = Regex.Replace(replyEmail, "[^\\u0000-\\u00FF]", String.Empty);

				// With neither app installed, no choice is offered and the Mail URL is built
				// directly. When a choice is offered, Mail is always listed last.
				if (isGmailInstalled || isOutlookInstalled)
				{
					// DISPLAY OPTIONS TO THE USER
					List<string> emailClients = new List<string>();
					if (isGmailInstalled)
						emailClients.Add("Gmail");
					if (isOutlookInstalled)
						emailClients.Add("Outlook");
					emailClients.Add("Mail");

					// Cancel returns without opening a URL or closing the page, so the filled-in
					// form stays on screen.
					var action = await DisplayActionSheet("Choose your email program:", "Cancel", null, emailClients.ToArray());
					if (action == "Cancel")
						return;
					else if (action == "Gmail")
					{
						string gmailSubject = Uri.EscapeUriString(emailSubject);
						string gmailBody = emailBody;
						gmailBody = Regex.Replace(gmailBody, "<b>", String.Empty);
						gmailBody = Regex.Replace(gmailBody, "</b>", String.Empty);
						// The order of replacements matters: <br/><br/> must become the separator
						// before a single <br/> becomes a colon. For title Serial Number and value
						// X, <b>Serial Number</b><br/>X<br/><br/> becomes "Serial Number: X   ---
						// ". Swapping these two steps would give "Serial Number: X: : " instead.
						gmailBody = Regex.Replace(gmailBody, "<br/><br/>", "   ---   ");
						gmailBody = Regex.Replace(gmailBody, "<br/>", ": ");
						// EscapeDataString also escapes '&', '?' and '#', so typed text stays in the body.
						gmailBody = Uri.EscapeDataString(gmailBody);
						url = "googlegmail:///co?to=" + email + "&subject=" + gmailSubject + "&body=" + gmailBody;
					}
					else if (action == "Outlook")
					{
						string outlookSubject = Uri.EscapeUriString(emailSubject);
						string outlookBody = emailBody;
						outlookBody = Regex.Replace(outlookBody, "<b>", String.Empty);
						outlookBody = Regex.Replace(outlookBody, "</b>", String.Empty);
						outlookBody = Regex.Replace(outlookBody, "<br/>", "\r\n");
						// The Outlook URL carries no body. Instead, the plain-text form, with each
						// <br/> turned into a CRLF line break, goes to the clipboard, and the user
						// is told to paste it before the app opens.
						CrossClipboard.Current.SetText(outlookBody);
						await DisplayAlert("Service Form Copied to Clipboard", "You will need to paste the form contents into the body of the email in Outlook.", "OK");
						url = "ms-outlook://compose?to=" + replyEmail + "&subject=" + outlookSubject;
					}
					else
					{
						// may have more than 1 email client, the user has to decide
						url = "mailto:" + email + "?subject=" + subject + "&body=" + Uri.EscapeDataString(body);
					}
				}
				else
				{
					url = "mailto:" + email + "?subject=" + subject + "&body=" + Uri.EscapeDataString(body);

				}
			}
			else
			{
				// On platforms other than iOS the mail body is plain text, so each <br/> becomes a
				// line break; the address and subject go in unchanged.
				url = "mailto:" + replyEmail + "?subject=" + emailSubject + "&body=" + Uri.EscapeDataString(Regex.Replace(emailBody, "<br/>", "\n"));
			}

			Trace(url);
			// The URL is handed to the system to open the chosen app, and the compose page closes
			// right away; it does not wait for the email to be sent.
			Device.OpenUri(new Uri(url));
			await Navigation.PopModalAsync();
		}

		void ComposeAppleEmail(AppleEmailApp emailApp = AppleEmailApp.Mail)
		{
		}

		/// <summary>
		/// For title Fault Title and value V, this returns &lt;b&gt;Fault
		/// Title&lt;/b&gt;&lt;br/&gt;V&lt;br/&gt;&lt;br/&gt; on iOS and Fault
		/// Title&lt;br/&gt;V&lt;br/&gt;&lt;br/&gt; elsewhere. The send handler later rewrites these
		/// markers for each mail client.
		/// </summary>
		private string FormattedItemForEmailBody(string itemTitle, string itemValue){
			string titleForEmail = itemTitle;
			if (Device.RuntimePlatform == "iOS"){
				titleForEmail = "<b>" + titleForEmail + "</b>";
			}
			titleForEmail += "<br/>";
			titleForEmail += itemValue;
			titleForEmail += "<br/><br/>";
			return titleForEmail;
		}

		private void DisplayAlertView(String title, String message){
			DisplayAlert(title, message, "Ok");
		}

	}
}
