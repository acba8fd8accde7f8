using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects
{
    /// <summary>
    /// instructions_text is the only long key here; the JSON must use it verbatim. ng holds the
    /// grouped rows.
    /// </summary>
    public class JsonNavigationPage : JsonBasePage
    {
        public string instructions_text {get;set;} //Instructions Text
        public IList<JsonNavGroup> ng {get;set;} //NavGroupList

    }

    /// <summary>
    /// One section of navigation rows under a header.
    /// </summary>
    public class JsonNavGroup{
        public string ht {get;set;} //headerTitle
        public IList<JsonNavItem> l {get;set;} //NavItemList
    }

    public class JsonNavItem {
        public string t {get;set;} //title
        public string v {get;set;} //value
        public bool d {get;set;} //disabled
        public string pid{get;set;} //pageId:
        public bool pidim {get;set;} //PageIdIsModal:
        public string did {get;set;} //DataId: data id - cross reference stored page data for things like throttle setup, throttle+modrate can both be modified here so we want to recall the stored data for each
    }
}
