/*
 * Extends JsonEZSetupPointChartBase with the integers x3 and x3db and a string dpid.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonEZSetupOutdoorResetPage : JsonEZSetupPointChartBase
	{
		public int		x3				{ get; set; }
		public int		x3db			{ get; set; }
		public string	dpid			{ get; set; }
	}
}
