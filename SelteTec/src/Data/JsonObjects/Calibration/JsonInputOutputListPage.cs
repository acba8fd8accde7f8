/*
 * A JsonBasePage that nests one JsonControlListPage under the key cl.
 */
namespace SelteTec.Data.JsonObjects.Calibration
{
	public class JsonInputOutputListPage : JsonBasePage
	{

		public JsonControlListPage cl		{ get; set; }	
	}
}
