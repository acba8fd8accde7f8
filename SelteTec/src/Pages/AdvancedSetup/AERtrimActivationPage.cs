/*
 * Shows a code entry field, three term/value label rows and a bottom submit button, and sends the
 * typed code as a control command. The constructor creates the entry and wires its TextChanged
 * handler. OnJsonStringRecieved builds the layout, stores the skv key-value data and creates the
 * submit button. After that, each text edit re-checks whether any code is typed and shows or hides
 * the button to match. The control ID sent with the code is read from the stored key-value data
 * under cid.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Services;
using SelteTec.Structs;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;


namespace SelteTec.Pages.AdvancedSetup
{
    public class AERtrimActivationPage : BasePage
    {
        Entry codeEntry;
        /// <summary>
        /// Holds the page's skv key-value data; it supplies the usn, tid and fid values shown in
        /// the rows and the cid control ID used on submit.
        /// </summary>
        KeyValueStore contentData;
        Button submitButton;
        public AERtrimActivationPage() : base("Aertrim Activation Page")
        {
            // Created in the constructor, before any JSON arrives, so its TextChanged handler is
            // attached only once.
            codeEntry = new ASEntry()
            {
                FontSize = 24,
                BackgroundColor = Colors.green,
                Margin = new Thickness(40, 0, 40, 30),
                HeightRequest = 65,
                TextColor = Colors.textWhite,
                HorizontalTextAlignment = TextAlignment.Center,
                Placeholder = "Enter Code Here",
                PlaceholderColor = Colors.placeholderText
            };
            
            codeEntry.TextChanged += OnCodeEntryTextChanged;

            SetPageID("as_5111");
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {

            var json = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(json);
            contentData = new KeyValueStore(json.skv);

            var masterStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand}; ;
            var mainStack = new StackLayout { VerticalOptions = LayoutOptions.Start, Padding = new Thickness(20, 70, 20, 0) };

            mainStack.Children.Add(LabelFactory.TopHeaderInstructionalText(GetTerm("ht")));
            mainStack.Children.Add(codeEntry);

            // Each row puts the term looked up by key on the left and the skv value stored under
            // the same key on the right.
            mainStack.Children.Add(SimpleLabelPair(GetTerm("usn"), contentData.Get("usn")));
            mainStack.Children.Add(SimpleLabelPair(GetTerm("tid"), contentData.Get("tid")));
            mainStack.Children.Add(SimpleLabelPair(GetTerm("fid"), contentData.Get("fid")));

            masterStack.Children.Add(mainStack);

            submitButton = ButtonFactory.BottomButton(GetTerm("sb"), OnSubmitButtonPressed);
            masterStack.Children.Add(submitButton);



            Content = GetMainScrollViewWithJson(json, masterStack, null);

            // Runs last, after submitButton exists, so the button's first state matches the
            // entry's current text; an empty entry starts it disabled and invisible.
            UpdateSubmitButtonEnabledState();
        }

        private void OnCodeEntryTextChanged(Object sender, EventArgs args)
        {
            UpdateSubmitButtonEnabledState();
        }

        private void OnSubmitButtonPressed(object sender, EventArgs args)
        {
            // Sends the entry text exactly as typed, without trimming, to the control ID stored
            // under cid.
            user.SendJsonControlCommand(contentData.Get("cid"), codeEntry.Text, false);
        }

        private void UpdateSubmitButtonEnabledState()
        {
            // Null and empty text both count as no code, while a single space counts as input and
            // enables the button. Opacity 0 hides the button completely rather than dimming it.
            if (codeEntry.Text != null && codeEntry.Text.Length > 0)
            {
                submitButton.IsEnabled = true;
                submitButton.Opacity = 1;
            }
            else
            {
                submitButton.IsEnabled = false;
                submitButton.Opacity = 0;
            }
        }

        /// <summary>
        /// Builds a horizontal row with a right-aligned grey left label and a left-aligned bold
        /// black right label; both expand, so they split the width and meet near the middle.
        /// </summary>
        private StackLayout SimpleLabelPair(string leftText, string rightText)
        {
            var leftLabel = LabelFactory.GetLabel(leftText, 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            leftLabel.HorizontalTextAlignment = TextAlignment.End;
            leftLabel.HorizontalOptions = LayoutOptions.FillAndExpand;

            var rightLabel = LabelFactory.GetLabel(rightText, 16, Colors.textBlack, CustomFont.Helvetica_75_Bold);
            rightLabel.HorizontalTextAlignment = TextAlignment.Start;
            rightLabel.HorizontalOptions = LayoutOptions.FillAndExpand;

            StackLayout sl = new StackLayout() { Orientation = StackOrientation.Horizontal };
            sl.Children.Add(leftLabel);
            sl.Children.Add(rightLabel);

            return sl;
        }
    }
}
