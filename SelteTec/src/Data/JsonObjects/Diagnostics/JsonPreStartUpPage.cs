/*
 * A JsonDataListPage with one extra boolean, psuir.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonPreStartUpPage : JsonDataListPage
	{
		public bool		psuir	{ get; set; }	
	}
}
