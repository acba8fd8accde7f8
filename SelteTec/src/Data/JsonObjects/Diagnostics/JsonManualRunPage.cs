/*
 * Extends JsonDataListPage rather than JsonBasePage directly, adding three integers and two
 * strings ending in "cid".
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonManualRunPage : JsonDataListPage
	{
		public int	fr		{ get; set; }
		public int	min		{ get; set; }
		public int	max		{ get; set; }
		public string	mmcid	{ get; set; }
		public string	frcid	{ get; set; }
	}
}
