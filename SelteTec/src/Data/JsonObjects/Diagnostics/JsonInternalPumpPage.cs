/*
 * Extends JsonBasePage with a single boolean under the key v.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonInternalPumpPage : JsonBasePage
	{
		public bool		v	{ get; set; }	
	}
}
