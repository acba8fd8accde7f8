/*
 * Builds styled Xamarin.Forms labels as static factory methods, each returning a new Label. Most
 * builders call GetLabel with text, size, color and font, then adjust margins, alignment or width.
 * GetLabel resolves the font family through CustomFontName, which maps a CustomFont value to a
 * platform-specific family string: a bare name on iOS and a "file.otf#family" form on other
 * platforms. Some builders are layered: several cell labels start from Grey16, and the display
 * meter and large entry builders start from the slider builders and then replace their margins. No
 * state is shared between calls.
 */
using System;
using Xamarin.Forms;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.UI.Factories
{
    public static class LabelFactory
    {
        #region Grey Text
        /// <summary>
        /// Starts from Grey16 (16pt grey Roman) and centers both the label and its text, with
        /// 30-unit side insets so long header text wraps inside them.
        /// </summary>
        public static Label TopHeaderInstructionalText(string text = "")
        {
            Label label = Grey16(text);
            label.Margin = new Thickness(30, 28, 30, 20);
            label.HorizontalOptions = LayoutOptions.Center;
            label.HorizontalTextAlignment = TextAlignment.Center;

            return label;
        }

        /// <summary>
        /// A 14pt light grey variant of the header text with the same 30-unit side insets, but with
        /// a top margin of zero.
        /// </summary>
        public static Label TopHeaderInstructionalDetailText(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 14, Styles.Colors.textLightGrey, CustomFont.Helvetica_55_Roman
            );
            label.Margin = new Thickness(30, 0, 30, 20);
            label.HorizontalOptions = LayoutOptions.Center;
            label.HorizontalTextAlignment = TextAlignment.Center;

            return label;
        }

        /// <summary>
        /// Thickness(20, 18) means 20 on the left and right and 18 on the top and bottom.
        /// EndAndExpand pushes the label to the end of a vertical stack that has spare space.
        /// </summary>
        public static Label BottomFooterInstructionalText(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 14, Styles.Colors.textLightGrey, CustomFont.Helvetica_55_Roman
            );
            label.Margin = new Thickness(20, 18);
            label.HorizontalOptions = LayoutOptions.Center;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalOptions = LayoutOptions.EndAndExpand;

            return label;
        }
        #endregion

        #region Unit Status Labels
        /// <summary>
        /// A plain 17pt grey title with GetLabel's defaults left unchanged.
        /// </summary>
        public static Label UnitStatusRowTitleLabel(string text = "")
        {
            return LabelFactory.GetLabel(
                text, 17, Styles.Colors.textGrey, CustomFont.Helvetica_55_Roman
            );
        }

        /// <summary>
        /// Bold black 17pt value, right-aligned both inside its text box and within the layout.
        /// MinimumWidthRequest 60 keeps the layout from shrinking it below 60 units when space is
        /// tight.
        /// </summary>
        public static Label UnitStatusRowValueLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 17, Styles.Colors.textBlack, CustomFont.Helvetica_75_Bold
            );
            label.HorizontalTextAlignment = TextAlignment.End;
            label.HorizontalOptions = LayoutOptions.End;
            label.MinimumWidthRequest = 60;


            return label;
        }
        #endregion

        #region Recent Event List Cell Labels
        /// <summary>
        /// A fixed 22-wide centered column. The -2 left margin pulls it slightly toward the
        /// preceding view, and the 8 right margin spaces it from the next one.
        /// </summary>
        public static Label EventUnitIDLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 15, Styles.Colors.textGrey, CustomFont.Helvetica_65_Medium
            );
            label.WidthRequest = 22;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.Start;
            label.Margin = new Thickness(-2, 0, 8, 0);

            return label;
        }

        /// <summary>
        /// StartAndExpand makes the title take spare horizontal space, which pushes the views after
        /// it toward the end of the row.
        /// </summary>
        public static Label EventTitleLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 15, Styles.Colors.textGrey, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalOptions = LayoutOptions.StartAndExpand;

            return label;
        }

        /// <summary>
        /// isDate chooses the column shape. True gives a 40-wide centered label, and false gives a
        /// 56-wide right-aligned one. Both are placed at the End of the row.
        /// </summary>
        public static Label EventDateTimeLabel(string text = "", bool isDate = false)
        {
            Label label = LabelFactory.GetLabel(
                text, 15, Styles.Colors.textGrey, CustomFont.Helvetica_55_Roman
            );
            if (isDate)
            {
                label.WidthRequest = 40;
                label.HorizontalTextAlignment = TextAlignment.Center;
            }
            else
            {
                label.WidthRequest = 56;
                label.HorizontalTextAlignment = TextAlignment.End;
            }
            label.HorizontalOptions = LayoutOptions.End;

            return label;
        }
        #endregion

        #region Cell Labels
        public static Label NavigationLabel(string text = "")
        {
            return Grey16(text);
        }

        /// <summary>
        /// Same style as NavigationLabel, plus a 4-unit right margin that leaves a gap before
        /// whatever follows it.
        /// </summary>
        public static Label NavigationValueLabel(string text = "")
        {
            Label label = Grey16(text);
            label.Margin = new Thickness(0, 0, 4, 0);

            return label;
        }

        public static Label DataCellValueLabel(string text = "")
        {
            Label label = Grey16(text);
            label.HorizontalOptions = LayoutOptions.End;

            return label;
        }

        public static Label IgnitionSequenceCellValueLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 16, Styles.Colors.textBlack, CustomFont.Helvetica_75_Bold
            );
            label.HorizontalOptions = LayoutOptions.End;

            return label;
        }

        public static Label ControlListLabel(string text = "")
        {
            return Grey16(text);
        }

        public static Label ControlListValueLabel(string text = "")
        {
            return BoldBlack18(text);
        }

        /// <summary>
        /// This builder and ControlListValueSmallLabel produce the same 14pt grey Roman style.
        /// </summary>
        public static Label ControlListSmallLabel(string text = "")
        {
            return LabelFactory.GetLabel(
                text, 14, Styles.Colors.textGrey, CustomFont.Helvetica_55_Roman
            );
        }

        public static Label ControlListValueSmallLabel(string text = "")
        {
            return LabelFactory.GetLabel(
                text, 14, Styles.Colors.textGrey, CustomFont.Helvetica_55_Roman
            );
        }

        /// <summary>
        /// White 14pt text placed at the end of the row. The top margin is 7 on iOS and 4 on other
        /// platforms, and both share a -8 left margin that pulls the label toward the preceding
        /// view.
        /// </summary>
        public static Label EntryRightLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 14, Styles.Colors.textWhite, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalOptions = LayoutOptions.End;
            if (Device.RuntimePlatform == Device.iOS)
            {
                label.Margin = new Thickness(-8, 7, 10, 1);
            }
            else
            {
                label.Margin = new Thickness(-8, 4, 10, 1);
            }

            return label;
        }

        /// <summary>
        /// Inc and dec labels on the left and right of numbers.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static Label IncDecLabel(string text = "", bool isLarge = false, int largeFontSize = 60)
        {
            // GetLabel supplies size 28 and black text. The Helvetica family passed here is
            // replaced by Brutal Regular right after, so only the size and color come from this
            // call.
            Label label = LabelFactory.GetLabel(
                text, 28, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular);

            // some uses are standalone and need more space
            if (isLarge)
            {
                label.FontSize = largeFontSize;
                label.HorizontalOptions = LayoutOptions.Center;
            }
            else
            {
                label.WidthRequest = 40;
            }

            return label;
        }

        public static Label IncDecUpperLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 16, Styles.Colors.textLightGrey, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.CenterAndExpand;

            return label;
        }

        public static Label IncDecLowerLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 15, Styles.Colors.textLightGrey, CustomFont.Helvetica_55_Roman
            );
            // Replaces the Roman family that GetLabel resolved with Helvetica Light; size and
            // color are kept.
            label.FontFamily = LabelFactory.CustomFontName(CustomFont.Helvetica_45_Light);
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.CenterAndExpand;

            return label;
        }

        public static Label SegmentedControllerLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 15, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.Center;
            // HeightRequest 40, combined with vertical text centering, keeps the text in the
            // middle of a 40-high segment.
            label.HeightRequest = 40;

            return label;
        }
        #endregion

        #region Message Page Labels
        public static Label MessagePageTitleLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 20, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
            // Bold comes from FontAttributes applied on top of the Roman family, not from a bold
            // font family.
            label.FontAttributes = FontAttributes.Bold;
            label.HorizontalOptions = LayoutOptions.CenterAndExpand;
            label.Margin = new Thickness(30, 20, 30, 0);
            label.HorizontalTextAlignment = TextAlignment.Center;

            return label;
        }

        public static Label MessagePageMessageLabel(string text = "")
        {
            // Built directly as a ParagraphLabel rather than through GetLabel, so every property
            // GetLabel would default is set here explicitly, including vertical centering and a
            // LineHeight of 18.
            ParagraphLabel label = new ParagraphLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = LabelFactory.CustomFontName(CustomFont.Helvetica_55_Roman),
                FontSize = 16,
                TextColor = Styles.Colors.textGrey,
                Text = text,
                LineHeight = 18,
                Margin = new Thickness(30, 12, 30, 0)
            };

            return label;
        }
        #endregion

        #region Slider Page Labels
        public static Label SliderValueLabel(string text = "")
        {
            // A fixed 60pt black label whose Roman family is replaced by Brutal Regular two lines
            // below.
            Label label = LabelFactory.GetLabel(
                text, 60, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular);

            return label;
        }

        /// <summary>
        /// The caller picks the size, and Brutal Regular replaces the Roman family. The display
        /// meter and large entry character builders start from this label and then change its
        /// margin.
        /// </summary>
        public static Label SliderCharacterLabel(int fontSize, string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, fontSize, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
            label.FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular);

            return label;
        }

        public static Label sliderUpperLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 16, Styles.Colors.textLightGrey, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.CenterAndExpand;

            return label;
        }

        public static Label sliderLowerLabel(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 15, Styles.Colors.textLightGrey, CustomFont.Helvetica_55_Roman
            );
            label.FontFamily = LabelFactory.CustomFontName(CustomFont.Helvetica_45_Light);
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.CenterAndExpand;
            // The -3 top margin pulls the label up toward the view above it, and 20 below
            // separates it from the next view.
            label.Margin = new Thickness(0, -3, 0, 20);

            return label;
        }
        #endregion

        #region Display Meter
        /// <summary>
        /// Same Brutal Regular styling as SliderValueLabel, but the size comes from the caller and
        /// defaults to 100.
        /// </summary>
        public static Label DisplayMeterValueLabel(string text = "", int fontSize = 100)
        {
            Label label = LabelFactory.GetLabel(
                text, fontSize, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular);

            return label;
        }

        public static Label DisplayMeterCharacterLabel(int fontSize, string text = "")
        {
            // Reuses the slider character style and only sets the margin to -3 on top and 20
            // below.
            Label label = LabelFactory.SliderCharacterLabel(
                fontSize, text
            );
            label.Margin = new Thickness(0, -3, 0, 20);

            return label;
        }

        public static Label DisplayMeterUpperLabel(string text = "")
        {
            // Reuses the slider upper style. The -10 bottom margin pulls the next view up by 10
            // units.
            Label label = LabelFactory.sliderUpperLabel(text);
            label.Margin = new Thickness(0, 20, 0, -10);

            return label;
        }

        public static Label DisplayMeterLowerLabel(string text = "")
        {
            // Replaces the slider lower margin (0, -3, 0, 20) with (0, -10, 0, 20), which moves
            // the label 7 units closer to the view above.
            Label label = LabelFactory.sliderLowerLabel(text);
            label.Margin = new Thickness(0, -10, 0, 20);

            return label;
        }
        #endregion

        #region Large Entry
        public static Label LargeEntryCharacterLabel(int fontSize, string text = "")
        {
            Label label = LabelFactory.SliderCharacterLabel(
                fontSize, text
            );
            // Aligns to the top of its cell with a 10 top margin. The text color is then switched
            // to white, replacing the black from GetLabel.
            label.VerticalOptions = LayoutOptions.Start;
            label.Margin = new Thickness(0, 10, 0, 20);
            label.TextColor = Styles.Colors.white;

            return label;
        }
        #endregion

        #region Miscellaneous Labels
        /// <summary>
        /// Base 16pt grey Roman style shared by the header, navigation, cell and control list
        /// builders.
        /// </summary>
        public static Label Grey16(string text = "")
        {
            return LabelFactory.GetLabel(
                text, 16, Styles.Colors.textGrey, CustomFont.Helvetica_55_Roman
            );
        }

        public static Label Black18(string text = "")
        {
            return LabelFactory.GetLabel(
                text, 18, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
        }

        /// <summary>
        /// Same as Black18 with FontAttributes.Bold added; ControlListValueLabel returns this.
        /// </summary>
        public static Label BoldBlack18(string text = "")
        {
            Label label = LabelFactory.GetLabel(
                text, 18, Styles.Colors.textBlack, CustomFont.Helvetica_55_Roman
            );
            label.FontAttributes = FontAttributes.Bold;

            return label;
        }

        /// <summary>
        /// Shared base for most builders. It sets StartAndExpand horizontally and Center vertically
        /// as defaults that callers often override. The int fontSize is widened to the double
        /// FontSize property.
        /// </summary>
        public static Label GetLabel(string text, int fontSize, Color color, CustomFont customFont = CustomFont.Helvetica_55_Roman)
        {
            Label label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = LabelFactory.CustomFontName(customFont),
                FontSize = fontSize,
                TextColor = color,
                Text = text
            };

            return label;
        }

        public static string CustomFontName(CustomFont font)
        {
            // Null here means the font is not one of the Helvetica values, so the Brutal mapping
            // further down runs instead.
            string fontName = null;

            switch (font)
            {
                case CustomFont.Helvetica_45_Light:
                    fontName = "HelveticaNeueLTStd-Lt";
                    break;
                case CustomFont.Helvetica_55_Roman:
                    fontName = "HelveticaNeueLTStd-Roman";
                    break;
                case CustomFont.Helvetica_57_Condensed:
                    fontName = "Helvetica Neue LT Std 57 Condensed";
                    break;
                case CustomFont.Helvetica_65_Medium:
                    fontName = "HelveticaNeueLTStd-Md";
                    break;
                case CustomFont.Helvetica_75_Bold:
                    fontName = "HelveticaNeueLTStd-Bd";
                    break;
            }

            // For Helvetica, iOS gets the name alone. Other platforms get "file.otf#family", where
            // file and family are the same string. For example, Helvetica_75_Bold becomes
            // "HelveticaNeueLTStd-Bd.otf#HelveticaNeueLTStd-Bd".
            if (fontName != null)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    return fontName;
                }
                else
                {
                    return fontName + ".otf#" + fontName;
                }
            }

            // Any font not matched above reaches this point. Brutal_Light and Brutal_Regular are
            // mapped explicitly, and every other value falls through the default case to the
            // Medium face.
            if (Device.RuntimePlatform == Device.iOS)
            {
                switch (font)
                {
                    case CustomFont.Brutal_Light:
                        fontName = "Brutal Type Light";
                        break;
                    case CustomFont.Brutal_Regular:
                        fontName = "Brutal Type";
                        break;
                    default:
                        fontName = "Brutal Type Medium";
                        break;
                }
            }
            else
            {
                // Outside iOS the asset file name and the family name differ, so they are given
                // separately. For example, Brutal_Regular becomes "Brownfox-BrutalType.otf#Brutal
                // Type".
                switch (font)
                {
                    case CustomFont.Brutal_Light:
                        fontName = "Brownfox-BrutalTypeLight.otf#Brutal Type Light";
                        break;
                    case CustomFont.Brutal_Regular:
                        fontName = "Brownfox-BrutalType.otf#Brutal Type";
                        break;
                    default:
                        fontName = "Brownfox-BrutalTypeMedium.otf#Brutal Type Medium";
                        break;
                }
            }

            return fontName;
        }
        #endregion
    }
}
