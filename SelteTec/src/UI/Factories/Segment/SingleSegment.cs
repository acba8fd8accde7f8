/*
 * Draws one segment of a segmented control as a single grid cell, with its fill image, an optional
 * end cap and either a title label or an icon stacked on top of each other. SetValueAndDraw must
 * run first because it creates the images. SetImageWithSelectedValue then switches them between
 * green selected artwork and white unselected artwork by composing file names from the segment
 * position and state.
 */
using System;
using SelteTec.Constants;
using SelteTec.DRANEDOR.Utils;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Segment
{
    public class SingleSegment : Grid
    {
        public int Value { get; private set; }
        Image FillImage { get; set; }
        Image CapImage { get; set; }
        Label TitleLabel { get; set; }
        Image IconImage { get; set; }
        string IconImagePrefix { get; set; }
        /// <summary>
        /// Holds "left", "right" or "center"; used to pick the cap image file name.
        /// </summary>
        string SegmentPosition { get; set; }

        public const int SEG_CAP_WIDTH = 20;

        public SingleSegment()
        {
            UIUtils.AddSimpleGridDefinitionsForViewStacking(this);
            Padding = new Thickness(0);
            BackgroundColor = Styles.Colors.darkRed;
        }


        public void SetValueAndDraw(string title, int value, int charCount, bool isLeftEnd = false, bool isRightEnd = false, bool useIconImage = false)
        {
            Value = value;                        
            FillImage = new Image();
            FillImage.Aspect = Aspect.AspectFill;
            CapImage = null;

            SegmentPosition = "center";

            // Thickness is a struct, so the margin is edited on a copy and assigned back below.
            var fillImageMargin = FillImage.Margin;

            Children.Add(FillImage, 0, 0);
            


            if (isLeftEnd)
            {
                SegmentPosition = "left";
                CapImage = new Image();
                CapImage.WidthRequest = SEG_CAP_WIDTH;                
                // The fill starts one unit inside the cap width, so the two images overlap and
                // leave no gap.
                fillImageMargin.Left = SEG_CAP_WIDTH - 1;
                CapImage.HorizontalOptions = LayoutOptions.Start;

                Children.Add(CapImage, 0, 0);
            }
            else if (isRightEnd)
            {
                SegmentPosition = "right";

                CapImage = new Image();
                CapImage.WidthRequest = SEG_CAP_WIDTH;                
                fillImageMargin.Right = SEG_CAP_WIDTH - 1;
                CapImage.HorizontalOptions = LayoutOptions.End;

                Children.Add(CapImage, 0, 0);
            }

            FillImage.Margin = fillImageMargin;
            // Width is the cap width plus eight per character, with a minimum of 38 for the text
            // part; three characters give 20 + 38 = 58, and ten give 20 + 80 = 100.
            WidthRequest = SEG_CAP_WIDTH + Math.Max(charCount * 8, 38);
            HeightRequest = 40;

            if (useIconImage)
            {
                IconImage = new Image();
                IconImage.HorizontalOptions = LayoutOptions.Center;
                IconImage.VerticalOptions = LayoutOptions.Center;
                // The lowercased title becomes the icon file name prefix.
                IconImagePrefix = title.ToLower();

                Children.Add(IconImage, 0, 0);
            }
            else
            {
                TitleLabel = LabelFactory.SegmentedControllerLabel(title);

                Children.Add(TitleLabel, 0, 0);
            }
        }

        public void SetImageWithSelectedValue(int selectedValue)
        {
            // A selected segment uses green artwork with white text and a white icon; others use
            // white artwork, black text and a grey icon. For a selected left end the files are
            // ui_segment_center_green.png and ui_segment_left_cap_green.png.
            var suffix = "green";            
            if (selectedValue != Value)
            {
                suffix = "white";
                if (TitleLabel != null)
                {
                    TitleLabel.TextColor = Styles.Colors.textBlack;
                }
            }
            else
            {
                if (TitleLabel != null)
                {
                    TitleLabel.TextColor = Styles.Colors.textWhite;
                }
            }
            FillImage.Source = "ui_segment_center_" + suffix + ".png";

            if (CapImage != null)
            {
                CapImage.Source = "ui_segment_" + SegmentPosition + "_cap_" + suffix + ".png";
            }

            if (IconImage != null)
            {
                var iconSuffix = "grey";
                if (suffix == "green")
                {
                    iconSuffix = "white";
                }

                var fileName = "icon_seg_" + IconImagePrefix + "_" + iconSuffix + ".png";

                IconImage.Source = fileName;
            }
        }
    }
}
