using System;
using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects
{
    /// <summary>
    /// Fields shared by every page the unit sends. The short property names are the JSON keys
    /// themselves, so renaming one stops it from being filled.
    /// </summary>
    public class JsonBasePage : JsonBaseResponse
    {
        public string k { get; set; } //Key: unique name for page test comparisons
        public Dictionary<string,string> lt { get; set; } //LocalizableText: list of localizable string keys mapped to unlocalized strings
        public JsonHeaderData h { get; set; } //HeaderData: Text displayed at top of page
        public JsonFooterData fd { get; set; } //FooterData: Text displayed at bottom of page (each data pairing is displayed in an HStack, one Horizontal stack for each item in list "l"
        public string ft { get; set; } //FooterText: Text Displayed at bottom of screen to indicate this page can be scrolled if required - if included in page data, means the page can be scrolled, otherwise page is displayed at fixed size
        public JsonButton bb { get; set; } //BottomButton: This is a button to be displayed at the lower edge of the screen and contained within Footer Text (if Footer is present, those stack to the bottom). If bottom button has rq = true, the button is not hidden if in offline mode.
        public JsonTopRightButton trb {get;set;} //TopRightButton: This is the default button to be displayed at the upper right hand corner of the screen (if present). The k value corresponds to the icon for this button that the app should look up from it’s library of resources
        public Dictionary<string,string> skv {get;set;} //SetKeyValues: A simple dictionary of keys and values the app might want to save passed in with every json response regardless of command type
        public bool sec { get; set; } //SEC: Service Edit Control - true if control allows toggling between Viewing and Editing Service-Level settings
        public bool ror { get; set; } //ReceiveOnlyMode: true if unit is in Receive Only Mode in which certain controls are not allowed
        public string cid { get; set; } //CollectionId: if this item was cross referenced from another page, this shows the cid of that page anchor page and helps with some special cases where data needs to be matched to the cross referenced page without it having to continue loading pages into the stack as the user navigates between pages
        /// <summary>
        /// Held as a double, so 0, -1 and fractional rates all deserialize unchanged.
        /// </summary>
        public double rr { get; set; } //RefreshRate: if 0 none, -1, static pages do not have to be refreshed otherwise mobile app should periodically send "r": "true" to collect live view data without receiving the screen's full json page data
        public bool hbb { get; set; } //HideBackButton: true to hide back button on top left of screen to prevent cancelling out of displayed data
        public bool hcmb { get; set; } //HideCommandButton: true to hide any of the bottom buttons (unless rq = true)
        /// <summary>
        /// Same shape as a button's con, but applies to the page's command buttons.
        /// </summary>
        public JsonButtonConfirmation cmbcd { get; set; } //CommandButtonConfirmationData: controls the text shown in the confirmation message for when a non-cancellable command button is pressed:
    }

    public class JsonHeaderData{
        public string t { get; set; } //Title: string placed in header
    }

    public class JsonFooterData{
        public string fid { get; set; } //FooterId: a cached amount is displayed with checkmark
        /// <summary>
        /// A public field, not a property; Newtonsoft.Json fills public fields too, so it
        /// deserializes like the rest.
        /// </summary>
        public IList<JsonFooterDataItem> l;
    }

    public class JsonFooterDataItem{
        public string t { get; set; } //Title: string representing name of value
        public string v { get; set; } //Value: not sent - local value for TableVie
    }

    public class JsonButton{
        public string t { get; set; } //Title
        public bool d { get; set; } //Disabled
        /// <summary>
        /// Matching is by string equality of cid across pages.
        /// </summary>
        public string cid { get; set; } //ControlId: if this cid matches another page, the setting of the control link control matching this cid in another page will be updated to match the value here after the user selects from this page and navigates  back. Useful for Control Lists and Large Numeric Data Entries where the values for throttle and mod rate need to be reflected on the linked page
        public string cidv { get; set; } //CidValue: Value associated with control id
        public bool isb { get; set; } //IsSubMenu: Display the right hand Chevron to indicate the button opens a new full screen
        public string sm { get; set; } //SubMenu: Name of the submenu to display when this control is selected. This relates to the MenuKey attribute sent by the Galleza Loop API for available menu screens
        public bool inb { get; set; } //IgnoreNextBack: if true, ignore the back press and pop the page stack an additional time Normally used along with a cross referenced page where the page to be displayed needs to silently skip over a page in the page stack
        public string pid { get; set; } //PageId: String used to lookup local test data if a mapping is not present on the back-end for the control test
        public bool pidim { get; set; } //PageIdIsModal: Flag for if the link page should be displayed modally (with a translucent background).
        public string bpid { get; set; } //BackPageId: This is used to store the page ID of the page which launched this modal so that it can be properly returned to when the modal is dismissed.
        public bool ccm { get; set; } //CancelCommandMode: true - locks out other commands until this one completes
        /// <summary>
        /// Compared as strings, so the spelling must match one of the listed values exactly.
        /// </summary>
        public string bc { get; set; } //BackCommand: Delta to be performed after the result of this command is returned. Valid values= ”exit_modal”, “reset” or “page”
        public JsonButtonConfirmation con { get; set; } //ConfirmationData: controls the text shown in the confirmation message for when a non-cancellable command button is pressed:
    }

    public class JsonButtonConfirmation{
        public string t { get; set; } //title
        public string m { get; set; } //message
        public string a { get; set; } //confirmAction
        public string c { get; set; } //cancelAction
    }


    public class JsonTopRightButton{
        public string k { get; set; } //Key indicating action: chose from Menu, Help, Back
        /// <summary>
        /// Only meaningful when k selects the menu action.
        /// </summary>
        public string pid { get; set; } //if Key indicating action: chose from Menu, set the page id - this will be formatted similarly to
            //static pages but a new set of json servlets should be created on the back end to generate these pages

    }
}
