/*
 * Supplies the welcome content to WelcomePageBase: a text stack holding the product title, a
 * container for the text blocks, pagination dots and a "Get Started" button, plus a list of three
 * photo names and three text blocks. It fills the inherited textViewContainer and dotsView fields.
 * Tablet() and Phone() pick the sizes, margins and title layout. The button pushes a
 * UnitConnectionPageMerged onto the navigation stack.
 */
using System;
using System.Collections.Generic;

using SelteTec.Pages.Connection.Base;
using SelteTec.Styles;
using SelteTec.UI.Factories;

using Xamarin.Forms;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.Pages.Connection
{
    public class WelcomePage : WelcomePageBase
    {
        public WelcomePage() : base("Welcome Page")
        {
            Title = "Welcome";
        }

        /// <summary>
        /// Builds the shared stack first, then applies the tablet or phone adjustments at the end.
        /// The steps must stay in this order because those adjustments change views that were
        /// already added.
        /// </summary>
        protected override StackLayout TextStack()
        {
            //--- Stack
            StackLayout contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 12, 20, 0)
            };

            // The default title has the ™ inline, in the same 80-point font as the name.
            Label edgeTitle = LabelFactory.GetLabel("Edge™", 80, Colors.green, CustomFont.Brutal_Medium);
            edgeTitle.HorizontalTextAlignment = TextAlignment.Center;
            edgeTitle.HorizontalOptions = LayoutOptions.CenterAndExpand;
            edgeTitle.VerticalOptions = LayoutOptions.EndAndExpand;
            // On tablets the ™ becomes a separate 40-point light label placed top-aligned beside
            // the name, giving a superscript look.
            if (Tablet())
            {
                edgeTitle.Text = "Edge";
                edgeTitle.HorizontalOptions = LayoutOptions.Start;
                Label visionSymbol = LabelFactory.GetLabel("™", 40, Colors.green, CustomFont.Brutal_Light);
                visionSymbol.VerticalOptions = LayoutOptions.Start;
                visionSymbol.HorizontalOptions = LayoutOptions.Start;
                StackLayout hLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                hLayout.HorizontalOptions = LayoutOptions.Start;
                hLayout.Children.Add(edgeTitle);
                hLayout.Children.Add(visionSymbol);
                contentStack.Children.Add(hLayout);
            }
            else
            {
                contentStack.Children.Add(edgeTitle);
            }
            // The "Welcome" heading appears only on tablets.
            if (Tablet())
            {
                Label welcomeTitle = LabelFactory.GetLabel("Welcome", 32, Colors.textBlack, CustomFont.Helvetica_75_Bold);
                welcomeTitle.VerticalOptions = LayoutOptions.Center;
                contentStack.Children.Add(welcomeTitle);
            };

            // The height of 100 is raised to 150 later for tablets.
            textViewContainer = new StackLayout() { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center, HeightRequest = 100 };

            contentStack.Children.Add(textViewContainer);

            dotsView = new PaginationDotsView();
            dotsView.Margin = new Thickness(0, 10);
            dotsView.HorizontalOptions = LayoutOptions.Center;
            dotsView.VerticalOptions = LayoutOptions.StartAndExpand;

            contentStack.Children.Add(dotsView);

            var button = ButtonFactory.BottomButton("Get Started", OnButtonPressed);
            button.VerticalOptions = LayoutOptions.End;
            contentStack.Children.Add(button);

            if (Tablet())
            {
                // Top padding of 200 pushes the tablet content down. The -6 left margin on the
                // title pulls its text slightly to the left.
                contentStack.Padding = new Thickness(0, 200, 0, 0);

                edgeTitle.FontSize = 80;
                edgeTitle.HorizontalTextAlignment = TextAlignment.Start;
                edgeTitle.HorizontalOptions = LayoutOptions.StartAndExpand;
                edgeTitle.Margin = new Thickness(-6, 0, 0, 15);

                textViewContainer.HeightRequest = 150;

                dotsView.Margin = new Thickness(0, 30);

                button.Margin = new Thickness(0, 20, 0, 80);

                // The button was already added above, so it is only added here if it is missing.
                if (!contentStack.Children.Contains(button))
                    contentStack.Children.Add(button);
            }
            else
            {
                // FormattedText takes precedence over Text. Its spans set their own sizes of 38
                // and 30, so the phone title is smaller than the label's 80 points.
                button.Margin = new Thickness(0, 20);

                var firstSpan = new Span { Text = "Edge", FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Medium), FontSize = 38 };
                var secondSpan = new Span { Text = "™", FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Light), FontSize = 30 };
                var formattedString = new FormattedString { Spans = { firstSpan, secondSpan } };
                edgeTitle.FormattedText = formattedString;
            }

            return contentStack;

        }

        protected override IList<string> PhotoJPGList()
        {
            return new List<string> { "photo_welcome_2", "photo_welcome_1", "photo_welcome_3" };
        }

        /// <summary>
        /// Font size is 15, or 20 on tablets. Only phones get the horizontal margin of 20 on each
        /// side.
        /// </summary>
        protected override IList<View> TextBlockViewsList()
        {
            int fontSize = 15;

            if (Tablet())
            {
                fontSize = 20;
            }
            var label_1 = FirstTextBlock(fontSize);

            var label_2 = LabelFactory.GetLabel("Optimize system efficiency and performance with cutting-edge features and comprehensive diagnostic capabilities.", fontSize, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            var label_3 = LabelFactory.GetLabel("View plant status, track performance, and configure, calibrate and troubleshoot from anywhere in the mechanical room.", fontSize, Colors.textGrey, CustomFont.Helvetica_55_Roman);

            if (Phone())
            {
                label_1.Margin = new Thickness(20, 0);
                label_2.Margin = new Thickness(20, 0);
                label_3.Margin = new Thickness(20, 0);
            }

            return new List<View> { label_1, label_2, label_3 };
        }

        /// <summary>
        /// Each of the three lines pairs a green bold verb with grey regular text. The lines are
        /// stacked with a spacing of 6.
        /// </summary>
        private StackLayout FirstTextBlock(int fontSize)
        {
            //save Money
            var firstSpan = BoldSpan("Save", fontSize);
            // The "\n" forces a line break inside the first line.
            var secondSpan = RegularSpan(" money by reducing install and \nstart-up costs", fontSize);
            FormattedString formattedString = new FormattedString { Spans = { firstSpan, secondSpan } };
            Label label_1_1 = new Label { FormattedText = formattedString };

            //Simpify Start-Ups
            firstSpan = BoldSpan("Simplify", fontSize);
            secondSpan = RegularSpan(" start-ups and maintenance", fontSize);
            formattedString = new FormattedString { Spans = { firstSpan, secondSpan } };
            Label label_1_2 = new Label { FormattedText = formattedString };


            //Strengthen Performance
            firstSpan = BoldSpan("Strengthen", fontSize);
            secondSpan = RegularSpan(" system performance", fontSize);
            formattedString = new FormattedString { Spans = { firstSpan, secondSpan } };
            Label label_1_3 = new Label { FormattedText = formattedString };


            return new StackLayout { Children = { label_1_1, label_1_2, label_1_3 }, Spacing = 6 };
        }

        private Span BoldSpan(string text, int fontSize)
        {
            return new Span { FontSize = fontSize, FontFamily = LabelFactory.CustomFontName(CustomFont.Helvetica_75_Bold), TextColor = Colors.green, Text = text };
        }

        private Span RegularSpan(string text, int fontSize)
        {
            return new Span { FontSize = fontSize, FontFamily = LabelFactory.CustomFontName(CustomFont.Helvetica_55_Roman), TextColor = Colors.textGrey, Text = text };
        }

        /// <summary>
        /// Each press creates and pushes a new connection page.
        /// </summary>
        async void OnButtonPressed(object sender, EventArgs e)
        {
            var page = new UnitConnectionPageMerged();
            await Navigation.PushAsync(page);
        }
    }
}
