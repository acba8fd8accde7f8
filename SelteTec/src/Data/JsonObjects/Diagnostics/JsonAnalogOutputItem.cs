/*
 * A list element made of two strings, did and t.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonAnalogOutputItem
	{
		public string		did 	{ get; set; }
		public string		t		{ get; set; }
	}
}
