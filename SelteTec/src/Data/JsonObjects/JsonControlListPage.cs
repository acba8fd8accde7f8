using System;
using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects
{
    /// <summary>
    /// cl holds object because item types differ by k. Each entry has to be converted to the
    /// matching JsonControlListItemBase subclass after its k is read.
    /// </summary>
    public class JsonControlListPage : JsonBasePage
    {
        public IList<object> cl {get;set;} //ControlList each item in the list will be defined by its “k” parameter (key), note: a variety of control lists are possible and may need to be built into the XMLPage Renderer such as: switch_list, heat_cool_list, voice_alert_list, boost_setup_list, etc.
    }

    /// <summary>
    /// id goes back as cid in set_control commands.
    /// </summary>
    public class JsonControlListItemBase{
        public string id {get;set;} //ControlId: sent back as cid when user changes the control to identify the control
        public string k {get;set;} //Key: type of control, such as check_box, slider, horizontal radio_selection, vertical_selection, ip_address_control, password_field, numeric_string_input, temperature_control, group_toggle_header, group_collapsed etc. the app will reference a API which will explain each control type
        public string t {get;set;} //Title: text label for the control
        /// <summary>
        /// When true, the command for a change should carry "r": "true", which
        /// SendJsonControlCommand adds when asked.
        /// </summary>
        public bool r {get;set;} //Refresh: when user makes the change, this flag should be passed back with the command as a “true” to indicate there is are associated changes on the physical HW (for example digital ref gas pressure changes after throttle position changes)
        public bool d {get;set;} //Disabled: true to grey out control and prevent editing
    }

    public class JsonControlListSwitch : JsonControlListItemBase{
        public bool on {get;set;} //Value True = on, False = Off (Default = Off)
    }

    public class JsonControlListGroup : JsonControlListSwitch{
        /// <summary>
        /// Children are typed as the base class, so fields that only exist on a subclass are not
        /// kept for them by plain deserialization.
        /// </summary>
        public IList<JsonControlListItemBase> l {get;set;} //List List of lower level controls to place under the group header within a collapsed section. A group parent acts like a switch, for example, if the parent of a ClippingProtectFilter is true, all the same sub controls will show active offOn = true, exclusive of each other
    }

    public class JsonControlListInt : JsonControlListItemBase{
        public int min {get;set;} //Minimum numerical value for this control
        /// <summary>
        /// Defaults are not applied here: a missing min or max deserializes as 0.
        /// </summary>
        public int max {get;set;} //Maximum numerical value for this control - if max value not sent, default = 100
        public int v {get;set;} //Value the value associated with the current control state
    }

    public class JsonControlListIntIncDec : JsonControlListInt {

    }
    public class JsonControlListTemperature : JsonControlListInt {
        //Temperatures should be integered per current requirements
    }

    public class JsonControlListPercentage : JsonControlListInt{
        //Throttled Speed Buffer percentages can be up to 1% or greater depending on the dead zone required. For this app, we should support a dropdown control with values 0 - 10 default = 0 to reduce repeated cycling.
    }

    public class JsonControlListHours : JsonControlListInt{
        //New Hour and Min and Sec Controls. These controls do not need to be filtered for correct # of digits for sec and min.
    }

    public class JsonControlListMinutes : JsonControlListInt{

    }

    public class JsonControlListSeconds : JsonControlListInt{

    }

    public class JsonControlListIntCustomLabel : JsonControlListInt{
        public string vl {get;set;} //ValueLabel A custom value label we want to display with this control hint. For example the label here may have a context specific label denoting a value is disabled when a certain value is reached or the value may be a special limit that we wish to display with the chart. If this label is not included, the app will just display the Int value itself as the choice
    }

    public class JsonControlListFloat : JsonControlListItemBase{
        public float min {get;set;} //Min minimum float value this control will allow
        public float max {get;set;} //Max maximum float value this control will allow
        public float v {get;set;} //Value current float value
        /// <summary>
        /// A missing dp deserializes as 0, so the default of 2 has to be applied where the value is
        /// displayed.
        /// </summary>
        public int dp {get;set;} //DecimalPoint if this parameteris not present, default is 2. App should use this # to determine how many decimal points to display with the Value
    }

    public class JsonControlListVolts : JsonControlListFloat{

    }

    public class JsonControlListMilliamps : JsonControlListFloat{
        //for spark calibration array: controls min max of .1 increments should be sent here
    }

    public class JsonControlListFloatCustomLabel : JsonControlListFloat{
        public string vl {get;set;} //  ValueLabel displayed string for specific control cases where we do not want to display the value - i.e. percent-open for the mod rate when set to  “Automatic”
    }

    public class JsonControlListString : JsonControlListItemBase{
        public string v {get;set;} //Value current value represented in string form
        public int max {get;set;} //max length for string entry
        public bool p {get;set;} //Password if this value is true, the keyboard should appear then
    }

    public class JsonControlListIPAddress : JsonControlListString{

        /// <summary>
        /// The constructor default stays when the JSON omits max. 15 fits a dotted address such as
        /// 255.255.255.255.
        /// </summary>
        public JsonControlListIPAddress(){
            this.max = 15;
        }
    }

    public class JsonControlListDate : JsonControlListString{
        /// <summary>
        /// Default max of 40 unless the JSON sends max.
        /// </summary>
        public JsonControlListDate(){
            this.max = 40;
        }

    }

    public class JsonControlListTime : JsonControlListString{
        /// <summary>
        /// Default max of 5, enough for "HH:mm" such as "23:59".
        /// </summary>
        public JsonControlListTime(){
            this.max = 5;
        }
    }

    public class JsonControlListStaticString : JsonControlListString{

    }

    public class JsonControlListLink  : JsonControlListItemBase{
        public string pid {get;set;} //pageId if null, default to local page file with the same cid as the control id
        public string did {get;set;} //dataId if data is set to null, it indicates that the page for this control will have its own unique array of data - else we want to use the static data setting for this cid which will be loaded when application opens [Note: for large numeric data entry, we want to set both the Control Link control Id = throttle vs mod rate so that the 2 will be linked
        public string v {get;set;} //value Primary value
        public string v2 {get;set;} //value2 secondary value such as control value for the throttle and mod rate cases. value2 is sent if the appropriate conditions are met such as high altitude mode enabled etc.
    }

    public class JsonControlListLinkHeader  : JsonControlListItemBase{
        public string th {get;set;} //title_header
        public string vh {get;set;} //value_header
        public string v2h {get;set;} //value2_header
    }

    public class JsonControlListOption : JsonControlListItemBase{
        public int v {get;set;} //value value corresponding to the selected user option (it is defined as an option here because some calculations may need to occur in menu page or elsewhere)
        public IList<JsonControlListOptionItem> l {get;set;}
    }

    /// <summary>
    /// One option: t is shown to the user and v is the number that goes with it.
    /// </summary>
    public class JsonControlListOptionItem{
        public string t {get;set;}
        public int v {get;set;}
    }

    public class JsonControlListKbps : JsonControlListOption{

    }

    public class JsonControlListSegmentedController : JsonControlListOption{

    }

    public class JsonControlListPicker : JsonControlListOption{

    }
}
