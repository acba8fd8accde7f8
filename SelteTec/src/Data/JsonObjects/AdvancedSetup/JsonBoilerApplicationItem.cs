/*
 * A list element holding two integers, a string and a bool, with short JSON key names.
 */
namespace SelteTec.Data.JsonObjects.AdvancedSetup
{
	public class JsonBoilerApplicationItem
	{
        public int							id		{ get; set; }
        public int							i		{ get; set; }
        public string						t		{ get; set; }
        public bool							s		{ get; set; }
	}
}
