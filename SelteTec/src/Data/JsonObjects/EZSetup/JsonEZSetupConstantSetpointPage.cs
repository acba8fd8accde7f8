/*
 * Adds the integers min, max and dv to the JsonEZSetupBasePage fields.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonEZSetupConstantSetpointPage : JsonEZSetupBasePage
	{
		public int		min		{ get; set; }
		public int		max		{ get; set; }
		public int		dv		{ get; set; }
	}
}
