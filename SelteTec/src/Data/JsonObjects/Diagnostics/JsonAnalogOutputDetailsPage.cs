/*
 * JsonBasePage fields: three doubles (lvl, min and max) and three strings (pvf, lcid and ofs).
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonAnalogOutputDetailsPage : JsonBasePage
	{
		public string		pvf		{ get; set; }
		public double		lvl		{ get; set; }
		public string		lcid	{ get; set; }
		public double		min		{ get; set; }
		public double		max		{ get; set; }
		public string		ofs		{ get; set; }
	}
}
