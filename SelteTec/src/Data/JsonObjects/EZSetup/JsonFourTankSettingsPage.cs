/*
 * Has the same min, max and dv integer shape as JsonEZSetupConstantSetpointPage, but as a separate
 * type.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonFourTankSettingsPage : JsonEZSetupBasePage
	{
		public int		min		{ get; set; }
		public int		max		{ get; set; }
		public int		dv		{ get; set; }
	}
}
