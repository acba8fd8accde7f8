/*
 * Builds Xamarin.Forms layouts from JSON descriptions of page elements.
 * GetDynamicViewListItemWithJson reads the "k" kind of a JObject, deserializes the object into the
 * matching Json* type and passes it to one of the static builders, most of which wrap a control in
 * a dynamic container layout. Input builders copy range, value and decimals into both the
 * container and the drawn control, and route value changes either to a caller-supplied handler or
 * to the container's own handler, while focus events always go to the container. The data table
 * builders compose a header, '*'-coded cell rows and star-sized grids, and any exception or
 * unknown kind during dispatch yields an error control cell instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Shapes;
using System.Diagnostics;
using SelteTec.Data.JsonObjects;
using SelteTec.Styles;
using SelteTec.UI.UnitStatus;
using SelteTec.UI.Factories.DynamicViews;
using SelteTec.UI.Factories.LargeNumericEntry;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories.SliderView;
using SelteTec.UI.Factories.DisplayMeter;

using System.Diagnostics.Contracts;

namespace SelteTec.UI.Factories
{
    /// <summary>
    /// Stateless holder of static builders; every method creates fresh views, so results can be
    /// added to a page without sharing children between calls.
    /// </summary>
    public class ViewFactory
    {
        /// <summary>
        /// Returns a DynamicIncDecView container holding one IncDecView; the container keeps the
        /// control ID, refresh flag, range, value and decimal places so it can report changes, and
        /// the child view is drawn with the same range and value so both start in agreement.
        /// </summary>
        public static StackLayout DynamicIncDecView(JsonViewListIncDec json, EventHandler handler = null)
        {

            DynamicIncDecView dynamicLayout = new DynamicIncDecView
            {
                ControlID = json.id,
                RefreshPageAfterSendingData = json.r,
                Min = json.min,
                Max = json.max,
                Value = json.v,
                DecimalPlace = json.dp
            };

            IncDecView incView = new IncDecView();
            incView.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Range, value and decimal places here must match the container's initializer above,
            // otherwise the drawn control and the stored values diverge until the first change.
            incView.SetValuesAndDraw(json.min, json.max, json.v, json.dp, true, json.rc, json.tlt, json.blt, 60);
            // The supplied handler replaces the container's OnIncDecValueChanged rather than
            // adding to it, so with a handler the container's own change handling never runs for
            // this view.
            if (handler != null)
            {
                incView.ValueChanged += handler;
            }
            else
            {
                incView.ValueChanged += dynamicLayout.OnIncDecValueChanged;
            }

            // Focus and unfocus are wired to the container whether or not a handler was supplied.
            incView.IncDecOnFocused += dynamicLayout.OnFormElementFocused;
            incView.IncDecOnUnfocused += dynamicLayout.OnFormElementUnFocused;

            dynamicLayout.Children.Add(incView);

            return dynamicLayout;
        }

        /// <summary>
        /// Same pattern as the inc/dec builder but with a LargeNumericEntryView, drawn without the
        /// json.rc value (null is passed in its place) and reusing the container's
        /// OnIncDecValueChanged for value changes.
        /// </summary>
        public static StackLayout DynamicLargeNumericEntryView(JsonViewLargeNumericEntry json, EventHandler handler = null)
        {
            DynamicLargeNumericEntryView dynamicLayout = new DynamicLargeNumericEntryView
            {
                ControlID = json.id,
                RefreshPageAfterSendingData = json.r,
                Min = json.min,
                Max = json.max,
                Value = json.v,
                DecimalPlace = json.dp
            };

            LargeNumericEntryView largeView = new LargeNumericEntryView();
            largeView.VerticalOptions = LayoutOptions.CenterAndExpand;
            largeView.SetValuesAndDraw(json.min, json.max, json.v, null, json.tlt, json.blt, json.dp);
            // As above, a supplied handler takes the place of the container's handler instead of
            // adding to it.
            if (handler != null)
            {
                largeView.ValueChanged += handler;
            }
            else
            {
                largeView.ValueChanged += dynamicLayout.OnIncDecValueChanged;
            }

            largeView.OnFocused += dynamicLayout.OnFormElementFocused;
            largeView.OnUnfocused += dynamicLayout.OnFormElementUnFocused;

            dynamicLayout.Children.Add(largeView);

            return dynamicLayout;
        }

        /// <summary>
        /// Builds a single text label whose size and alignment come from short codes: ts "l" gives
        /// 22pt with wider vertical margins, "s" gives 14pt with tighter ones, and null or any
        /// other code keeps 16pt with margin 20,15,20,20.
        /// </summary>
        public static StackLayout DynamicTextView(JsonViewListTextView json)
        {
            DynamicView dynamicView = new DynamicView();
            var textLabel = LabelFactory.GetLabel(json.v, 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);

            textLabel.Margin = new Thickness(20, 15, 20, 20);
            // Codes are compared after ToLower, so "L" and "l" behave the same; the null check
            // keeps ToLower from throwing when ts is absent.
            if (json.ts != null)
            {
                if (json.ts.ToLower().Equals("l"))
                {
                    textLabel.FontSize = 22;
                    textLabel.Margin = new Thickness(20, 30, 20, 35);
                }
                else if (json.ts.ToLower().Equals("s"))
                {
                    textLabel.FontSize = 14;
                    textLabel.Margin = new Thickness(20, 5, 20, 10);
                }
            }

            // Only ta "l" left-aligns; null or any other code, such as "r", centers both the text
            // and the container.
            if (json.ta != null && json.ta.ToLower().Equals("l"))
            {
                textLabel.HorizontalTextAlignment = TextAlignment.Start;
                dynamicView.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            else
            {
                textLabel.HorizontalTextAlignment = TextAlignment.Center;
                dynamicView.HorizontalOptions = LayoutOptions.CenterAndExpand;
            }

            dynamicView.Children.Add(textLabel);

            return dynamicView;
        }

        /// <summary>
        /// Turns each string in json.bl into a horizontal row of a green dot label and the text; a
        /// null list returns an empty container rather than failing.
        /// </summary>
        public static StackLayout DynamicTextBulletsView(JsonViewListTextBulletsView json)
        {
            DynamicView dynamicView = new DynamicView();
            dynamicView.Margin = new Thickness(20, 5, 20, 20);
            // Tablets get wider side margins so the list stays narrower than the screen; the phone
            // margin set above is overwritten.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                dynamicView.Margin = new Thickness(120, 5, 125, 20);
            }

            if (json.bl != null)
            {
                foreach (var bl in json.bl)
                {
                    var bulletStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                    bulletStack.Margin = new Thickness(0, 0, 0, 10);

                    var bulletIcon = LabelFactory.GetLabel("·", 20, Colors.green, CustomFont.Helvetica_75_Bold);
                    bulletIcon.Margin = new Thickness(0, 0, 12, 0);
                    bulletIcon.HorizontalOptions = LayoutOptions.Start;
                    bulletIcon.VerticalOptions = LayoutOptions.Start;
                    bulletStack.Children.Add(bulletIcon);

                    var bulletLabel = LabelFactory.GetLabel(bl, 15, Colors.textGrey, CustomFont.Helvetica_55_Roman);
                    bulletLabel.HorizontalOptions = LayoutOptions.Start;
                    bulletStack.Children.Add(bulletLabel);

                    dynamicView.Children.Add(bulletStack);
                }
            }

            return dynamicView;
        }

        /// <summary>
        /// Builds a numbered list from json.nl, prefixing each item with its 1-based position, so a
        /// list of three strings shows "1.", "2." and "3."; a null list returns an empty container.
        /// </summary>
        public static StackLayout DynamicNumberedListView(JsonViewListNumberedListView json)
        {
            DynamicView dynamicView = new DynamicView();
            dynamicView.Margin = new Thickness(30, 5, 35, 20);
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                dynamicView.Margin = new Thickness(120, 5, 125, 20);
            }

            if (json.nl != null)
            {
                // The counter advances once per item, including empty strings, so numbers always
                // match list positions.
                int number = 1;
                foreach (var nl in json.nl)
                {
                    var numberStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                    numberStack.Margin = new Thickness(0, 0, 0, 10);

                    var numberIcon = LabelFactory.GetLabel(number.ToString() + ".", 16, Colors.textGrey, CustomFont.Helvetica_75_Bold);
                    numberIcon.Margin = new Thickness(0, 0, 8, 0);
                    numberIcon.HorizontalOptions = LayoutOptions.Start;
                    numberIcon.VerticalOptions = LayoutOptions.Start;
                    numberIcon.HorizontalTextAlignment = TextAlignment.End;
                    // A fixed 20-unit width with end-aligned text keeps the item texts lined up
                    // whether the prefix is "9." or "10.".
                    numberIcon.WidthRequest = 20;
                    numberStack.Children.Add(numberIcon);

                    var numberLabel = LabelFactory.GetLabel(nl, 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
                    numberLabel.HorizontalOptions = LayoutOptions.Start;
                    numberStack.Children.Add(numberLabel);

                    dynamicView.Children.Add(numberStack);

                    number += 1;
                }
            }

            return dynamicView;
        }

        /// <summary>
        /// Picks a message icon from the case-insensitive iid code: "s" success, "e" error, "w"
        /// warning, "i" info, "a" activity.
        /// </summary>
        public static StackLayout DynamicIconView(JsonViewListIconView json)
        {
            DynamicView dynamicView = new DynamicView();

            View icon = null;
            if (json.iid != null)
            {
                var iidLower = json.iid.ToLower();
                if (iidLower.Equals("s"))
                {
                    icon = ImageFactory.SuccessMessageIcon();
                }
                else if (iidLower.Equals("e"))
                {
                    icon = ImageFactory.ErrorMessageIcon();
                }
                else if (iidLower.Equals("w"))
                {
                    icon = ImageFactory.WarningMessageIcon();
                }
                else if (iidLower.Equals("i"))
                {
                    icon = ImageFactory.InfoMessageIcon();
                }
                else if (iidLower.Equals("a"))
                {
                    icon = ImageFactory.ActivityMessageIcon();
                }
            }

            // A null iid or an unrecognised code such as "x" falls back to the warning icon, so
            // this view always contains exactly one icon.
            if (icon == null)
            {
                icon = ImageFactory.WarningMessageIcon();
            }

            dynamicView.Children.Add(icon);

            return dynamicView;
        }

        /// <summary>
        /// Shows a DisplayMeterView whose diameter comes from ts: "xs" 32, "s" 48, "m" 64, and null
        /// or any other code keeps 100; the comparison is case-insensitive.
        /// </summary>
        public static StackLayout DynamicDisplayValueView(JsonViewListDisplayValue json)
        {
            DynamicView dynamicView = new DynamicView();

            int diameter = 100;
            if (json.ts != null)
            {
                if (json.ts.ToLower() == "xs")
                {
                    diameter = 32;
                }
                else if (json.ts.ToLower() == "s")
                {
                    diameter = 48;
                }
                else if (json.ts.ToLower() == "m")
                {
                    diameter = 64;
                }

            }
            DisplayMeterView displayView = new DisplayMeterView();
            // The meter is drawn with range 0 to 1 and no extra argument, then UpdateValue applies
            // json.v afterwards, so the displayed value is set only after drawing.
            displayView.SetValuesAndDraw(0, 1, null, json.tlt, json.blt, diameter);
            displayView.UpdateValue(json.v);

            displayView.VerticalOptions = LayoutOptions.CenterAndExpand;
            displayView.BackgroundColor = Color.Transparent;

            dynamicView.Children.Add(displayView);

            return dynamicView;
        }

        /// <summary>
        /// Returns a plain StackLayout rather than a dynamic container; it carries no control data
        /// and only reserves json.h of vertical space.
        /// </summary>
        public static StackLayout DynamicVerticalSpacerView(JsonVerticalSpacerView json)
        {
            StackLayout spacerView = new StackLayout();
            spacerView.HeightRequest = json.h;
            return spacerView;
        }

        /// <summary>
        /// Slider built straight from json.min and json.max; only range, value, decimals and
        /// control ID are copied into the container, and the ID is set on both container and slider
        /// so either side can identify the control.
        /// </summary>
        public static StackLayout DynamicSliderView(JsonViewSlider json, EventHandler handler = null)
        {
            var min = json.min;
            var max = json.max;

            DynamicSliderView dynamicLayout = new DynamicSliderView
            {
                Min = min,
                Max = max,
                Value = json.v,
                DecimalPlace = json.dp,
                ControlID = json.id
            };

            SliderView.SliderView sliderView = new SliderView.SliderView();
            sliderView.VerticalOptions = LayoutOptions.CenterAndExpand;
            sliderView.ControlID = json.id;
            sliderView.DrawSlider(min, max, json.v, json.dp, json.rc, false, json.tlt, null);
            sliderView.Margin = new Thickness(0, 0, 0, 60);
            // A supplied handler replaces the container's OnSliderValueChanged instead of adding
            // to it.
            if (handler != null)
            {
                sliderView.SliderValueChanged += handler;
            }
            else
            {
                sliderView.SliderValueChanged += dynamicLayout.OnSliderValueChanged;
            }

            sliderView.SliderFocused += dynamicLayout.OnFormElementFocused;
            sliderView.SliderUnfocused += dynamicLayout.OnFormElementUnFocused;

            dynamicLayout.Children.Add(sliderView);

            return dynamicLayout;
        }

        /// <summary>
        /// Slider centred on zero: the range is symmetric around zero from json.vr, so vr = 5 gives
        /// min -5 and max 5, and the container also keeps vr itself as ValueRange.
        /// </summary>
        public static StackLayout DynamicOffsetSliderView(JsonViewOffsetSlider json, EventHandler handler = null)
        {

            var min = -json.vr;
            var max = json.vr;
         
            DynamicOffsetSliderView dynamicLayout = new DynamicOffsetSliderView
            {
                Min = min,
                Max = max,
                ValueRange = json.vr,
                Value = json.v,
                DecimalPlace = json.dp,
                ControlID = json.id
            };

            SliderView.SliderView sliderView = new SliderView.SliderView();
            sliderView.VerticalOptions = LayoutOptions.CenterAndExpand;
            sliderView.ControlID = json.id;
            // Same drawing call as the plain slider except the sixth argument is true; with a
            // supplied handler, OnOffsetSliderValueChanged is not subscribed.
            sliderView.DrawSlider(min, max, json.v, json.dp, json.rc, true, json.tlt, null);
            sliderView.Margin = new Thickness(0, 0, 0, 60);
            if (handler != null)
            {
                sliderView.SliderValueChanged += handler;
            }
            else
            {
                sliderView.SliderValueChanged += dynamicLayout.OnOffsetSliderValueChanged;
            }

            sliderView.SliderFocused += dynamicLayout.OnFormElementFocused;
            sliderView.SliderUnfocused += dynamicLayout.OnFormElementUnFocused;

            dynamicLayout.Children.Add(sliderView);

            return dynamicLayout;
        }

        /// <summary>
        /// Builds a data table container with an optional header, one row per json.rd entry with
        /// dividers between rows, and a bottom spacer; json.rd must be non-null, since both loops
        /// enumerate it.
        /// </summary>
        public static StackLayout GetDynamicDataTableView(JsonViewDataTableView json, EventHandler handler=null) {
            var dataTable = new DynamicDataTableView
            {
                Spacing = 0
            };
            dataTable.ControlID = json.cid;

            // A row counts as a link when it has a page ID or a control value; finding the first
            // one is enough, so the scan breaks early.
            bool hasLinks = false;
            foreach (var row in json.rd)
            {
                if (row.pid != null || row.cidv != null)
                {
                    hasLinks = true;
                    break;
                }
            }

            // The header is added only when header texts exist; the link flag is passed along so
            // the header can reserve space for the rows' chevrons.
            if (json.cht != null)
            {
                var columnHeaderView = GetDynamicDataTableViewHeader(json.cht, json.csht, json.cw, hasLinks);
                dataTable.Children.Add(columnHeaderView);

            }

            for(int i=0; i<json.rd.Count; i++) {
                var rowJson = json.rd[i];
                // The table-level column widths are passed as a default that a row's own widths
                // can override.
                var rowView = GetDynamicDataTableViewRow(rowJson, json.cw, handler);
                // Only linked rows store their page ID, device item ID and control value and get a
                // tap recognizer; other rows are not tappable. A supplied handler replaces
                // OnRowSelected for every linked row.
                if (rowJson.pid != null || rowJson.cidv != null)
                {
                    rowView.pageID = rowJson.pid;
                    rowView.deviceItemID = rowJson.did;
                    rowView.controlValue = rowJson.cidv;
                    var tap = new TapGestureRecognizer();
                    if (handler != null)
                    {
                        tap.Tapped += handler;
                    }
                    else
                    {
                        tap.Tapped += dataTable.OnRowSelected;
                    }
                    rowView.GestureRecognizers.Add(tap);
                }
                dataTable.Children.Add(rowView);
                // Dividers go only between rows: with three rows, dividers follow rows 0 and 1,
                // giving two.
                if (i < json.rd.Count - 1) {
                    dataTable.Children.Add(CellFactory.CellDivider(false));
                }
            }

            // The spacer is always appended, even when there are no rows.
            dataTable.Children.Add(CellFactory.BottomSpacer());

            return dataTable;
        }

        /// <summary>
        /// Builds the grey header strip with one centred white label per header text; the column
        /// count comes from the header texts, not from the widths or subheaders.
        /// </summary>
        public static StackLayout GetDynamicDataTableViewHeader(IList<string> columnHeaderText, IList<string> columnSubHeaderText = null, IList<double> columnWidths = null, bool hasLinks = false) {
            StackLayout header = new StackLayout
            {
                BackgroundColor = Colors.grey,
                Spacing=0
            };
            header.Padding = new Thickness(10, 8);

            var row = GridRowForDataTableView(columnHeaderText.Count, columnWidths);
            for(int i=0;i<columnHeaderText.Count;i++) {
                var label = LabelFactory.GetLabel(columnHeaderText[i], 15, Colors.textWhite, CustomFont.Helvetica_55_Roman);
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                // A subheader is appended on a new line only when one exists at that index, so a
                // subheader list shorter than the headers leaves the remaining columns
                // single-line.
                if (columnSubHeaderText != null && i < columnSubHeaderText.Count) {
                    label.Text = label.Text + "\n" + columnSubHeaderText[i];
                }
                row.Children.Add(label, i, 0);
            }

            header.Children.Add(row);

            // The chevron is invisible but still takes layout space; with the same margins as the
            // visible chevron on linked rows, it keeps the header grid the same width as the row
            // grids so columns line up.
            if (hasLinks) {
                header.Orientation = StackOrientation.Horizontal;
                var image = ImageFactory.NavigationChevron();
                image.Margin = new Thickness(5, 0, 5, 0);
                image.Opacity = 0;
                header.Children.Add(image);
            }

            return header;
        }

        /// <summary>
        /// Builds one 60-unit-high row; the row's own cw overrides the table default, and each cell
        /// string is split on '*' into display text and an optional colour code.
        /// </summary>
        public static DynamicViews.DynamicDataTableViewRow GetDynamicDataTableViewRow(JsonViewDataTableViewRow json, IList<double> defaultColumnWidths = null, EventHandler handler = null) {
            var row = new DynamicViews.DynamicDataTableViewRow
            {
                HeightRequest = 60,
                Spacing = 0,
                Padding=new Thickness(10, 0)
            };

            var defColWidths = defaultColumnWidths;
            if (json.cw != null)
            {
                defColWidths = json.cw;
            }

            // The column count comes from this row's cells, so a row with fewer cells than the
            // header has fewer columns.
            var grid = GridRowForDataTableView(json.cd.Count, defColWidths, 60);
            for(int i=0;i<json.cd.Count;i++) {

                string icon = null;

                var stringEntry = json.cd[i];
                // Example: "12.5*G" shows "12.5" with the green icon; "12.5" or "12.5*x" shows a
                // plain label; any parts after the second are ignored.
                var arr = stringEntry.Split('*');
                var label = LabelFactory.GetLabel(arr[0], 16, Colors.textBlack, CustomFont.Helvetica_55_Roman);
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.VerticalOptions = LayoutOptions.FillAndExpand;

                if (arr.Length > 1)
                {
                    string colorCode = arr[1];
                    if (colorCode != null)
                    {
                        var cc = colorCode.ToLower();
                        if (cc == "g")
                        {
                            icon = "icon_hex_calsum_green.png";
                        }
                        else if (cc == "r")
                        {
                            icon = "icon_hex_calsum_red.png";
                        }
                        else if (cc == "y")
                        {
                            icon = "icon_hex_calsum_yellow.png";
                        }
                    }
                }

                // With an icon, the label is pushed to the end and the image to the start of a
                // horizontal stack, so text and icon meet near the middle of the cell.
                if (icon != null)
                {
                    StackLayout stack = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5
                    };
                    label.HorizontalOptions = LayoutOptions.EndAndExpand;
                    stack.Children.Add(label);
                    Image resizedImage = new Image()
                    {
                        Source = icon
                    };
                    resizedImage.HorizontalOptions = LayoutOptions.StartAndExpand;
                    stack.Children.Add(resizedImage);

                    grid.Children.Add(stack, i, 0);
                }
                else
                {
                    grid.Children.Add(label, i, 0);
                }

            }
            row.Children.Add(grid);

            // Linked rows switch to horizontal orientation so the chevron sits to the right of the
            // grid instead of below it.
            if (json.pid != null || json.cidv != null)
            {
                row.Orientation = StackOrientation.Horizontal;
                var image = ImageFactory.NavigationChevron();
                image.Margin = new Thickness(5, 0, 5, 0);
                row.Children.Add(image);
            }

            return row;
        }

        /// <summary>
        /// Returns a one-row grid with columnCount star-sized columns; a rowHeight of -1 means no
        /// height request is made.
        /// </summary>
        public static Grid GridRowForDataTableView(int columnCount, IList<double> columnWidths = null, int rowHeight = -1) {

            Grid resultGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            if (rowHeight != -1)
            {
                resultGrid.HeightRequest = rowHeight;
            }

            //SETS UP A ROW * COLUMN grid
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); //adds the row.

            //loops creating columns
            for (int i = 0; i < columnCount; i++)
            {
                // The default for each column is an equal 1/n share; star sizes are relative, so
                // only their ratio matters.
                double colWidth = (double)(1.0 / (double)columnCount);
                // Widths are applied by index, and missing entries fall back to 1/n: three columns
                // with widths [2] give stars 2, 0.333 and 0.333, so the first column takes about
                // 75% of the width.
                if (columnWidths != null && i < columnWidths.Count)
                {
                    colWidth = columnWidths[i];
                }
                var colDef = new ColumnDefinition
                {
                    Width = new GridLength(colWidth, GridUnitType.Star)
                };

                resultGrid.ColumnDefinitions.Add(colDef);
            }

            return resultGrid;
        }

        /// <summary>
        /// Wraps a bottom-style button in a container holding the refresh flag and control ID;
        /// ConfigureWithJSON receives both the container and the JSON so the button can work with
        /// them.
        /// </summary>
        public static StackLayout DynamicButtonView(JsonViewButtonView json)
        {
            DynamicView dynamicView = new DynamicView { RefreshPageAfterSendingData = json.r, ControlID = json.cid };

            var button = ButtonFactory.BottomButton(json.t, null);
            button.ConfigureWithJSON(dynamicView, json);
            button.Margin = new Thickness(20, 20, 20, 0);
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                button.Margin = new Thickness(150, 20, 150, 0);
            }

            dynamicView.Children.Add(button);
            // With ba set: "t" pins the button to the top, "c" centres the whole container rather
            // than the button, "cf" centres the button with expansion, and any other value puts it
            // at the bottom; a null ba leaves the options from BottomButton unchanged.
            if (json.ba != null)
            {
                var ba = json.ba.ToLower();
                if (ba == "t")
                {
                    button.VerticalOptions = LayoutOptions.StartAndExpand;
                }
                else if (ba == "c")
                {
                    dynamicView.VerticalOptions = LayoutOptions.Center;
                }
                else if (ba == "cf")
                {
                    button.VerticalOptions = LayoutOptions.CenterAndExpand;
                }
                else
                {
                    button.VerticalOptions = LayoutOptions.EndAndExpand;
                }
            }

            // Only "r" (red) and "g" (grey) change the background; other codes or null keep the
            // default colour.
            if (json.bc != null)
            {
                var bc = json.bc.ToLower();
                if (bc == "r")
                {
                    button.BackgroundColor = Colors.red;
                }
                else if (bc == "g")
                {
                    button.BackgroundColor = Colors.grey;
                }
            }

            return dynamicView;
        }

        /// <summary>
        /// Dispatches a JSON object to a builder by its "k" value; kind comparisons are
        /// case-sensitive, unlike the codes inside the builders, and the object is re-serialized to
        /// text and deserialized into the typed class. No handlers are passed, so every control
        /// uses its container's own handlers.
        /// </summary>
        public static Layout GetDynamicViewListItemWithJson(JObject item)
        {
            try
            {
                // A missing "k" makes GetValue return null and ToString throw, which the catch
                // below turns into an error cell.
                var type = item.GetValue("k").ToString();
                if (type == "inc_dec")
                {
                    return ViewFactory.DynamicIncDecView(JsonConvert.DeserializeObject<JsonViewListIncDec>(item.ToString()));
                }
                else if (type == "large_num_entry")
                {
                    return ViewFactory.DynamicLargeNumericEntryView(JsonConvert.DeserializeObject<JsonViewLargeNumericEntry>(item.ToString()));
                }
                else if (type == "slider")
                {
                    return ViewFactory.DynamicSliderView(JsonConvert.DeserializeObject<JsonViewSlider>(item.ToString()));
                }
                else if (type == "offset_slider")
                {
                    return ViewFactory.DynamicOffsetSliderView(JsonConvert.DeserializeObject<JsonViewOffsetSlider>(item.ToString()));
                }
                else if (type == "display_value")
                {
                    return ViewFactory.DynamicDisplayValueView(JsonConvert.DeserializeObject<JsonViewListDisplayValue>(item.ToString()));
                }
                else if (type == "icon_view")
                {
                    return ViewFactory.DynamicIconView(JsonConvert.DeserializeObject<JsonViewListIconView>(item.ToString()));
                }
                else if (type == "text_view")
                {
                    return ViewFactory.DynamicTextView(JsonConvert.DeserializeObject<JsonViewListTextView>(item.ToString()));
                }
                else if (type == "bullet_view")
                {
                    return ViewFactory.DynamicTextBulletsView(JsonConvert.DeserializeObject<JsonViewListTextBulletsView>(item.ToString()));
                }
                else if (type == "numbered_list")
                {
                    return ViewFactory.DynamicNumberedListView(JsonConvert.DeserializeObject<JsonViewListNumberedListView>(item.ToString()));
                }
                else if (type == "spacer_view")
                {
                    return ViewFactory.DynamicVerticalSpacerView(JsonConvert.DeserializeObject<JsonVerticalSpacerView>(item.ToString()));
                }
                else if (type == "button_view")
                {
                    return ViewFactory.DynamicButtonView(JsonConvert.DeserializeObject<JsonViewButtonView>(item.ToString()));
                }
                else if (type == "data_table") {
                    return ViewFactory.GetDynamicDataTableView(JsonConvert.DeserializeObject<JsonViewDataTableView>(item.ToString()));
                }
                else if (type == "control_list")
                {
                    // The cards are copied into a new List<JObject> so they can be passed to
                    // ListFactory.ControlList.
                    var controlListPage = JsonConvert.DeserializeObject<JsonControlListPage>(item.ToString());
                    List<JObject> cardList = new List<JObject>();
                    foreach (JObject card in controlListPage.cl)
                    {
                        cardList.Add(card);
                    }
                    return ListFactory.ControlList(cardList);
                }
                else if (type == "data_list")
                {
                    var dataListPage = JsonConvert.DeserializeObject<JsonDataListPage>(item.ToString());
                    return ListFactory.DataList(dataListPage.l);
                }
                else if (type == "event_details_view")
                {
                    // The event details view is constructed directly, with null as its second
                    // argument.
                    return new EventDetailsView(JsonConvert.DeserializeObject<JsonViewEventDetailsView>(item.ToString()), null);
                }
                else
                {
                    // An unrecognised kind returns a non-tappable cell naming that kind instead of
                    // throwing.
                    return CellFactory.ControlCell("Unknown View Type: " + type, null, false, null);
                    
                }
            }
            catch
            {
                // Any exception from parsing or building ends here; the message embeds the whole
                // JSON object as text, and a null item still produces a message because string
                // concatenation accepts null.
                return CellFactory.ControlCell("Unknown View: " + item, null, false, null);
            }
        }
    }
}
