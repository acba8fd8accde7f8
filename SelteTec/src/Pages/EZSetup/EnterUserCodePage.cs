/*
 * Shows a phone-style keypad for entering a user code, with four dot images above it that light up
 * one per entered character. The keypad holds digits 1 to 9 and 0, a back button and a blank
 * placeholder. Each digit press appends to `userCode`, and back removes the last character.
 * `userCode` is reset on every appearance. The dots are built when the JSON arrives, so any code
 * that updates them must deal with them not existing yet.
 */
using SelteTec.Data.JsonObjects;
using SelteTec.Pages;
using SelteTec.Styles;
using SelteTec.UI;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class EnterUserCodePage : BasePage
    {
        /// <summary>
        /// Reset to empty in `OnAppearing`; nothing caps its length, so it can grow past four
        /// characters.
        /// </summary>
        private string userCode;

        /// <summary>
        /// Created in `DigitImagesRowStack` with exactly four images, which
        /// `UpdateUserCodeDigitImages` indexes as 0 to 3.
        /// </summary>
        private IList<Image> digitImages;

        public EnterUserCodePage() : base("Enter User Code")
        {
            SetPageID("ez_00", true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            userCode = "";
            // May run before the JSON has built the dots, in which case digitImages is still null
            // and the dots will start off once built.
            if (digitImages != null)
            {
                // Called with the default of 0, so all four dots turn off to match the empty code.
                UpdateUserCodeDigitImages();
            }
            AddCloseButtonToolbarItem(false);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonBasePage page = JsonConvert.DeserializeObject<JsonBasePage>(jsonString);
            ConfigureWithBaseJson(page);

            StackLayout groupLayoutTypeStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            Label topHeaderLabel = LabelFactory.GetLabel(GetTerm("epw"), 18, Colors.textBlack, CustomFont.Helvetica_55_Roman);
            topHeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
            topHeaderLabel.WidthRequest = 300;

            StackLayout telephonePadImagesRow1 = DigitImagesRowStack();

            StackLayout topHeaderStack = new StackLayout
            {
                HeightRequest = 80,
                WidthRequest = 300,
                Children =
                {
                    topHeaderLabel
                }
            };

            StackLayout telephonePadStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 70, 0, 0),
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    topHeaderStack,
                    telephonePadImagesRow1,

                    ButtonRow("1", "2", "3"),
                    ButtonRow("4", "5", "6"),
                    ButtonRow("7", "8", "9"),
                    ButtonRow(null, "0", "back")
                }
            };

            groupLayoutTypeStack.Children.Add(telephonePadStack);
            Content = GetMainScrollViewWithJson(page, groupLayoutTypeStack);
        }


        private void OnNumberButtonPressed(object sender, System.EventArgs args)
        {
            Button button = sender as Button;
            // The back button has an image and no `Text`, so a null `Text` marks back; the blank
            // placeholder has no handler and never gets here.
            if (button.Text == null)
            {
                // Back on an empty code does nothing, which keeps `Substring` from getting a
                // length of -1.
                if (userCode.Length > 0)
                {
                    userCode = userCode.Substring(0, userCode.Length - 1);
                }
            }
            else
            {
                userCode = userCode + button.Text;
                // Reaching four characters is only traced; typing continues to append.
                if (userCode.Length >= 4)
                {
                    Trace("Entered four characters");
                }
            }
            Trace("User Code: " + userCode);
            // Example: if the code is "12" and the user presses 3, the length becomes 3 and the
            // first three dots turn on; at five or more characters, all four dots are on.
            UpdateUserCodeDigitImages(userCode.Length);
        }

        private Button NumberLetterButton(string numberLetter)
        {
            Button button = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Colors.white,
                WidthRequest = 70,
                HeightRequest = 60,
                TextColor = Colors.green,
                FontSize = 18,
            };

            // A null label gives a transparent button with no handler, which fills the empty grid
            // cell left of 0.
            if (numberLetter == null)
            {
                button.BackgroundColor = Color.Transparent;
            }
            else if (numberLetter.Equals("back"))
            {
                // No `Text` is set, and that null `Text` is how `OnNumberButtonPressed` recognises
                // back.
                button.Image = "icon_keyboard_back_green.png";
                button.Clicked += OnNumberButtonPressed;
            }
            else
            {
                button.Text = numberLetter;
                button.Clicked += OnNumberButtonPressed;
            }
            return button;
        }


        private StackLayout ButtonRow(string label1, string label2, string label3)
        {
            StackLayout buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    NumberLetterButton(label1),
                    NumberLetterButton(label2),
                    NumberLetterButton(label3)
                }
            };
            return buttonRow;
        }


        private StackLayout DigitImagesRowStack()
        {
            StackLayout digitImagesRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            digitImages = new List<Image>();
            // The count of 4 has to match the fixed loop in `UpdateUserCodeDigitImages`, which
            // reads `digitImages[0]` to `digitImages[3]`.
            for(int i = 0; i < 4; i++)
            {
                Image digitImage = GetDigitImage();
                digitImages.Add(digitImage);
                digitImagesRow.Children.Add(digitImage);
            }
            return digitImagesRow;
        }

        private Image GetDigitImage()
        {
            Image digitImage = new Image
            {
                Source = "icon_usercode_digit_off.png",
                Margin = new Thickness(5, 5, 5, 5)
            };
            return digitImage;
        }

        /// <summary>
        /// Turns on the first `characters` dots and turns off the rest; for example, 2 lights dots
        /// 0 and 1. The default of 0 turns every dot off.
        /// </summary>
        private void UpdateUserCodeDigitImages(int characters = 0)
        {
            for(int i = 0; i < 4; i++)
            {

                Image digitImage = digitImages[i];
                string digitSource;
                if (i < characters)
                {
                    digitSource = "icon_usercode_digit_on.png";
                }
                else {
                    digitSource = "icon_usercode_digit_off.png";
                }

                digitImage.Source = digitSource;
            }
        }

    }
}
