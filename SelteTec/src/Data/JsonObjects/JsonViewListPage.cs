using System;
using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects
{
    /// <summary>
    /// vl holds object for the same reason as cl: each entry's k decides which view type it
    /// becomes. vs is the spacing between entries.
    /// </summary>
    public class JsonViewListPage : JsonBasePage{
        public IList<object> vl {get;set;} //ViewList
        public string va {get;set;} //viewAlignment:
        public int vs {get;set;} //viewSpacing: Spacing between successvie controls in the included view list

    }

    /// <summary>
    /// Base for view entries; id, k and r mean the same as on control list items.
    /// </summary>
    public class JsonViewListItemBase{
        public string id { get; set; } //ControlId: sent back as cid when user changes the control to identify the control
        public string k { get; set; } //Key: type of control, such as check_box, slider, horizontal radio_selection, vertical_selection, ip_address_control, password_field, numeric_string_input, temperature_control, group_toggle_header, group_collapsed etc. the app will reference a API which will explain each control type
        public bool r { get; set; } //Refresh: when user makes the change, this flag should be passed back with the command as a “true” to indicate there is are associated changes on the physical HW (for example digital ref gas pressure changes after throttle position changes)
    }

    public class JsonViewListIncDec  : JsonViewListItemBase{
        public string tlt { get; set; } //testLabelText
        public string blt { get; set; } //buttonLabelText
        public double min { get; set; } //minimumValue
        public double max { get; set; } //maximumValue
        public double v { get; set; } //currentNumericValue
        public int dp { get; set; } //displayPrecision
        public string rc { get; set; } //refreshCommand
    }

    public class JsonViewLargeNumericEntry  : JsonViewListItemBase{
        public string tlt { get; set; } //testLabelText
        public string blt { get; set; } //buttonLabelText
        public double min { get; set; } //minimumValue
        public double max { get; set; } //maximumValue
        public double v { get; set; } //currentNumericValue
        public int dp { get; set; } //displayPrecision

    }

    public class JsonViewOffsetSlider : JsonViewListItemBase{
        public string tlt { get; set; } //testLabelText
        /// <summary>
        /// Worked example: v = 1.5 and vr = 4 give integerValue 15 and midPoint 20, so position is
        /// -5.
        /// </summary>
        public double vr { get; set; } //range in which value slider can move left or right from the neutral position...double integerValue = (double)(currentNumericValue * 10);midPoint = (double)((double)range / 2.0) * (double)10;position = integerValue - midPoint;
        public double v { get; set; } //currentNumericValue
        public int dp { get; set; } //displayPrecision
        public string rc { get; set; } //refreshCommand

    }

    public class JsonViewSlider : JsonViewListItemBase{
        public string tlt { get; set; } //testLabelText
        public double min { get; set; } //minimumValue
        public double max { get; set; } //maximumValue
        public double v { get; set; } //currentNumericValue
        public int dp { get; set; } //displayPrecision
        public string rc { get; set; } //refreshCommand
    }

    public class JsonViewListDisplayValue : JsonViewListItemBase{
        public string tlt { get; set; } //testLabelText
        public string blt { get; set; } //buttonLabelText
        public string v { get; set; } //value: display string
        public string ts { get; set; } //textStyle: same as textView
        public bool ip { get; set; } //italicizedPartial: as indicated in spec
    }

    public class JsonViewListIconView : JsonViewListItemBase{
        public string iid { get; set; } //iconId: string matching until of the icon in our resources
    }

    public class JsonViewListTextView : JsonViewListItemBase{
        public string v { get; set; } //value: string to display
        public string ta { get; set; } //textAlignment: built in CSS value such as centered, right, left
        public string ts { get; set; } //textStyle: built in CSS themes, converted by mobile device for display
    }

    public class JsonViewListTextBulletsView : JsonViewListItemBase{
        public IList<string> bl { get; set; } //bulletList: list of strings to be wrapped onto a bullet list
    }

    public class JsonViewListNumberedListView : JsonViewListItemBase{
        public IList<string> nl { get; set; } //bulletList: list of strings to use to generate a numbered list
    }

    public class JsonVerticalSpacerView : JsonViewListItemBase{
        public int h { get; set; } //height in points
    }

    /// <summary>
    /// Derives from JsonButton rather than JsonViewListItemBase, so it carries the button
    /// navigation fields plus its own id, k and r.
    /// </summary>
    public class JsonViewButtonView : JsonButton{
        public string id { get; set; } //ControlId: sent back as cid when user changes the control to identify the control
        public string k { get; set; } //Key: type of control, such as check_box, slider, horizontal radio_selection, vertical_selection, ip_address_control, password_field, numeric_string_input, temperature_control, group_toggle_header, group_collapsed etc. the app will reference a API which will explain each control type
        public bool r { get; set; } //Refresh: when user makes the change, this flag should be passed back with the command as a “true” to indicate there is are associated changes on the physical HW (for example digital ref gas pressure changes after throttle position changes)
        public string ba { get; set; } //buttonAlignment
    }

    public class JsonViewDataTableView : JsonViewListItemBase{
        /// <summary>
        /// Relative widths: {1, 2} makes the second column twice as wide as the first.
        /// </summary>
        public IList<double> cw { get; set; } //columnWidths: list of relative column widths to size the table to
        public IList<string> cht { get; set; } //columnHeaderText: list of column headers
        public IList<string> csht { get; set; } //columnSubheaderText: list of subheaders displayed under the column headers, can be null
        public IList<JsonViewDataTableViewRow> rd { get; set; } //rowData: list of data for each row (one entry per row
        public string cid { get; set; } //ClickListener: link page that the control should act as a button for when the user views the data
    }

    public class JsonViewDataTableViewRow {
        public IList<string> cd { get; set; } //columnData: list of data for the values in that row, displayed as strings
        /// <summary>
        /// Row-level widths, kept alongside the table-level cw.
        /// </summary>
        public IList<double> cw { get; set; } //columnWidths: list of relative column widths to size the table to
        public string pid { get; set; } //PageId: local page id to go to if the overall table has button functionality
        public string did { get; set; } //DataId: data id - cross reference stored page data pass the row selection should it be a button
        public string cidv { get; set; } //cidValue: passed cid value to convert into the control_ savable by mobile apps
    }

    /// <summary>
    /// Not derived from JsonViewListItemBase, so it has no id, k or r.
    /// </summary>
    public class JsonViewEventDetailsView{
        public int eid { get; set; } //eventId
        public int fc { get; set; } //faultCode
        public string dtt { get; set; } //DateTime event occured
        public string et { get; set; } //title of event
        public string ed { get; set; } //description of event + details
        public string sfbt { get; set; } //button text
    }

    /// <summary>
    /// The start and end coordinates are doubles that bound where the image is placed.
    /// </summary>
    public class JsonViewEventDetailsImageView{
        public string img { get; set; } //image
        public double xs { get; set; } //xStart
        public double ys { get; set; } //yStart
        public double xe { get; set; } //xEnd
        public double ye { get; set; } //yEnd
    }
}
