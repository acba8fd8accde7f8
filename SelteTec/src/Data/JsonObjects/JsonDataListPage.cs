/*
 * Carries list l of title and value string pairs on top of the EZ setup base page.
 */
using System.Collections.Generic;
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects
{
    public class JsonDataListPage : JsonEZSetupBasePage
    {
        public IList<JsonDataListItem> l {get;set;} //List
    }

    public class JsonDataListItem {
        public string t {get;set;} //Title
        public string v {get;set;} //Value
    }
}
