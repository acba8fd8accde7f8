/*
 * A plain data object, not derived from JsonBasePage, with eight strings, three integers and a
 * list of JsonConfigurationSwingBoilerDeviceRole entries under bd. The property names serve as the
 * JSON keys.
 */
using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonConfigurationDomesticHotWaterData
	{
        public string						a		{ get; set; }
        public string						p		{ get; set; }
        public string						pc		{ get; set; }
        public string						rr		{ get; set; }
        public string						sprr	{ get; set; }
        public string						dhwspo	{ get; set; }
        public int							shssvua	{ get; set; }
        public int							dhwssvua{ get; set; }
        public string						dsbl	{ get; set; }
        public int							dhwpua	{ get; set; }
        public string						pct		{ get; set; }
        /// <summary>
        /// Uses the same element type as the bd list in JsonSwingBoilerSettingsPage.
        /// </summary>
        public IList<JsonConfigurationSwingBoilerDeviceRole> bd		{ get; set; }
	}
}
