/*
 * Draws one option of a radio-style list and switches its look between selected and unselected.
 * SetTitleAndID records ItemID and builds one of two layouts. The default is a horizontal row, 60
 * or 100 high, with an optional icon, then the title (or title with detail), then a hex marker at
 * the end. With isHoriz it builds a 300-high vertical tile with a large icon, the hex marker, and
 * a centred title and detail. ShowSelected and ShowUnselected then swap image sources and colours
 * on the views SetTitleAndID created, so they must be called after it.
 */
using System;
using SelteTec.Styles;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.RadioSelection
{
    public class RadioSelectionCell: StackLayout
    {
        Label titleLabel;
        Label detailLabel;
        Image chevron;

        /// <summary>
        /// Set only for large row cells; horizontal tiles leave it false and use isHorizontal
        /// instead, and either one selects the large hex marker.
        /// </summary>
        protected bool isLarge;
        protected bool isHorizontal;

        Image iconImage = null;
        /// <summary>
        /// Base of the icon file names; colour and size variants are appended to it, e.g.
        /// prefix_light_grey.png.
        /// </summary>
        protected string iconPrefix = null;

        public int ItemID { get;private set;}
        TapGestureRecognizer tapGesture { get; set; }

        public RadioSelectionCell():base()
        {
            Orientation = StackOrientation.Horizontal;
            BackgroundColor = Colors.white;
        }

        public void SetTitleAndID(string title, int itemID, bool heightIsLarge = false, string iconImagePrefix = null, string detailText = null, bool isHoriz = false) {
            // The tile layout ignores heightIsLarge, so isLarge stays false there.
            if (isHoriz == true) {
                this.isHorizontal = true;
                this.BackgroundColor = Color.Transparent;
                this.HeightRequest = 300;
                this.Orientation = StackOrientation.Vertical;
                this.HorizontalOptions = LayoutOptions.FillAndExpand;
            }
            else {
                if (heightIsLarge == true) {
                    HeightRequest = 100;
                    this.isLarge = true;
                }
                else {
                    HeightRequest = 60;
                }
            }
            // Icons start in the light grey variant, matching the unselected state. Tiles use the
            // _lg file and sit centred with vertical margins.
            if (iconImagePrefix != null) {
                this.iconPrefix = iconImagePrefix;
                this.iconImage = new Image(){
                    Source = iconPrefix + "_light_grey.png",
                    Margin = new Thickness(25, 0, 0 ,0)
                };
                if (isHoriz == true) {
                    this.iconImage.Source = iconPrefix + "_lg_light_grey.png";
                    this.iconImage.Margin = new Thickness(0, 20, 0, 20);
                    this.iconImage.HorizontalOptions = LayoutOptions.Center;
                    this.iconImage.VerticalOptions = LayoutOptions.Center;
                }
                Children.Add(iconImage);
            }

            chevron = ImageFactory.RadioHexIcon(false, (isLarge || isHorizontal));
            if (isHoriz == true) {
                this.chevron.HorizontalOptions = LayoutOptions.CenterAndExpand;
                this.chevron.VerticalOptions = LayoutOptions.Center;
                this.chevron.Margin = new Thickness(0, 0, 0, 20);
            }

            // In a tile the marker sits above the text; in a row it is added last so it ends the
            // row on the right.
            if (isHoriz) {
                this.Children.Add(chevron);

                StackLayout verticalStack = new StackLayout() {
                    HeightRequest = 80
                };
                titleLabel = LabelFactory.GetLabel (title, 22, Colors.textBlack, CustomFont.Helvetica_55_Roman);
                titleLabel.Margin = new Thickness (20, 0, 20, 0);
                titleLabel.HorizontalTextAlignment = TextAlignment.Center;
                titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                titleLabel.VerticalOptions = LayoutOptions.Center;
                verticalStack.Children.Add(titleLabel);

                if (detailText != null) {
                    detailLabel = LabelFactory.GetLabel (detailText, 16, Colors.textLightGrey, CustomFont.Helvetica_55_Roman);
                    detailLabel.Margin = new Thickness (20, 0, 20, 0);
                    detailLabel.Opacity = 0.75;
                    detailLabel.HorizontalTextAlignment = TextAlignment.Center;
                    detailLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    detailLabel.VerticalOptions = LayoutOptions.Center;
                    verticalStack.Children.Add(detailLabel);
                }
                this.Children.Add(verticalStack);
            }
           
            else {
                // With detail text, the title and detail stack vertically in the row's middle, the
                // detail at 75% opacity as in the unselected state. Without it, the title goes
                // straight into the row.
                if (detailText != null) {
                    StackLayout stackLayout = new StackLayout{
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    };
                    titleLabel = LabelFactory.Grey16(title);
                    titleLabel.TextColor = Colors.textLightGrey;
                    titleLabel.Margin = new Thickness(25, 6, 10, 0);
                    stackLayout.Children.Add(titleLabel);

                    detailLabel = LabelFactory.GetLabel (detailText, 14, Colors.textLightGrey, CustomFont.Helvetica_55_Roman);
                    detailLabel.Margin = new Thickness (25, 0, 10, 6);
                    detailLabel.Opacity = 0.75;
                    stackLayout.Children.Add(detailLabel);

                    this.Children.Add(stackLayout);
                } else {
                    titleLabel = LabelFactory.Grey16(title);
                    titleLabel.TextColor = Colors.textLightGrey;
                    titleLabel.Margin = new Thickness(25, 0, 0, 0);
                    this.Children.Add(titleLabel);
                }

                this.Children.Add(chevron);
            }

            this.ItemID = itemID;
        }

        /// <summary>
        /// Each call adds another recognizer, so calling it twice runs the handler twice per tap.
        /// The list view's handler reads the sender as this cell to get ItemID.
        /// </summary>
        public void SetOnTappedCallback(EventHandler eventHandler) {
            TapGestureRecognizer tapGesture = new TapGestureRecognizer ();
            tapGesture.Tapped += eventHandler;
            GestureRecognizers.Add (tapGesture);
        }

        public void ShowSelected() {
            bool isLG = (isLarge || isHorizontal);
            ChangeAppearance(ImageFactory.RadioHexIconFileNameGreen(isLG), Colors.textGrey, "green");
        }

        public void ShowUnselected() {
            bool isLG = (isLarge || isHorizontal);
            ChangeAppearance(ImageFactory.RadioHexIconFileNameLightGrey(isLG), Colors.textLightGrey, "light_grey", detailLabelOpacity: 0.75);
        }

        /// <summary>
        /// The icon name is rebuilt from the prefix, then _lg for tiles only, an underscore, the
        /// colour suffix and .png. For example, prefix mode gives mode_lg_green.png for a selected
        /// tile and mode_light_grey.png for an unselected row. Large rows keep the small icon even
        /// though their hex marker is large.
        /// </summary>
        protected void ChangeAppearance(string hexIconFileName, Color titleLabelColor, string iconColorSuffix = null, double detailLabelOpacity = 1) {
            chevron.Source = hexIconFileName;
            titleLabel.TextColor = titleLabelColor;
            string isLargeInsertStr = "";
            if (isHorizontal) {
                isLargeInsertStr = "_lg";
            }
            if (iconImage != null && iconPrefix != null){
                string iconFileName = iconPrefix + isLargeInsertStr + "_" + iconColorSuffix + ".png";
                iconImage.Source = iconFileName;
            }
            if (detailLabel != null) {
                detailLabel.Opacity = detailLabelOpacity;
            }
        }
    }
}
