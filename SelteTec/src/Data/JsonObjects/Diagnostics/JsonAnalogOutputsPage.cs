/*
 * A JsonBasePage whose l key holds a list of JsonAnalogOutputItem entries.
 */
using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonAnalogOutputsPage : JsonBasePage
	{
		public IList<JsonAnalogOutputItem>		l		{ get; set; }
	}
}
