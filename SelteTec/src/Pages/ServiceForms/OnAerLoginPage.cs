/*
 * Shows a login form for an onAER account and, once the entered values pass local checks and the
 * API accepts them, moves on to the service form outbox. The constructor picks a mock or a real
 * API manager based on the current unit, and every later login goes through that choice. TextStack
 * builds the heading, text, entry fields, activity indicator and submit button and returns them as
 * one stack. OnButtonPressed reads the two entry fields and validates them in order. It then swaps
 * the button for the activity indicator while the login request is awaited.
 */
using Xamarin.Forms;
using System;
using SelteTec.Pages.Connection.Base;
using System.Collections.Generic;
using SelteTec.UI.Factories;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Data.API;
using SelteTec.Contracts;
using Newtonsoft.Json;
using SelteTec.Data.JsonObjects;

namespace SelteTec.Pages.ServiceForms
{
	public class OnAerLoginPage : WelcomePageBase
	{
		Entry usernameEntry;
		Entry passwordEntry;
		Button submitButton;

		/// <summary>
		/// Assigned once in the constructor, before any button press can reach OnButtonPressed.
		/// </summary>
		IApiManager Api { get; set; }

		public OnAerLoginPage() : base("onAER Login Page")
		{
			Title = "onAER Login";

			// Test units are routed to ApiMockManager and all other units to ApiManager; the
			// choice is kept for the life of the page.
			if (user.currentUnit.IsTestUnit())
			{
				Api = new ApiMockManager();
			}
			else
			{
				Api = new ApiManager();
			}
		}

		protected override StackLayout TextStack()
		{

			var stack = new StackLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(20, 12, 20, 0),
			};

			// Only tablets get the large heading; its negative left margin pulls it 6 units left
			// of the stack edge.
			if (Tablet())
			{
				var bigLabel = LabelFactory.GetLabel("onAER", 72, Styles.Colors.green, CustomFont.Brutal_Medium);
				bigLabel.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
				bigLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				bigLabel.VerticalOptions = LayoutOptions.Start;
				bigLabel.Margin = new Thickness(-6, 0, 0, 15);
				stack.Children.Add(bigLabel);
			}

			// Takes the first entry of TextBlocksList, so that list must hold at least one string;
			// textLabel is a field not declared here.
			textLabel = LabelFactory.GetLabel(TextBlocksList()[0], 15, Styles.Colors.textGrey, CustomFont.Helvetica_55_Roman);
			textLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			textLabel.VerticalOptions = LayoutOptions.Start;
			stack.Children.Add(textLabel);

			usernameEntry = new Entry();
			usernameEntry.IsSpellCheckEnabled = false;
			// Email keyboard and no spell check, since OnButtonPressed requires the username to be
			// an email address.
			usernameEntry.Keyboard = Keyboard.Email;
			usernameEntry.VerticalOptions = LayoutOptions.Start;
			usernameEntry.Placeholder = "Username";
			stack.Children.Add(usernameEntry);


			passwordEntry = new Entry();
			passwordEntry.Keyboard = Keyboard.Default;
			passwordEntry.Placeholder = "Password";
			passwordEntry.IsPassword = true;
			passwordEntry.VerticalOptions = LayoutOptions.Start;
			stack.Children.Add(passwordEntry);

			// Shown only while a login request is pending; OnButtonPressed toggles it against the
			// submit button.
			bottomActivityStack = BottomActivityStack("Logging in...");
			stack.Children.Add(bottomActivityStack);

			submitButton = ButtonFactory.BottomButton("Login", OnButtonPressed);
			submitButton.VerticalOptions = LayoutOptions.Start;
			stack.Children.Add(submitButton);

			var topLabel = new Button();

			// Tablets get a 200-unit top padding, 20-point text and an 80-unit bottom margin under
			// the button; phones get 20 units above and below the button.
			if (Tablet())
			{
				stack.Padding = new Thickness(0, 200, 0, 0);
				textLabel.FontSize = 20;

				submitButton.Margin = new Thickness(0, 20, 0, 80);
				stack.Children.Add(submitButton);
			}
			else
			{
				submitButton.Margin = new Thickness(0, 20);
			}

			return stack;
		}

		protected override IList<string> PhotoJPGList()
		{
			return new List<string> { "photo_welcome_1" };
		}

		protected override IList<string> TextBlocksList()
		{
			return new List<string>()
			{
				"Enter your onAER account information to send service forms from this app."
			};
		}

		/// <summary>
		/// Only the first failing check is reported: username via InvalidString, then username as
		/// an email, then password via InvalidString.
		/// </summary>
		async void OnButtonPressed(object sender, EventArgs e)
		{
			string error = null;

			string username = usernameEntry.Text;
			string password = passwordEntry.Text;


			if (FormValidator.InvalidString(username, 1))
			{
				error = "Please Enter a Username";
			}
			else if (FormValidator.InvalidEmail(username))
			{
				error = "Please Enter a valid Email Address";
			}
			else if (FormValidator.InvalidString(password, 1))
			{
				error = "Please Enter a Password";
			}

			if (error != null)
			{
				await DisplayAlert(error, null, "Ok");
				return;
			}
			var credentials = new UserCredentials()
			{
				UserName = username,
				Password = password
			};
			// The button is hidden before the login is awaited so it cannot be pressed again
			// mid-request; both flags are restored only when the login fails.
			this.submitButton.IsVisible = false;
			this.bottomActivityStack.IsVisible = true;

			//If login successful, we move forward in creating a new service form
			if (await Api.LoginUser(credentials))
			{
				await DisplayAlert("Login Success!", "You can now submit services forms to your onAER account.", "Ok");
				var page = new ServiceFormOutbox();
				// The outbox has no back button, so the user does not return to this form after a
				// successful login.
				NavigationPage.SetHasBackButton(page, false);
				await Navigation.PushAsync(page);
			}
			else
			{
				// On failure the button returns for a retry; no alert is shown on this path.
				this.submitButton.IsVisible = true;
				this.bottomActivityStack.IsVisible = false;
			}
		}

	}
}
