/*
 * Serial number entry page: a keypad of letter and digit buttons builds text of the form L-NN-NNNN
 * in a label, and submit sends it as a control command once it reaches nine characters. The
 * content is built only when the page JSON arrives, which also supplies the starting value and the
 * command ID. Letter and digit buttons are toggled so only a letter can start the text and only
 * digits follow; the button with a null label is backspace.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using SelteTec.Pages;
using SelteTec.Data.JsonObjects;
using Newtonsoft.Json;
using SelteTec.UI.Factories;
using SelteTec.DRANEDOR.Utils;
using System.Linq;
using System.Text.RegularExpressions;
using SelteTec.Styles;

namespace SelteTec.Pages.AdvancedSetup
{	
	public class UnitSerialNumberPage : BasePage
    {
        /// <summary>
        /// Filled from the page JSON; it supplies "sn" for the starting value and "cid" for the
        /// submit command.
        /// </summary>
        private KeyValueStore contentData = null;
        private Button submitButton = null;
        private Label serialNumberLabel = null;
        private IList<Button> numberButtons = null;
        private IList<Button> letterButtons = null;
        /// <summary>
        /// Nine is the length of one letter, dash, two digits, dash and four digits; reaching it
        /// reveals the submit button.
        /// </summary>
        private int serialNumberCharacterMax = 9;
		
		public UnitSerialNumberPage() : base("Unit Serial Number")
        {
            numberButtons = new List<Button>();
            letterButtons = new List<Button>();
            SetPageID("as_111");
		}

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonCustomPage page = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(page);

            contentData = new KeyValueStore(page.skv);

            StackLayout stack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            string serialNumberText = contentData.Get("sn");
            // A stored value not matching the short pattern, including the "No sn" fallback from
            // KeyValueStore, starts the entry empty.
            Regex regex = new Regex(@"\S-\d{2}-\d{4}");
            if (!regex.IsMatch(serialNumberText))
            {
                serialNumberText = "";
            }

            serialNumberLabel = LabelFactory.GetLabel(serialNumberText, 24, Colors.textBlack, CustomFont.Helvetica_55_Roman);
            serialNumberLabel.HorizontalTextAlignment = TextAlignment.Center;
            serialNumberLabel.WidthRequest = 300;
            StackLayout serialNumberStack = new StackLayout()
            {
                HeightRequest = 80,
                WidthRequest = 300,
                Children = {
                    serialNumberLabel,
                }
            };

            StackLayout serialNumberAndButtonsStack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 70, 0, 0),
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    serialNumberStack,
                    ButtonRow("G", "1", "2", "3"),
                    ButtonRow("N", "4", "5", "6"),
                    ButtonRow("H", "7", "8", "9"),
                    ButtonRow("R", "S", "0", null),
                }
            };
            stack.Children.Add(serialNumberAndButtonsStack);

            submitButton = ButtonFactory.BottomButton(GetTerm("sb"), OnSubmitButtonPressed);

            stack.Children.Add(submitButton);

			Content = GetMainScrollViewWithJson(page, stack);

            // An empty start allows only a letter; a prefilled value allows digits and backspace.
            if (serialNumberText.Length == 0)
            {
                ShowLetterButtons();
            }
            else
            {
                ShowNumberButtons();
            }

            // Submit starts hidden and disabled even for a complete prefilled value, until a
            // keypad button is pressed.
            submitButton.IsEnabled = false;
            submitButton.Opacity = 0;

        }

        private void OnNumberButtonPressed(object sender, EventArgs args)
        {

            string newUnitSerialNumber = serialNumberLabel.Text;

            // Every press first enables digits and hides submit; the branches below re-enable
            // letters when the text empties and show submit when it is full.
            ShowNumberButtons();

            submitButton.Opacity = 0;
            submitButton.IsEnabled = false;


            Button numberButton = sender as Button;
            if (numberButton.Text == null)
            {

                // Remove a number from the string

                if (newUnitSerialNumber.Length > 0)
                {
                    // Removes a trailing dash, then one character, then any dash left at the end,
                    // e.g. "G-12-" becomes "G-1" and "G-1" becomes "G".
                    newUnitSerialNumber = StringUtils.RemoveSerialNumberDashIfNeeded(newUnitSerialNumber);

                    newUnitSerialNumber = newUnitSerialNumber.Substring(0, newUnitSerialNumber.Length - 1);
                    if (newUnitSerialNumber.Length == 0)
                    {
                        ShowLetterButtons();
                    }

                    newUnitSerialNumber = StringUtils.RemoveSerialNumberDashIfNeeded(newUnitSerialNumber);
                }

            }
            else
            {

                // Make sure that we only add up to the max characters

                if (newUnitSerialNumber.Length < serialNumberCharacterMax)
                {
                    // Dashes are added before and after the typed character, e.g. "G" plus 1 gives
                    // "G-1", and "G-1" plus 2 gives "G-12-".
                    newUnitSerialNumber = StringUtils.AddSerialNumberDashIfNeeded(newUnitSerialNumber);

                    newUnitSerialNumber += numberButton.Text;

                    newUnitSerialNumber = StringUtils.AddSerialNumberDashIfNeeded(newUnitSerialNumber);

                }
            }

            serialNumberLabel.Text = newUnitSerialNumber;

            // Nine characters show and enable submit; shorter text leaves it hidden from the start
            // of this handler.
            if (newUnitSerialNumber.Length >= serialNumberCharacterMax)
            {
                submitButton.Opacity = 1;
                submitButton.IsEnabled = true;
            }
        }

        private void OnSubmitButtonPressed(object sender, EventArgs args)
        {
            // Sends the label text as shown, dashes included, under the command ID from the page
            // JSON.
            user.SendJsonControlCommand(contentData.Get("cid"), serialNumberLabel.Text);
        }

        private void ShowLetterButtons()
        {
            foreach(Button numberButton in numberButtons)
            {
                VisualElement visualElement = numberButton as VisualElement;
                visualElement.IsEnabled = false;
                // Disabled keys stay visible at 0.7 opacity rather than being hidden.
                visualElement.Opacity = 0.7;
            }

            foreach (Button letterButton in letterButtons)
            {
                VisualElement visualElement = letterButton as VisualElement;
                visualElement.IsEnabled = true;
                visualElement.Opacity = 1;
            }
        }

        private void ShowNumberButtons()
        {
            foreach (Button numberButton in numberButtons)
            {
                VisualElement visualElement = numberButton as VisualElement;
                visualElement.IsEnabled = true;
                visualElement.Opacity = 1;
            }
            foreach (Button letterButton in letterButtons)
            {
                VisualElement visualElement = letterButton as VisualElement;
                visualElement.IsEnabled = false;
                visualElement.Opacity = 0.7;
            }
        }

        private Button NumberLetterButton(string numberLetter)
        {

            Button numberLetterButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,

                BackgroundColor = Colors.white,
                WidthRequest = 70,
                HeightRequest = 60,
                TextColor = Colors.green,
                FontSize = 18
            };

            if (numberLetter != null)
            {
                numberLetterButton.Text = numberLetter;
            }
            else
            {
                // A null label makes this the backspace key, shown as an icon with no text, which
                // the press handler detects by its null Text.
                numberLetterButton.Image = "icon_keyboard_back_green.png";
            }

            numberLetterButton.Clicked += OnNumberButtonPressed;

            return numberLetterButton;
        }

        private StackLayout ButtonRow(string label1, string label2, string label3, string label4)
        {
            StackLayout stack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var args = new List<string>{
                { label1 },
                { label2 },
                { label3 },
                { label4 }
            };

            // Always builds four buttons; a null in any slot becomes a backspace key.
            for (int i = 0; i < 4; i++)
            {
                string label = args[i];
                Button numberLetterButton = NumberLetterButton(label);
                // This sorting decides which keys the letter/digit toggling affects: backspace and
                // digits go to numberButtons, the five listed letters to letterButtons.
                if (label == null)
                {
                    numberButtons.Add(numberLetterButton);
                }
                else if (label.Equals("S") || label.Equals("G") || label.Equals("N") || label.Equals("H") || label.Equals("R"))
                {
                    letterButtons.Add(numberLetterButton);
                }
                else
                {
                    numberButtons.Add(numberLetterButton);
                }

                stack.Children.Add(numberLetterButton);
            }

            return stack;
        }

    }
}
