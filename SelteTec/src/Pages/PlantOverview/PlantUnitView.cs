/*
 * Draws one plant unit as a device image with its id label pulled up over it and a hex status
 * image below. All vertical offsets come from one unit width, parent width divided by the divisor.
 * UpdateWidth repeats the same geometry for a new width, and UpdateHexImageColor swaps the status
 * image.
 */
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.PlantOverview
{
    public class PlantUnitView : StackLayout
    {
        public string unitID { get; private set; }
        public bool isHotWaterHeater { get; private set; }

        Image unitImage;
        Frame idLabelFrame;
        Image hexImage;

        int unitDivisor;

        public PlantUnitView(string unitID, double parentWidth, int unitDivisor, 
                             bool isManager = false, bool isHotWaterHeater = false)
        {
            Spacing = 0;
            this.unitID = unitID;
            this.unitDivisor = unitDivisor;
            this.isHotWaterHeater = isHotWaterHeater;

            // This is floating division here: 306 / 9 = 34. UpdateWidth instead uses integer
            // division and takes 2 off on tablets.
            var unitWidth = parentWidth / unitDivisor;
            this.WidthRequest = unitWidth;

            string tabPrefix = "";

            int unitLabelFontSize = 24;
            int lineHeight = 32;
            int hexImageHeight = 25;

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                tabPrefix = "tab_";
                unitLabelFontSize = 28;
                lineHeight = 40;
                hexImageHeight = 32;
            }

            var deviceType = "boiler";
            if (isHotWaterHeater)
            {
                deviceType = "hot_water_heater";
            }

            // Phone trace with unitWidth 34: 51 plus 16 plus the pad of 1 gives 68. The label
            // frame gets top margin -68, which lifts it over the image, and 68 minus 28 puts the
            // hex image at margin 40.
            var imageY = unitWidth * 1.5;
            imageY += lineHeight / 2;

            unitImage = new Image()
            {
                Source = "icon_ps_" + tabPrefix + deviceType,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = unitWidth * 2.68,
                Aspect = Aspect.AspectFit
            };
            Children.Add(unitImage);

            var unitLabel = LabelFactory.GetLabel(unitID, unitLabelFontSize, Colors.black, CustomFont.Brutal_Medium);

            var idLabelPad = 1;
            imageY += idLabelPad;

            idLabelFrame = new Frame
            {
                Padding = new Thickness(0, idLabelPad),
                CornerRadius = 4,
                Content = unitLabel,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -imageY, 0, 0)
            };
            Children.Add(idLabelFrame);

            // Manager units get a green badge with 5 of side padding and white text.
            if (isManager)
            {
                idLabelFrame.BackgroundColor = Colors.green;
                idLabelFrame.Padding = new Thickness(5, idLabelPad);

                unitLabel.TextColor = Colors.textWhite;
            }

            imageY -= hexImageHeight + 3;

            hexImage = new Image
            {
                Source = "icon_ps_hex_grey",
                Margin = new Thickness(0, imageY, 0, 0)
            };
            Children.Add(hexImage);
        }

        /// <summary>
        /// Both arguments are ints, so the division truncates: 355 / 4 gives 88. The rest mirrors
        /// the constructor's offsets for the new width.
        /// </summary>
        public void UpdateWidth(int parentWidth)
        {
            var unitWidth = parentWidth / unitDivisor;

            //Subtract a bit from the width because
            //the tablet UI looks better with the slanted edges
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                unitWidth -= 2;
            }

            //Update the width
            WidthRequest = unitWidth;

            int lineHeight = 32;
            int hexImageHeight = 25;

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lineHeight = 40;
                hexImageHeight = 32;
            }

            var imageY = unitWidth * 1.5;
            imageY += lineHeight / 2;

            unitImage.HeightRequest = unitWidth * 2.68;

            var idLabelPad = 1;
            imageY += idLabelPad;

            idLabelFrame.Margin = new Thickness(0, -imageY, 0, 0);

            imageY -= hexImageHeight + 3;

            hexImage.Margin = new Thickness(0, imageY, 0, 0);
        }

        /// <summary>
        /// Accepts six colour names in any case and builds the image name with the tablet prefix.
        /// For example "Red" gives "icon_ps_hex_red" on a phone and "icon_ps_tab_hex_red" on a
        /// tablet. Null or any other value falls back to grey, and the first call replaces the
        /// constructor's unprefixed grey image.
        /// </summary>
        public void UpdateHexImageColor(string color)
        {
            string hexString = null;

            string tabPrefix = "";

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                tabPrefix = "tab_";
            }


            if (color != null)
            {
                color = color.ToLower();
                if (color == "grey"
                    || color == "green"
                    || color == "red"
                    || color == "yellow"
                    || color == "orange"
                    || color == "white"
                   )
                {
                    hexString = "icon_ps_" + tabPrefix + "hex_" + color;
                }
            }

            if (hexString == null)
            {
                hexString = "icon_ps_" + tabPrefix + "hex_grey";
            }

            hexImage.Source = hexString;
        }
    }
}
