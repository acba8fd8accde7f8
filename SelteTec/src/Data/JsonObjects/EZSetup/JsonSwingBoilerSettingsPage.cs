/*
 * Beyond the JsonEZSetupBasePage fields, holds only a bd list of
 * JsonConfigurationSwingBoilerDeviceRole entries.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;
using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonSwingBoilerSettingsPage : JsonEZSetupBasePage
	{
        public IList<JsonConfigurationSwingBoilerDeviceRole> bd { get; set; }
	}
}
