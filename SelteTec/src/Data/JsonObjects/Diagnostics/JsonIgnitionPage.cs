/*
 * Adds two booleans, two strings ending in "cid" and a double sc to the JsonBasePage fields.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonIgnitionPage : JsonBasePage
	{
		public bool		risp	{ get; set; }
		public string	spcid	{ get; set; }
		public bool		riso	{ get; set; }
		public string	socid	{ get; set; }
		public double	sc		{ get; set; }
	}
}
