/*
 * A JsonDataListPage plus two JsonButton objects and a string ot.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonOnAERPage : JsonDataListPage
	{
		public JsonButton tb		{ get; set; }	
		public JsonButton thb		{ get; set; }
		public string ot			{ get; set; }
	}
}
