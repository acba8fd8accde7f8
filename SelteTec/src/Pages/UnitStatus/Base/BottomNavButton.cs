/*
 * Navigation button that shows an icon and a title, lays them out differently on tablets and
 * phones, and raises OnPressed when tapped. The page type it stands for is kept in PageClass for
 * the handler to read; the button itself does no navigation.
 */
using System;
using SelteTec.Contracts;
using SelteTec.Pages;
using SelteTec.Pages.UnitStatus.Base;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using Xamarin.Forms;

namespace SelteTec.Pages.UnitStatus.Base
{
    public class BottomNavButton : StackLayout
    {
        /// <summary>
        /// Set once from the constructor argument and not changed afterwards.
        /// </summary>
        public Type PageClass { get; private set; }
        public event EventHandler OnPressed;

        public BottomNavButton (string title, string imageName, Type pageClass, bool isTablet)
        {

            Image icon = new Image
            {
                Source = imageName
            } ;

            Label navLabel = LabelFactory.GetLabel(title, 16, Colors.black, CustomFont.Brutal_Regular);
            navLabel.HorizontalOptions = LayoutOptions.FillAndExpand;

            // Tablets get a white rounded frame 100 units high holding the icon above a centered
            // 14-point label; phones get a white 59-unit-high horizontal row of icon, label and
            // chevron.
            if (isTablet == true) {

                HorizontalOptions = LayoutOptions.FillAndExpand;
                icon.HorizontalOptions = LayoutOptions.FillAndExpand;
                icon.VerticalOptions = LayoutOptions.EndAndExpand;
                navLabel.FontSize = 14;
                navLabel.HorizontalTextAlignment = TextAlignment.Center;
                navLabel.HorizontalOptions = LayoutOptions.Center;
                navLabel.VerticalOptions = LayoutOptions.StartAndExpand;
                navLabel.Margin = new Thickness (0, 8, 0, 12);
                navLabel.WidthRequest = 1000;

                Frame frame = new Frame
                {
                    CornerRadius = 5,
                    BackgroundColor = Colors.white,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                StackLayout bottomButtonStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 100
                };

                bottomButtonStack.Children.Add (icon);
                bottomButtonStack.Children.Add (navLabel);

                frame.Content = bottomButtonStack;

                Children.Add (frame);

            } else {
                BackgroundColor = Colors.white;
                Orientation = StackOrientation.Horizontal;
                Padding = new Thickness (20, 0);
                HeightRequest = 59;
                // The 20-unit left margin spaces the label from the icon in the phone row.
                navLabel.Margin = new Thickness (20, 0, 0, 0);
                Image chevron = ImageFactory.NavigationChevron();
                Children.Add (icon);
                Children.Add (navLabel);
                Children.Add (chevron);

            }

            PageClass = pageClass;

            // The recognizer is attached to the whole stack, so a tap anywhere on the icon, label
            // or frame counts.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnTapped;
            GestureRecognizers.Add (tapGestureRecognizer);
        }

        public void OnTapped (object sender, EventArgs args)
        {
            // With no subscribers a tap does nothing; sender and args are forwarded unchanged.
            if (OnPressed != null)
            {
                OnPressed(sender, args);
            }
        }
    }
}
