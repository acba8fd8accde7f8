/*
 * A JsonBasePage with an integer bs, three doubles, three strings ending in "cid", one boolean and
 * a nested JsonControlListPicker under pp.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonBlowerPage : JsonBasePage
	{
		public int					bs		{ get; set; }
		public double				bvi		{ get; set; }
		public double				min		{ get; set; }
		public double				max		{ get; set; }
		public string				bvicid	{ get; set; }
		public string				spcid	{ get; set; }
		public string				rpcid	{ get; set; }
		public bool					prip	{ get; set; }
		public JsonControlListPicker pp 	{ get; set; }
	}
}
