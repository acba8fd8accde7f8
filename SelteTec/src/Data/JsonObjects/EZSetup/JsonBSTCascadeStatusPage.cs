/*
 * Describes a page whose list bstl carries, for each entry, an integer id, a title t, a value c
 * and a master flag im.
 */
using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects.EZSetup
{
    public class JsonBSTCascadeStatusPage : JsonBasePage
    {
        public IList<JsonBSTCascadeStatusData> bstl { get; set; } //BSTList
    }

    public class JsonBSTCascadeStatusData{
        public int id { get; set; } //id
        public string t { get; set; } //title
        public string c { get; set; } //primaryValue
        public bool im { get; set; } //isMaster
    }
}
