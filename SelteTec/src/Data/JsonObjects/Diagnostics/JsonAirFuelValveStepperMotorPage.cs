/*
 * A JsonBasePage with four integers including min and max, three strings ending in "cid" and one
 * boolean, all keyed by their property names.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonAirFuelValveStepperMotorPage : JsonBasePage
	{
		public int		vip		{ get; set; }
		public int		vop		{ get; set; }
		public int		min		{ get; set; }
		public int		max		{ get; set; }
		public string		ascid		{ get; set; }
		public string		icid		{ get; set; }
		public string		dcid		{ get; set; }
		public bool		asip	{ get; set; }
	}
}
