/*
 * Builds the rows of a control list in Xamarin.Forms, mostly from JSON item descriptions.
 * GetDynamicControlListItemWithJson reads an item's "k" field, deserializes the item into the
 * matching JsonControlList type and hands it to a Dynamic* builder. Each builder makes a dynamic
 * cell carrying the item's id and r flag and wires that cell's handlers to a plain control.
 * ControlCell then lays the control out as a label on the left and the control on the right.
 * Numeric and string entries sit in a rounded green frame, and group items recurse back into the
 * JSON dispatcher for their children. The class has no fields, so each call builds fresh views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;
using SelteTec.Classes;
using SelteTec.Constants;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories.Cells;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories.CellGroup;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SelteTec.UI.Factories.Segment;
using SelteTec.Data;

namespace SelteTec.UI.Factories
{
    /// <summary>
    /// Dynamic* methods take deserialized JSON items and copy their id and r into a dynamic cell.
    /// They pass that cell's handlers to the plain builders, which can also be called directly with
    /// literal values and handlers.
    /// </summary>
    public static class CellFactory
    {
        /// DYNAMIC ///////// DYNAMIC ///////// DYNAMIC ///////// DYNAMIC ///////// DYNAMIC ///////// DYNAMIC ///////// DYNAMIC

        public static StackLayout DynamicIntEntryCell(JsonControlListInt intData, string rightLabelText = null, EventHandler handler = null)
        {
            // The dynamic cell holds Min and Max and hosts the entry added below. Unlike the
            // switch and picker builders, this cell becomes the right-hand view of the row instead
            // of wrapping it, so the returned row is the ControlCell, not the dynamic cell.
            DynamicIntCell dynamicCell = new DynamicIntCell
            {
                ControlID = intData.id,
                RefreshPageAfterSendingData = intData.r,
                Orientation = StackOrientation.Horizontal,
                Min = intData.min,
                Max = intData.max
            };

            // Optional subscriber to the cell's ValueChanged; with null nothing is attached.
            if(handler != null)
            {
                dynamicCell.ValueChanged += handler;
            }

            // Integers pass 0 decimal places, so the width comes from the digits of max alone; the
            // entry starts with v as formatted by ToString.
            AddNumericEntryToCellContainer(dynamicCell, intData.v.ToString(), intData.max, 0, rightLabelText);

            return ControlCell(intData.t, dynamicCell);
        }

        public static StackLayout DynamicTemperatureEntryCell(JsonControlListTemperature tempData, EventHandler handler = null)
        {
            // Only a Celsius scale in the current user's unit setting gives °C; any other scale
            // value falls back to °F. The number itself is shown as received, with no conversion
            // here.
            string unit = "°F";
            if (User.Instance.currentUnit.temperatureScale == TemperatureScale.Celsius)
                unit = "°C";

            // tempData is passed where a JsonControlListInt is expected, so the temperature type
            // must derive from it; only the right-hand unit text differs from a plain int cell.
            return DynamicIntEntryCell(tempData, unit, handler);
        }

        /// <summary>
        /// The percentage, hours, minutes and seconds wrappers differ only in the fixed unit text
        /// they pass, and each JSON type is used as a JsonControlListInt.
        /// </summary>
        public static StackLayout DynamicPercentageEntryCell(JsonControlListPercentage percentageData, EventHandler handler = null)
        {
            return DynamicIntEntryCell(percentageData, "%", handler);
        }

        public static StackLayout DynamicHoursEntryCell(JsonControlListHours hoursData, EventHandler handler = null)
        {
            return DynamicIntEntryCell(hoursData, "hrs", handler);
        }

        public static StackLayout DynamicMinutesEntryCell(JsonControlListMinutes minutesData, EventHandler handler = null)
        {
            return DynamicIntEntryCell(minutesData, "min", handler);
        }

        public static StackLayout DynamicSecondsEntryCell(JsonControlListSeconds secondsData, EventHandler handler = null)
        {
            return DynamicIntEntryCell(secondsData, "sec", handler);
        }

        public static StackLayout DynamicIntCustomLabelEntryCell(JsonControlListIntCustomLabel intCustomData, EventHandler handler = null)
        {
            // vl supplies the unit text; a null vl gives the unlabelled layout, which also
            // switches on the three-character minimum width in NumericEntryCellWidth.
            return DynamicIntEntryCell(intCustomData, intCustomData.vl, handler);
        }

        public static StackLayout DynamicFloatEntryCell(JsonControlListFloat floatData, string rightLabelText = null)
        {
            // Same shape as the int cell, but dp decimal places are kept on the cell and used for
            // the entry width. There is no handler parameter, so nothing outside subscribes to
            // value changes here.
            DynamicFloatCell dynamicCell = new DynamicFloatCell
            {
                ControlID = floatData.id,
                RefreshPageAfterSendingData = floatData.r,
                Orientation = StackOrientation.Horizontal,
                Min = floatData.min,
                Max = floatData.max,
                DecimalPlaces = floatData.dp
            };

            // Each decimal place adds 14 to the width request computed by NumericEntryCellWidth.
            AddNumericEntryToCellContainer(dynamicCell, floatData.v.ToString(), floatData.max, floatData.dp, rightLabelText);

            return ControlCell(floatData.t, dynamicCell);
        }

        public static StackLayout DynamicVoltsEntryCell(JsonControlListVolts voltsData)
        {
            // Volts, milliamps and custom-label floats all reuse the float builder, changing only
            // the unit text.
            return DynamicFloatEntryCell(voltsData, "V");
        }

        public static StackLayout DynamicMilliampsEntryCell(JsonControlListMilliamps milliampsData)
        {
            return DynamicFloatEntryCell(milliampsData, "mA");
        }

        public static StackLayout DynamicFloatCustomLabelEntryCell(JsonControlListFloatCustomLabel floatCustomData)
        {
            return DynamicFloatEntryCell(floatCustomData, floatCustomData.vl);
        }

        /// <summary>
        /// Builds frame, then horizontal row, then entry plus optional unit label, and appends the
        /// frame to the container's children. The container must also implement
        /// IDynamicNumericCell: otherwise the as-cast gives null and the first event subscription
        /// throws.
        /// </summary>
        public static void AddNumericEntryToCellContainer(DynamicCell numericCellContainer, string initialValue, double maxValue, int decimalPlaces, string rightLabelText = null)
        {
            Frame dynamicCellFrame = RoundedGreenFrame();
            
            StackLayout aggregateControlsLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Margin = 0,
            };
            
            dynamicCellFrame.Content = aggregateControlsLayout;

            // Text is set in the initializer before any handler is attached, so the initial value
            // does not reach the cell's OnTextChanged.
            Entry dynamicEntry = new ASEntry
            {
                FontSize = 18,
                TextColor = Colors.textWhite,
                Text = initialValue,
                BackgroundColor = Color.Transparent,
                WidthRequest = NumericEntryCellWidth(maxValue, decimalPlaces, rightLabelText),
                HeightRequest = 38,
                FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Keyboard = Keyboard.Numeric
            };

            // Android asks for 40 instead of the 38 used elsewhere.
            if (Device.RuntimePlatform == Device.Android)
            {
                dynamicEntry.HeightRequest = 40;
            }

            // Focus start, every text change and focus loss all go to the cell; this method does
            // no parsing or range checking of the typed text itself.
            IDynamicNumericCell cell = numericCellContainer as IDynamicNumericCell;
            dynamicEntry.Focused += cell.OnTextEntryStarted;
            dynamicEntry.TextChanged += cell.OnTextChanged;
            dynamicEntry.Unfocused += cell.OnTextEntryCompleted;

            aggregateControlsLayout.Children.Add(dynamicEntry);

            // Margins depend on platform and on whether a unit label follows. iOS only shifts the
            // entry when a label is present (6 right, -2 bottom). Android always pulls the bottom
            // in by 5 and adds 3 on the right only for a label.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (rightLabelText != null)
                {
                    dynamicEntry.Margin = new Thickness(0, 0, 6, -2);
                }
            }
            else
            {
                if (rightLabelText != null)
                {
                    dynamicEntry.Margin = new Thickness(0, 0, 3, -5);
                }
                else
                {
                    dynamicEntry.Margin = new Thickness(0, 0, 0, -5);
                }

                aggregateControlsLayout.Margin = new Thickness(0, -2, 0, -1); // Makes android cell smaller
            }

            // With a unit label, the label follows the entry in the same row and the number starts
            // at the left; without one the number is centered in the frame.
            if (rightLabelText != null)
            {
                aggregateControlsLayout.Children.Add(LabelFactory.EntryRightLabel(rightLabelText));
                dynamicEntry.HorizontalTextAlignment = TextAlignment.Start;
            }
            else
            {
                dynamicEntry.HorizontalTextAlignment = TextAlignment.Center;
            }

            // The frame is appended after whatever the container already holds.
            numericCellContainer.Children.Add(dynamicCellFrame);
        }

        /// <summary>
        /// Estimates a width for the entry from the formatted maximum. Example: if
        /// FormattedFloat(100, 1) gives "100.0", iter is 5, minus 1 for decimals is 4, giving 56 +
        /// 14 = 70. The leading '1' takes off 6 for 64, and the 20 of padding gives 84.
        /// </summary>
        public static double NumericEntryCellWidth(double maxFloatValue, int decimalPlaces, string rightLabelText = null)
        {
            // Assuming each font-character is 14 wide
            string valueString = StringUtils.FormattedFloat(maxFloatValue, decimalPlaces);
            int iter = valueString.Length;

            // The three-character minimum applies only without a unit label. A value of "99" with
            // no label gives 3 * 14 + 20 = 62, while with a label it gives 2 * 14 + 20 = 48.
            if (iter < 3 && rightLabelText == null)
            {
                iter = 3;
            }

            // With decimals the length is cut by one, then every decimal place is added back at 14
            // each.
            if (decimalPlaces > 0)
            {
                iter--;
            }

            double retVal = (iter * 14);
            retVal += (decimalPlaces * 14);

            // A leading '1' is counted as narrower, trimming 6 from the estimate.
            if (valueString[0] == '1')
            {
                retVal -= 6;
            }

            return retVal + 20; // Left+Right padding value of 10+10px
        }

        public static StackLayout DynamicStringEntryCell(JsonControlListString stringData)
        {
            DynamicStringCell dynamicCell = new DynamicStringCell
            {
                ControlID = stringData.id,
                RefreshPageAfterSendingData = stringData.r
            };

            // The character limit is set on the cell before its entry exists.
            dynamicCell.SetMaxChars(stringData.max);

            Entry valueEntry = EntryForDynamicStringCell(dynamicCell);
            // Text is assigned after EntryForDynamicStringCell has attached OnTextChanged, so a
            // non-null initial value does pass through the cell's handler, unlike the numeric
            // entries.
            valueEntry.Text = stringData.v;

            // Only a true p masks the input; false or absent leaves it readable.
            if (stringData.p == true)
            {
                valueEntry.IsPassword = true;
            }

            return ControlCell(stringData.t, dynamicCell);
        }

        public static StackLayout DynamicIPAddressCell(JsonControlListIPAddress ipAddressData)
        {
            // DynamicIPAdressCell is passed where a DynamicStringCell is expected, so it shares
            // the string cell's text handlers; no character limit is set for it.
            DynamicIPAdressCell dynamicCell = new DynamicIPAdressCell
            {
                ControlID = ipAddressData.id,
                RefreshPageAfterSendingData = ipAddressData.r
            };

            Entry ipTextEntry = EntryForDynamicStringCell(dynamicCell);
            ipTextEntry.Text = ipAddressData.v;
            // Overrides the default keyboard chosen in EntryForDynamicStringCell.
            ipTextEntry.Keyboard = Keyboard.Numeric;

            return ControlCell(ipAddressData.t, dynamicCell);
        }

        /// <summary>
        /// Used by the string and IP cells. It builds the same green frame and row as the numeric
        /// entries but sizes the row rather than the entry. It attaches only the change and unfocus
        /// handlers, adds the frame to the cell and returns the entry so callers can set text,
        /// keyboard or password mode.
        /// </summary>
        public static Entry EntryForDynamicStringCell(DynamicStringCell dynamicCell)
        {
            Frame dynamicCellFrame = RoundedGreenFrame();

            StackLayout aggregateControlsLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Margin = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 38
            };

            dynamicCellFrame.Content = aggregateControlsLayout;

            // Android rows get 40 instead of 38, as with the numeric entries.
            if (Device.RuntimePlatform == Device.Android)
            {
                aggregateControlsLayout.HeightRequest = 40;
            }

            Entry valueEntry = new ASEntry
            {
                FontSize = 16,
                TextColor = Colors.textWhite,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = LabelFactory.CustomFontName(CustomFont.Helvetica_55_Roman),
                Keyboard = Keyboard.Default
            }; 


            // No Focused handler is wired here, unlike the numeric entries.
            valueEntry.TextChanged += dynamicCell.OnTextChanged;
            valueEntry.Unfocused += dynamicCell.OnTextEntryCompleted;
        
            aggregateControlsLayout.Children.Add(valueEntry);
            dynamicCell.Children.Add(dynamicCellFrame);

            return valueEntry;
        }

        public static StackLayout SwitchCell(string labelText, bool defaultValue = false, EventHandler<ToggledEventArgs> handler = null)
        {
            // IsToggled is set before Toggled is subscribed, so the default value does not raise
            // the handler. A null handler is allowed: adding a null delegate leaves the event
            // unchanged.
            Switch controlSwitch = new Switch
            {
                IsToggled = defaultValue
            };
            controlSwitch.Toggled += handler;

            StackLayout cell = ControlCell(labelText, controlSwitch);

            if (Device.RuntimePlatform == Device.Android)
            {
                // Android replaces ControlCell's right padding of 20 with 22.
                cell.Padding = new Thickness(25, 0, 22, 0);
            }

            return cell;
        }

        public static StackLayout DynamicSwitchCell(JsonControlListSwitch switchData)
        {
            DynamicSwitchCell dynamicCell = new DynamicSwitchCell
            {
                ControlID = switchData.id,
                RefreshPageAfterSendingData = switchData.r
            };

            // The switch row is nested inside the dynamic cell, which is what gets returned, and
            // OnSwitchValueChanged receives each toggle.
            StackLayout cell = SwitchCell(switchData.t, switchData.on, dynamicCell.OnSwitchValueChanged);
            dynamicCell.Children.Add(cell);

            return dynamicCell;
        }

        public static StackLayout PickerCell(string labelText, Dictionary<string, int> pickerItems, int selectedValue, EventHandler handler)
        {
            // HeightRequest matches the 38 used by the entry frames; the width is set below from
            // the item titles.
            ASPicker picker = new ASPicker
            {
                Title = "Pick",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 38
            };

            picker.SetPickerItems(pickerItems);

            // Keys become the visible items in the dictionary's enumeration order, and the longest
            // key length drives the width below.
            int maxSize = 0;
            foreach (string key in pickerItems.Keys)
            {
                picker.Items.Add(key);
                if (key.Length > maxSize)
                {
                    maxSize = key.Length;
                }
            }

            // Values enumerate in the same order as Keys, so the position of the first value equal
            // to selectedValue is the position of its title. If nothing matches, the first item is
            // selected; with duplicate values the earlier one wins.
            int selectedIndex = 0;
            int i = 0;
            foreach (int intVal in pickerItems.Values)
            {
                if(intVal == selectedValue)
                {
                    selectedIndex = i;
                    break;
                }
                i++;
            }

            picker.TextColor = Colors.textWhite;
            // SelectedIndex is set before the handler is subscribed, so building the row does not
            // raise SelectedIndexChanged.
            picker.SelectedIndex = selectedIndex;
            picker.SelectedIndexChanged += handler;

            // Width is a per-character estimate. For a longest title of 10 characters the scale is
            // 1.1, giving (22 + 85) * 1.1 = 117.7 on iOS and (22 + 95) * 1.1 = 128.7 elsewhere;
            // titles under 9 characters keep 1.0.
            double scalorValue = 1.0;
            
            if(maxSize >= 9)
            {
                scalorValue = 1.1;
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                picker.WidthRequest = (22 + maxSize * 8.5) * scalorValue;
                picker.BackgroundColor = Colors.green;
            }
            else
            {
                picker.WidthRequest = (22 + maxSize * 9.5) * scalorValue;
                picker.BackgroundColor = Color.Transparent;
            }

            return ControlCell(labelText, picker);
        }

        public static StackLayout DynamicPickerCell(JsonControlListPicker pickerData)
        {
            DynamicPickerCell dynamicPickerCell = new DynamicPickerCell
            {
                ControlID = pickerData.id,
                RefreshPageAfterSendingData = pickerData.r,
            };


            // Option titles t become keys and v their values. Dictionary.Add throws on a repeated
            // title, and when built through GetDynamicControlListItemWithJson that becomes an
            // "Unknown Item" row.
            Dictionary<string, int> whatever = new Dictionary<string, int>();
            foreach (JsonControlListOptionItem opt in pickerData.l)
            {
                whatever.Add(opt.t, opt.v);
            }

            StackLayout cell = PickerCell(pickerData.t, whatever, pickerData.v, dynamicPickerCell.OnPickerSelectedItem);

            // PickerCell returns only the row, so the picker is found again among the row's
            // children to attach the focus handlers; the loop stops at the first ASPicker.
            foreach(var element in cell.Children)
            {
                if (element is ASPicker)
                {
                    try
                    {
                        (element as ASPicker).Focused += dynamicPickerCell.OnPickerFocusStarted;
                        (element as ASPicker).Unfocused += dynamicPickerCell.OnPickerFocusEnded;
                        break;
                    }
                    catch { }
                }
            }

            dynamicPickerCell.Children.Add(cell);

            return dynamicPickerCell;
        }

        public static StackLayout DatePickerCell(string labelText, string defaultDate, EventHandler<DateChangedEventArgs> handler)
        {
            // This background is overwritten per platform just below.
            DatePicker datePicker = new ASDatePicker
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                HeightRequest = 38,
                WidthRequest = 110,
                TextColor = Colors.textWhite
            };

            if (Device.RuntimePlatform == Device.iOS)
            {
                datePicker.BackgroundColor = Colors.green;
            }
            else
            {
                datePicker.BackgroundColor = Color.Transparent;
            }

            // The date is read as MM/dd/yyyy, as it is sent, whatever the phone's culture. An empty
            // or unparseable date is ignored, and the picker keeps its default date.
            try
            {
                datePicker.Date = DateTime.Parse(defaultDate, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            // Subscribed after Date is set, so the initial date does not raise DateSelected.
            datePicker.DateSelected += handler;

            return ControlCell(labelText, datePicker);
        }

        public static StackLayout DynamicDatePickerCell(JsonControlListDate dateData)
        {
            DynamicDatePickerCell dynamicPickerCell = new DynamicDatePickerCell
            {
                ControlID = dateData.id,
                RefreshPageAfterSendingData = dateData.r
            };

            StackLayout cell = DatePickerCell(dateData.t, dateData.v, dynamicPickerCell.OnPickerSelectedItem);
            dynamicPickerCell.Children.Add(cell);

            return dynamicPickerCell;
        }

        public static StackLayout TimePickerCell(string labelText, string defaultTime, PropertyChangedEventHandler handler)
        {
            TimePicker timePicker = new ASTimePicker
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                HeightRequest = 38,
                WidthRequest = 100,
                TextColor = Colors.textWhite
            };

            if (Device.RuntimePlatform == Device.iOS)
            {
                timePicker.BackgroundColor = Colors.green;
            }
            else
            {
                timePicker.BackgroundColor = Color.Transparent;
            }

            try
            {
                // TimeSpan.Parse uses the current culture and accepts forms such as "14:30". Any
                // failure, including a null string, is swallowed and the picker keeps its default
                // time.
                timePicker.Time = TimeSpan.Parse(defaultTime);
            }
            catch
            {
            }

            // PropertyChanged fires for every bindable property of the picker, including layout
            // values such as Width, not only Time, so the handler must check the property name.
            // Attaching it last keeps the setup above from reaching it.
            timePicker.PropertyChanged += handler;

            return ControlCell(labelText, timePicker);
        }

        public static StackLayout DynamicTimePickerCell(JsonControlListTime timeData)
        {
            DynamicTimePickerCell dynamicPickerCell = new DynamicTimePickerCell
            {
                ControlID = timeData.id,
                RefreshPageAfterSendingData = timeData.r
            };

            StackLayout cell = TimePickerCell(timeData.t, timeData.v, dynamicPickerCell.OnPickerSelectedItem);
            dynamicPickerCell.Children.Add(cell);

            return dynamicPickerCell;
        }


        /// STATIC ///////// STATIC ///////// STATIC ///////// STATIC ///////// STATIC ///////// STATIC ///////// STATIC

        public static StackLayout DataCell(string labelText, string valueText, bool isSmall = false)
        {
            // isSmall switches both the value label style and, through ControlCell, the row height
            // (39 instead of 59); only the normal size gets the 4-unit right margin.
            if(!isSmall)
            {
                var valueLabel = LabelFactory.DataCellValueLabel(valueText);
                valueLabel.Margin = new Thickness(0, 0, 4, 0);

                return ControlCell(labelText, valueLabel);
            }
            else
            {
                var valueLabel = LabelFactory.ControlListValueSmallLabel(valueText);
                return ControlCell(labelText, valueLabel, true);
            }
        }

        public static StackLayout IgnitionSequenceCell(string labelText, string valueText, int imageID = -1)
        {
            Label valueLabel = LabelFactory.IgnitionSequenceCellValueLabel(valueText);
            valueLabel.Margin = new Thickness(0, 0, 4, 0);

            Image cellImage = null;

            // imageID 0 means no image. 2 gives EventHexIcon(1), and 3 gives the red X with a
            // 5-unit right margin. Any other value, including the default -1, gives
            // EventHexIcon(0).
            if(imageID != 0)
            {
                cellImage = ImageFactory.EventHexIcon(0);
                if (imageID == 2)
                {
                    cellImage = ImageFactory.EventHexIcon(1);
                }
                else if (imageID == 3)
                {
                    cellImage = ImageFactory.IgnitionSequenceErrorRedX(false);
                    cellImage.Margin = new Thickness(0, 0, 5, 0);
                }
            }

            return ControlCell(labelText, valueLabel, false, cellImage);
        }

        public static StackLayout ButtonEntryCell(string labelText, string valueText, EventHandler handler)
        {
            Button button = ButtonFactory.StringButton(valueText);
            button.Clicked += handler;

            return ControlCell(labelText, button);
        }


        /// NAV LINK ///////// NAV LINK ///////// NAV LINK ///////// NAV LINK ///////// NAV LINK ///////// NAV LINK ///////// NAV LINK

        public static StackLayout DynamicNavigationLinkHeader(JsonControlListLinkHeader headerData)
        {
            // th, vh and v2h become the row title and the two column headings.
            return NavigationLinkHeader(headerData.th, headerData.vh, headerData.v2h);
        }

        public static StackLayout DynamicNavigationLinkCell(JsonControlListLink linkData)
        {
            // LinkPageID and DeviceItemID are kept on the cell, and its TapGesture is handed to
            // the row so a tap anywhere on the row reaches the cell.
            DynamicLinkCell dynamicCell = new DynamicLinkCell
            {
                ControlID = linkData.id,
                RefreshPageAfterSendingData = linkData.r,
                LinkPageID = linkData.pid,
                DeviceItemID = linkData.did
            };

            StackLayout cell = NavigationLinkCell(linkData.t, linkData.v, dynamicCell.TapGesture, linkData.v2);
            dynamicCell.Children.Add(cell);

            return dynamicCell;
        }

        public static StackLayout NavigationLinkCell(string labelText, string valueText, IGestureRecognizer gestureRecognizer, string offsetString = null)
        {
            StackLayout aggregatedValueLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            // A null or empty value shows only the chevron, and then the offset is dropped too.
            if (!string.IsNullOrEmpty(valueText))
            {
                Label valueLabel = LabelFactory.NavigationValueLabel(valueText);
                aggregatedValueLayout.Children.Add(valueLabel);

                // The offset appears only beside a value, as a second centered column.
                if (!string.IsNullOrEmpty(offsetString))
                {
                    Label offsetLabel = LabelFactory.NavigationValueLabel(offsetString);
                    aggregatedValueLayout.Children.Add(offsetLabel);
                    offsetLabel.HorizontalTextAlignment = TextAlignment.Center;
                    valueLabel.HorizontalTextAlignment = TextAlignment.Center;
             
                    // These widths (60/50 on phones, 100/100 otherwise) are the same as in
                    // NavigationLinkHeader, so values line up under their headings.
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        valueLabel.WidthRequest = 60;
                        offsetLabel.WidthRequest = 50;
                    }
                    else
                    {
                        valueLabel.WidthRequest = 100;
                        offsetLabel.WidthRequest = 100;
                    }
                }
            }

            // The chevron is always the last item in the value area.
            aggregatedValueLayout.Children.Add(ImageFactory.NavigationChevron());

            StackLayout cell = ControlCell(labelText, aggregatedValueLayout);

            // The recognizer goes on the whole row, not only the chevron.
            cell.GestureRecognizers.Add(gestureRecognizer);

            return cell;
        }

        public static StackLayout NavigationLinkHeader(string textHeader, string valueHeaderText = null, string value2HeaderText = null)
        {
            // Holds the optional column headings; grey to match the row's final background.
            StackLayout genericContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Colors.grey
            };
            
            if (!string.IsNullOrEmpty(valueHeaderText))
            {
                Label valueHeaderLabel = LabelFactory.GetLabel(valueHeaderText, 15, Colors.textWhite, CustomFont.Helvetica_55_Roman);
                genericContainer.Children.Add(valueHeaderLabel);

                // A second heading is added only when the first exists, and it gets a 30-unit
                // right margin.
                if (!string.IsNullOrEmpty(value2HeaderText))
                {
                    Label value2HeaderLabel = LabelFactory.GetLabel(value2HeaderText, 15, Colors.textWhite, CustomFont.Helvetica_55_Roman);
                    genericContainer.Children.Add(value2HeaderLabel);

                    valueHeaderLabel.HorizontalTextAlignment = TextAlignment.Center;
                    value2HeaderLabel.HorizontalTextAlignment = TextAlignment.Center;

                    value2HeaderLabel.Margin = new Thickness(0, 0, 30, 0);

                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        valueHeaderLabel.WidthRequest = 60;
                        value2HeaderLabel.WidthRequest = 50;
                    }
                    else
                    {
                        valueHeaderLabel.WidthRequest = 100;
                        value2HeaderLabel.WidthRequest = 100;
                    }
                }
            }

            Label textHeaderLabel = LabelFactory.GetLabel(textHeader, 15, Colors.textWhite, CustomFont.Helvetica_55_Roman);
            
            // HeightRequest is 40, and the white background set here is replaced by grey once the
            // children are added.
            StackLayout cell = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 48 - 8,
                Padding = new Thickness(25, 10, 20, 0),
                BackgroundColor = Colors.white
            };

            cell.Children.Add(textHeaderLabel);
            cell.Children.Add(genericContainer);
            cell.BackgroundColor = Colors.grey; // Set last, so height stays same


            return cell;
        }

        ///// INC DEC //// INC DEC //// INC DEC //// INC DEC //// INC DEC //// INC DEC //// INC DEC //// INC DEC //// INC DEC //// INC 

        public static StackLayout DynamicIncDecCell(JsonControlListIntIncDec incDecData)
        {
            // Value is stored on the cell as well as passed to the view, so both start from the
            // same number.
            DynamicIncDecCell dynamicCell = new DynamicIncDecCell
            {
                ControlID = incDecData.id,
                RefreshPageAfterSendingData = incDecData.r,
                Min = incDecData.min,
                Max = incDecData.max,
                Value = incDecData.v
            };

            StackLayout cell = IncDecCell(incDecData.t, incDecData.min, incDecData.max, incDecData.v, dynamicCell.OnIncDecValueChanged);
            dynamicCell.Children.Add(cell);

            return dynamicCell;
        }

        public static StackLayout IncDecCell(string labelText, int min, int max, int value, EventHandler handler, 
                                                bool isLarge = false, string suffixChar = null)
        {
            // The range, the starting value, the size flag and the suffix come from the caller;
            // the remaining arguments are fixed as shown.
            IncDecView incDecView = new IncDecView();
            incDecView.SetValuesAndDraw(min, max, value, 0, isLarge, suffixChar, null, null, 60);
            incDecView.ValueChanged += handler;

            // Large mode skips ControlCell: the title sits above the control in a centered
            // vertical stack with black 18-point text, and the stack is returned without row
            // padding or height.
            if(isLarge)
            {
                StackLayout largeIncDecContainer = new StackLayout();
                largeIncDecContainer.HorizontalOptions = LayoutOptions.CenterAndExpand;

                Label bigLabelText = LabelFactory.GetLabel(labelText, 18, Colors.textBlack, CustomFont.Helvetica_55_Roman);
                bigLabelText.Margin = new Thickness(0, 10, 0, 0);
                bigLabelText.HorizontalOptions = LayoutOptions.CenterAndExpand;

                largeIncDecContainer.Children.Add(bigLabelText);
                largeIncDecContainer.Children.Add(incDecView);

                return largeIncDecContainer;
            }

            StackLayout cell = ControlCell(labelText, incDecView);
            // Right padding is narrowed from ControlCell's 20 to 10.
            cell.Padding = new Thickness(25, 0, 10, 0);

            return cell;
        }

        ///// SEG COTL //// SEG COTL //// SEG COTL //// SEG COTL //// SEG COTL //// SEG COTL //// SEG COTL //// SEG COTL //// SEG COTL

        public static StackLayout DynamicSegmentCell(JsonControlListSegmentedController segData, bool useIconImages = false)
        {
            // Same title-to-value dictionary as the picker, so a repeated title throws here as
            // well.
            Dictionary<string, int> whatever = new Dictionary<string, int>();
            foreach (JsonControlListOptionItem opt in segData.l)
            {
                whatever.Add(opt.t, opt.v);
            }

            DynamicSegmentCell dynamicCell = new DynamicSegmentCell
            {
                ControlID = segData.id,
                RefreshPageAfterSendingData = segData.r,
                Value = segData.v
            };

            StackLayout cell = SegmentCell(segData.t, whatever, segData.v, dynamicCell.OnSegmentValueChanged, useIconImages);
            dynamicCell.Children.Add(cell);

            return dynamicCell;
        }

        public static StackLayout SegmentCell(string labelText, Dictionary<string, int> segDict, int selectedValue, EventHandler handler, bool useIconImages = false)
        {
            SegmentView segment = new SegmentView();
            // labelText goes to the segment view as well as to the row title.
            segment.SetValuesAndDraw(segDict, selectedValue, labelText, useIconImages);
            segment.ValueChanged += handler;

            return ControlCell(labelText, segment);
        }

        public static StackLayout DynamicSwingSegmentCell(JsonControlListSegmentedController segData)
        {
            // The swing variants only turn on icon images.
            return DynamicSegmentCell(segData, true);
        }

        public static StackLayout SwingSegmentCell(string labelText, Dictionary<string, int> segDict, int selectedValue, EventHandler handler)
        {
            return SegmentCell(labelText, segDict, selectedValue, handler, true);
        }

        ///// CELL GROUP //// CELL GROUP //// CELL GROUP //// CELL GROUP //// CELL GROUP //// CELL GROUP //// CELL GROUP 

        public static StackLayout DynamicCellGroupCell(JsonControlListGroup groupData, string groupItemsJson)
        {
            // Children are collected here. Parsing stops at the first failure, but the cells
            // already built are kept.
            IList<StackLayout> cells = new List<StackLayout>();

            try
            {
                // Each array element must be a JSON object; a non-object fails the cast and ends
                // the loop. Every element goes through GetDynamicControlListItemWithJson, so a
                // group can hold any item type, another group included.
                foreach (JToken item in JArray.Parse(groupItemsJson))
                {
                    JObject jsonItem = (JObject)item;
                    cells.Add(GetDynamicControlListItemWithJson(jsonItem));
                }
            }
            catch { }

            // Value starts from on, the same flag that sets the view's initial state.
            DynamicCellGroupCell dynamicCell = new DynamicCellGroupCell
            {
                ControlID = groupData.id,
                RefreshPageAfterSendingData = groupData.r,
                Value = groupData.on
            };

            StackLayout cell = CellGroupCell(groupData.t, cells, groupData.on, dynamicCell.OnValueChanged);
            dynamicCell.Children.Add(cell);

            return dynamicCell;
        }

        /// <summary>
        /// Returns the CellGroupView itself as the row; it is not wrapped by ControlCell.
        /// </summary>
        public static StackLayout CellGroupCell(string labelText, IList<StackLayout> controlItems, bool initialValue, EventHandler handler)
        {
            CellGroupView view = new CellGroupView();
            view.ConfigureWithContent(labelText, controlItems, initialValue);
            view.ValueChanged += handler;
            return view;
        }

        /// SHARED

        public static StackLayout ControlCell(string labelText, View rightView = null, 
                                                bool isSmall = false, Image rightValueImage = null)
        {
            // A missing right view becomes an empty StackLayout, so the row always has a label and
            // a right view before any image.
            if (rightView == null)
            {
                rightView = new StackLayout();
            }

            Label leftLabel;

            if (!isSmall)
            {
                leftLabel = LabelFactory.ControlListLabel(labelText);
            }
            else
            {
                leftLabel = LabelFactory.ControlListSmallLabel(labelText);
            }

            if (rightView != null)
            {
                try
                {
                    // EndAndExpand pushes the right view to the row's right edge, taking the width
                    // the label leaves.
                    rightView.HorizontalOptions = LayoutOptions.EndAndExpand;
                    rightView.VerticalOptions = LayoutOptions.Center;
                }
                catch { }
            }

            // Normal rows are 59 tall, small rows 39.
            float height = 59;
            if (isSmall)
            {
                height = 39;
            }

            // Left padding 25, right 20; SwitchCell on Android and IncDecCell overwrite this
            // padding afterwards.
            StackLayout cell = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = height,
                Padding = new Thickness(25, 0, 20, 0),
                BackgroundColor = Colors.white
            };

            cell.Children.Add(leftLabel);
            cell.Children.Add(rightView);

            if (rightValueImage != null)
            {
                // The image goes after the right view, at the far right of the row.
                cell.Children.Add(rightValueImage);
            }

            return cell;
        }

        public static Xamarin.Forms.Frame RoundedGreenFrame()
        {
            // Shared by the numeric and string entries: green, corner radius 10, no shadow,
            // padding or margin, so the inner layout decides the size.
            return new Frame
            {
                CornerRadius = 10,
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                Opacity = 100,
                BackgroundColor = Colors.green
            };
        }

        public static BoxView CellDivider(bool isVerticalLine = false)
        {
            // A 1-unit-high line by default, or a 1-unit-wide line with isVerticalLine.
            if (!isVerticalLine)
            {
                return new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Colors.cellDivider
                };
            }
            else
            {
                return new BoxView
                {
                    WidthRequest = 1,
                    BackgroundColor = Colors.cellDivider
                };
            }
        }

        public static BoxView GroupedCellDivider()
        {
            BoxView divider = CellDivider();
            // Indented by 20 on the left only.
            divider.Margin = new Thickness(20, 0, 0, 0);
            return divider;
        }

        public static StackLayout BottomSpacer()
        {
            // A 48-unit transparent block whose first child, a 12-unit strip in the divider
            // colour, sits at its top.
            StackLayout spacer = new StackLayout
            {
                HeightRequest = 48,
                BackgroundColor = Color.Transparent
            };

            spacer.Children.Add(new BoxView
            {
                HeightRequest = 12,
                BackgroundColor = Colors.cellDivider
            });

            return spacer;
        }

        /// <summary>
        /// Builds one row from one JSON item by dispatching on the string in "k", deserializing the
        /// whole item again into the matching type and calling its builder. Any exception, a
        /// missing "k" included, ends in an "Unknown Item" row showing the item's JSON, so callers
        /// always get a row back.
        /// </summary>
        public static StackLayout GetDynamicControlListItemWithJson(JObject item)
        {
            try
            {
                // A missing "k" makes GetValue return null and ToString throw, which lands in the
                // outer catch.
                string itemType = item.GetValue("k").ToString();

                StackLayout returnedItem = null;

                // Matching is exact and case-sensitive; the first equal string decides the branch.
                if (itemType == "switch")
                {
                    JsonControlListSwitch jsonValue = JsonConvert.DeserializeObject<JsonControlListSwitch>(item.ToString());
                    returnedItem = CellFactory.DynamicSwitchCell(jsonValue);
                }
                else if (itemType == "picker")
                {
                    JsonControlListPicker jsonValue = JsonConvert.DeserializeObject<JsonControlListPicker>(item.ToString());
                    returnedItem = CellFactory.DynamicPickerCell(jsonValue);
                }
                else if (itemType == "static_string")
                {
                    // static_string builds a plain DataCell with no dynamic cell, so it carries no
                    // id and no handler.
                    JsonControlListStaticString jsonValue = JsonConvert.DeserializeObject<JsonControlListStaticString>(item.ToString());
                    returnedItem = CellFactory.DataCell(jsonValue.t, jsonValue.v);
                }
                else if (itemType == "int")
                {
                    JsonControlListInt jsonValue = JsonConvert.DeserializeObject<JsonControlListInt>(item.ToString());
                    returnedItem = CellFactory.DynamicIntEntryCell(jsonValue);
                }
                else if (itemType == "ip_address")
                {
                    JsonControlListIPAddress jsonValue = JsonConvert.DeserializeObject<JsonControlListIPAddress>(item.ToString());
                    returnedItem = CellFactory.DynamicIPAddressCell(jsonValue);
                }
                else if (itemType == "temperature")
                {
                    JsonControlListTemperature jsonValue = JsonConvert.DeserializeObject<JsonControlListTemperature>(item.ToString());
                    returnedItem = CellFactory.DynamicTemperatureEntryCell(jsonValue);
                }
                else if (itemType == "percentage")
                {
                    JsonControlListPercentage jsonValue = JsonConvert.DeserializeObject<JsonControlListPercentage>(item.ToString());
                    returnedItem = CellFactory.DynamicPercentageEntryCell(jsonValue);
                }
                else if (itemType == "hours")
                {
                    JsonControlListHours jsonValue = JsonConvert.DeserializeObject<JsonControlListHours>(item.ToString());
                    returnedItem = CellFactory.DynamicHoursEntryCell(jsonValue);
                }
                else if (itemType == "minutes")
                {
                    JsonControlListMinutes jsonValue = JsonConvert.DeserializeObject<JsonControlListMinutes>(item.ToString());
                    returnedItem = CellFactory.DynamicMinutesEntryCell(jsonValue);
                }
                else if (itemType == "seconds")
                {
                    JsonControlListSeconds jsonValue = JsonConvert.DeserializeObject<JsonControlListSeconds>(item.ToString());
                    returnedItem = CellFactory.DynamicSecondsEntryCell(jsonValue);
                }
                else if (itemType == "int_custom")
                {
                    JsonControlListIntCustomLabel jsonValue = JsonConvert.DeserializeObject<JsonControlListIntCustomLabel>(item.ToString());
                    returnedItem = CellFactory.DynamicIntCustomLabelEntryCell(jsonValue);
                }
                else if (itemType == "float")
                {
                    JsonControlListFloat jsonValue = JsonConvert.DeserializeObject<JsonControlListFloat>(item.ToString());
                    returnedItem = CellFactory.DynamicFloatEntryCell(jsonValue);
                }
                else if (itemType == "volts")
                {
                    JsonControlListVolts jsonValue = JsonConvert.DeserializeObject<JsonControlListVolts>(item.ToString());
                    returnedItem = CellFactory.DynamicVoltsEntryCell(jsonValue);
                }
                else if (itemType == "milliamps")
                {
                    JsonControlListMilliamps jsonValue = JsonConvert.DeserializeObject<JsonControlListMilliamps>(item.ToString());
                    returnedItem = CellFactory.DynamicMilliampsEntryCell(jsonValue);
                }
                else if (itemType == "float_custom")
                {
                    JsonControlListFloatCustomLabel jsonValue = JsonConvert.DeserializeObject<JsonControlListFloatCustomLabel>(item.ToString());
                    returnedItem = CellFactory.DynamicFloatCustomLabelEntryCell(jsonValue);
                }
                else if (itemType == "string")
                {
                    JsonControlListString jsonValue = JsonConvert.DeserializeObject<JsonControlListString>(item.ToString());
                    returnedItem = CellFactory.DynamicStringEntryCell(jsonValue);
                }
                else if (itemType == "link_header")
                {
                    JsonControlListLinkHeader jsonValue = JsonConvert.DeserializeObject<JsonControlListLinkHeader>(item.ToString());
                    returnedItem = CellFactory.DynamicNavigationLinkHeader(jsonValue);
                }
                else if (itemType == "link")
                {
                    JsonControlListLink jsonValue = JsonConvert.DeserializeObject<JsonControlListLink>(item.ToString());
                    returnedItem = CellFactory.DynamicNavigationLinkCell(jsonValue);
                }
                else if (itemType == "int_inc_dec")
                {
                    JsonControlListIntIncDec jsonValue = JsonConvert.DeserializeObject<JsonControlListIntIncDec>(item.ToString());
                    returnedItem = CellFactory.DynamicIncDecCell(jsonValue);
                }
                else if (itemType == "date")
                {
                    JsonControlListDate jsonValue = JsonConvert.DeserializeObject<JsonControlListDate>(item.ToString());
                    returnedItem = CellFactory.DynamicDatePickerCell(jsonValue);
                }
                else if (itemType == "time")
                {
                    JsonControlListTime jsonValue = JsonConvert.DeserializeObject<JsonControlListTime>(item.ToString());
                    returnedItem = CellFactory.DynamicTimePickerCell(jsonValue);
                }
                else if (itemType == "segmented")
                {
                    // segmented and segmented_swing share one JSON shape; only the icon flag
                    // differs.
                    JsonControlListSegmentedController jsonValue = JsonConvert.DeserializeObject<JsonControlListSegmentedController>(item.ToString());
                    returnedItem = CellFactory.DynamicSegmentCell(jsonValue);
                }
                else if (itemType == "segmented_swing")
                {
                    JsonControlListSegmentedController jsonValue = JsonConvert.DeserializeObject<JsonControlListSegmentedController>(item.ToString());
                    returnedItem = CellFactory.DynamicSwingSegmentCell(jsonValue);
                }
                else if (itemType == "group")
                {
                    // The group is deserialized for its header fields, and its "l" array is passed
                    // on as raw JSON text so each child is dispatched by its own "k".
                    JsonControlListGroup jsonValue = JsonConvert.DeserializeObject<JsonControlListGroup>(item.ToString());

                    try
                    {
                        // A missing "l" throws here and returns the error row at once, skipping
                        // the disabled check below.
                        string jsonGroupItems = item.GetValue("l").ToString();
                        returnedItem = CellFactory.DynamicCellGroupCell(jsonValue, jsonGroupItems);
                    }
                    catch
                    {
                        return CellFactory.ControlCell("Couldn't parse group items");
                    }
                }

                // returnedItem is still null only when "k" matched no branch.
                if (returnedItem != null)
                {
                    // The item is deserialized once more into the base type just to read the
                    // shared d flag.
                    JsonControlListItemBase debugItem = JsonConvert.DeserializeObject<JsonControlListItemBase>(item.ToString());

                    // d = disabled
                    if (debugItem.d == true)
                    {
                        // Disabled rows stay visible at a quarter opacity but stop taking input.
                        returnedItem.IsEnabled = false;
                        returnedItem.Opacity = 0.25;
                    }

                    return returnedItem;
                }

                // An unmatched type gives a visible placeholder row naming the type, instead of an
                // exception.
                return CellFactory.ControlCell("Unknown Item Type: " + itemType);
            }
            catch
            {
                // The row text includes the item's JSON, so a malformed item is shown as it
                // arrived.
                return CellFactory.ControlCell("Unknown Item: " + item);
            }
        }
    }

}
