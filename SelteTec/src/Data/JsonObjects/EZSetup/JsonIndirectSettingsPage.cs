/*
 * Adds two groups of three integers to JsonEZSetupBasePage, prefixed srr and so. Each group ends
 * in min, max and dv, the same pattern the single-group settings pages use.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonIndirectSettingsPage : JsonEZSetupBasePage
	{
        public int    	srrmin		{ get; set; }
        public int    	srrmax		{ get; set; }
        public int    	srrdv		{ get; set; }
        public int    	somin		{ get; set; }
        public int    	somax		{ get; set; }
        public int    	sodv		{ get; set; }
	}
}
