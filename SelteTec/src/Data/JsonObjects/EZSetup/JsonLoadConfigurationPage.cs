/*
 * Adds one string, lccid, to the JsonEZSetupBasePage fields.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonLoadConfigurationPage : JsonEZSetupBasePage
	{
		public string lccid		{ get; set; }
	}
}
