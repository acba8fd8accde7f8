/*
 * Builds a passcode entry screen from JSON page content. The screen has a prompt label, five digit
 * indicator images, a four-row keypad with an underline row under each, and a bottom submit
 * button, all layered over two background images. A single tap handler serves every keypad button:
 * a digit is appended, the back button removes the last digit, and the indicators and submit
 * button visibility are then refreshed. When the code reaches five digits, or submit is tapped
 * with at least one digit, the code and the control ID from the JSON go to the delegate, which is
 * then cleared. OnJsonStringRecieved must run before any tap, because it creates the indicator
 * list and the submit button and resets the code.
 */
using System;
using System.Collections.Generic;
using SelteTec.Contracts;
using SelteTec.UI;
using SelteTec.Data.JsonObjects.Connection;
using SelteTec.Styles;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.Connection
{
    public class PasscodeEntryPage : BasePage
    {
        /// <summary>
        /// Filled from the JSON cid and handed back with the code, so the receiver can tell which
        /// control the passcode belongs to.
        /// </summary>
        private string sendPasscodeControlID = "";
        /// <summary>
        /// Null until JSON content arrives; the tap handlers read its Length, so they depend on the
        /// reset in OnJsonStringRecieved.
        /// </summary>
        private string passCode;

        /// <summary>
        /// Holds exactly the five indicators built in OnJsonStringRecieved;
        /// UpdateUserCodeDigitImages indexes 0 through 4 directly.
        /// </summary>
        private IList<Xamarin.Forms.Image> digitImages;
        private Xamarin.Forms.Button submitButton;

        /// <summary>
        /// Public so the caller can assign it; SendPasscodeToDelegate sets it to null after one
        /// report.
        /// </summary>
        public IPasscodeEntryPageDelegate passcodeEntryDelegate;

        public PasscodeEntryPage() : base("Passcode Entry Page")
        {
            SetPageID("pc_0", true);

            AddCloseButtonToolbarItem(true, null);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            // Deserialize json data into an object.
            var pageContentsObject = JsonConvert.DeserializeObject<JsonPasscodeEntryPage>(jsonString);
            this.ConfigureWithBaseJson(pageContentsObject);

            // Each new page content starts a fresh entry; the newly built indicators all start in
            // the off state, which matches the empty code.
            passCode = "";
            sendPasscodeControlID = pageContentsObject.cid;

            var stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };


            // -------------------------------------------------
            // Enter Passcode Label
            // -------------------------------------------------
            var lblEnterPasscode = LabelFactory.GetLabel(GetTerm("epc"), 18, Colors.textWhite, CustomFont.Helvetica_55_Roman);
            lblEnterPasscode.HorizontalTextAlignment = TextAlignment.Center;
            lblEnterPasscode.WidthRequest = 300;
            lblEnterPasscode.Margin = new Thickness(0, 15, 0, 0);
            // -------------------------------------------------
            // Passcode Digit Image Container
            // -------------------------------------------------
            var digitContainer = new StackLayout() { WidthRequest = 300 };
            digitContainer.Children.Add(lblEnterPasscode);
            // -------------------------------------------------
            // Passcode Digit Images
            // -------------------------------------------------
            var digitStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
                , HorizontalOptions = LayoutOptions.CenterAndExpand
                , VerticalOptions = LayoutOptions.CenterAndExpand
                , Margin = new Thickness(0, 25, 0, 18)
            };

            digitImages = new List<Xamarin.Forms.Image>();
            // The count of five must match the loop in UpdateUserCodeDigitImages and the length
            // threshold that triggers sending.
            for (int i = 0; i < 5; i++)
            {
                var img = GetDigitImage();
                digitImages.Add(img);
                digitStackLayout.Children.Add(img);
            }

            // -------------------------------------------------
            // Wrap Images and Label in One StackLayout
            // so the PIN input can easily be centered in the middle of the screen
            // -------------------------------------------------
            var gridLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center
            };
            gridLayout.Children.Add(digitContainer);
            gridLayout.Children.Add(digitStackLayout);
            gridLayout.Children.Add(ButtonRow("1", "2", "3"));
            gridLayout.Children.Add(ButtonUnderlineRow());
            gridLayout.Children.Add(ButtonRow("4", "5", "6"));
            gridLayout.Children.Add(ButtonUnderlineRow());
            gridLayout.Children.Add(ButtonRow("7", "8", "9"));
            gridLayout.Children.Add(ButtonUnderlineRow());
            // A null label gives a blank button with no handler, which keeps 0 in the middle
            // column. "back" gives an icon button with no Text, which the handler treats as
            // delete.
            gridLayout.Children.Add(ButtonRow(null, "0", "back"));
            // In the last row, the outer underlines sit under the blank cell and the back icon, so
            // only the one under 0 stays visible.
            gridLayout.Children.Add(ButtonUnderlineRow(true));

            stackLayout.Children.Add(gridLayout);

            submitButton = ButtonFactory.BottomButton(GetTerm("bbt"), OnSubmitButtonPressed); 
            submitButton.BackgroundColor = Colors.white;
            submitButton.TextColor = Colors.buttonGreen;
            // Hidden until the first digit is entered; OnNumberButtonPressed sets opacity back to
            // 1.
            submitButton.Opacity = 0;

            stackLayout.Children.Add(submitButton);

            var backgroundImage = new Xamarin.Forms.Image
            {
                Source = "background_passcode.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };

            var backgroundAccentImage = new Xamarin.Forms.Image
            {
                Source = "background_passcode_accent.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit
            };

            var absoluteLayout = new AbsoluteLayout();
            // All three children fill the whole layout with proportional bounds; they are added in
            // this order so the scroll view is drawn above both backgrounds.
            absoluteLayout.Children.Add(backgroundImage, new Rectangle(0f, 0f, 1, 1), AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(backgroundAccentImage, new Rectangle(0f, 0f, 1, 1), AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(GetMainScrollView(stackLayout), new Rectangle(0f, 0f, 1, 1), AbsoluteLayoutFlags.All);

            Content = absoluteLayout;
        }

        // -------------------------------------------------
        // HELPER FUNCTIONS
        // -------------------------------------------------
        private string GetEnteredPasscode()
        {
            return passCode;
        }

        private void OnNumberButtonPressed(Object sender, EventArgs args)
        {
            Xamarin.Forms.Button button = sender as Xamarin.Forms.Button;

            // Only the back button has null Text, so this branch deletes. For example, "123"
            // becomes "12". On an empty code nothing changes.
            if (button.Text == null)
            {
                if (passCode.Length > 0)
                {
                    passCode = passCode.Substring(0, passCode.Length - 1);
                }
            }
            else
            {
                // Appends the tapped digit. At five digits the code is sent automatically. Because
                // the delegate is cleared after sending, further taps change the code but do not
                // send again.
                passCode += button.Text;
                if (passCode.Length >= 5)
                {
                    SendPasscodeToDelegate();
                }
            }
            // Submit is visible exactly when at least one digit is entered.
            if (passCode.Length == 0)
            {
                submitButton.Opacity = 0;
            }
            else
            {
                submitButton.Opacity = 1;
            }
            // For example, a length of 3 turns the first three indicators on and the last two off.
            // Any length of 5 or more turns all of them on.
            UpdateUserCodeDigitImages(passCode.Length);
        }

        void OnSubmitButtonPressed(Object sender, EventArgs args)
        {
            // The button is only hidden by opacity, so it can still be tapped before any digit.
            if (string.IsNullOrEmpty(passCode))
            {
                return;
            }
            SendPasscodeToDelegate();
        }

        void SendPasscodeToDelegate()
        {
            // Reports only while a delegate is set. Clearing it afterwards means each assignment
            // receives at most one passcode, so the caller has to set it again to get another.
            if (passcodeEntryDelegate != null)
            {
                passcodeEntryDelegate.OnPasscodeEntered(sendPasscodeControlID, passCode);
                passcodeEntryDelegate = null;
            }
        }

        private Xamarin.Forms.Button NumberLetterButton(string numberLetter)
        {
            var button = new Xamarin.Forms.Button()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                WidthRequest = 70,
                HeightRequest = 66,
                TextColor = Colors.white,
                FontSize = 34,
                FontFamily = "Brutal Type"
            };

            // A null label adds neither text nor a handler, so the button shows nothing and does
            // nothing when tapped.
            if (numberLetter == null)
            {
                button.BackgroundColor = Color.Transparent;
            }
            else if (numberLetter.Equals("back"))
            {
                // No Text is set here; the null Text is what routes this button to the delete
                // branch in OnNumberButtonPressed.
                button.Image = "icon_usercode_back.png";
                button.Clicked += OnNumberButtonPressed;
            }
            else
            {
                button.Text = numberLetter;
                button.Clicked += OnNumberButtonPressed;
            }

            return button;
        }

        private StackLayout NumberLetterButtonUnderline(bool hideMe = false)
        {
            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 70,
                HeightRequest = 20,
                Margin = new Thickness(0, -17, 0, 0),
                Children = { new Xamarin.Forms.Image { Source = "icon_usercode_button_underline.png" } }
            };

            if (hideMe)
            {
                // A hidden underline keeps its space, so the three columns stay aligned with the
                // button row above.
                layout.Opacity = 0;
            }

            return layout;
        }

        private StackLayout ButtonRow(string label1, string label2, string label3)
        {
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackLayout.Children.Add(NumberLetterButton(label1));
            stackLayout.Children.Add(NumberLetterButton(label2));
            stackLayout.Children.Add(NumberLetterButton(label3));
            return stackLayout;
        }

        private StackLayout ButtonUnderlineRow(bool isLastRow = false)
        {
            // Only the last row hides its outer underlines, to match the blank cell and back
            // button in that row.
            bool hideFirst = false;
            bool hideLast = false;
            if (isLastRow)
            {
                hideFirst = true;
                hideLast = true;
            }

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackLayout.Children.Add(NumberLetterButtonUnderline(hideFirst));
            stackLayout.Children.Add(NumberLetterButtonUnderline());
            stackLayout.Children.Add(NumberLetterButtonUnderline(hideLast));
            return stackLayout;
        }

        private Xamarin.Forms.Image GetDigitImage()
        {
            var image = new Xamarin.Forms.Image
            {
                Source = "icon_usercode_digit_off.png"
                , Margin = new Thickness(5, 5, 5, 5)
            };

            return image;
        }

        private void UpdateUserCodeDigitImages(int characters = 0)
        {
            // Fixed at five to match digitImages; indicators with an index below the entered
            // length show the on image, and the rest show the off image.
            for (int i = 0; i < 5; i++)
            {
                Xamarin.Forms.Image img = digitImages[i];
                string imagePath;

                if (i < characters)
                {
                    imagePath = "icon_usercode_digit_on.png";
                }
                else
                {
                    imagePath = "icon_usercode_digit_off.png";
                }
                img.Source = imagePath;
            }
        }
    }
}
