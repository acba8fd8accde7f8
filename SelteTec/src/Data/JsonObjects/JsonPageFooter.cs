using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects
{
    /// <summary>
    /// Footer rows sent as their own response rather than inside a page.
    /// </summary>
    public class JsonPageFooter : JsonBaseResponse
    {
        public IList<JsonFooterItem> l { get; set; } //List: list of key value to be appended to the bottom of the screen
    }

    public class JsonFooterItem{
        public string t { get; set; } //Title: string representing name of value
        public string v { get; set; } //Value: Value displayed, centered next to Title
    }
}
