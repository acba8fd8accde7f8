/*
 * A JsonBasePage carrying five strings, one integer and four booleans under short keys. No
 * attributes rename them, so the property names are used unchanged as the JSON keys.
 */
namespace SelteTec.Data.JsonObjects.Connection
{
	public class JsonUnitProperties : JsonBasePage
	{
        public string		n		{ get; set; }
        public string		sn      { get; set; }
        public int			i       { get; set; }
        public bool			ma      { get; set; }
        public string		mod     { get; set; }
        public bool			mm      { get; set; }
        public bool			t       { get; set; }
        public string		ts      { get; set; }
        public string		tcid    { get; set; }
        public bool			idf     { get; set; }
	}
}
