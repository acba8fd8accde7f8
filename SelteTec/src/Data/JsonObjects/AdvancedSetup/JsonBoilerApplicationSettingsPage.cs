/*
 * A JsonBasePage payload with two integers and a list of JsonBoilerApplicationItem entries under
 * l.
 */
using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.AdvancedSetup
{
	public class JsonBoilerApplicationSettingsPage : JsonBasePage
	{
        public int							sid { get; set; }
        public int							asc { get; set; }
        public IList<JsonBoilerApplicationItem> l { get; set; }
	}
}
