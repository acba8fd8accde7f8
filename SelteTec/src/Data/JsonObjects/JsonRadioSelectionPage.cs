using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects
{
    public class JsonRadioSelectionPage : JsonBasePage{
        /// <summary>
        /// Compared with each item's id to mark the selected row. An absent sid deserializes as 0.
        /// </summary>
        public int sid {get;set;} //selectedId: the ID of the currently selected item in the list
        public IList<JsonRadioSelectionItem> l {get;set;} //RadioSelectionList

    }

    public class JsonRadioSelectionItem {
        public string t {get;set;} //TitleLabel
        public string dt {get;set;} //descriptiveText
        public int id {get;set;} //urlParameters
        public bool d {get;set;} //disabled: if this item should be listed in the page but cannot be interacted with by the user
    }
}
