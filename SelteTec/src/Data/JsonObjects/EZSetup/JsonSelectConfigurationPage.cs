/*
 * Adds an integer sid and a nested JsonButtonConfirmation under ccd.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonSelectConfigurationPage : JsonEZSetupBasePage
	{
		public int						sid		{ get; set; }
		public JsonButtonConfirmation	ccd		{ get; set; }
	}
}
