/*
 * A JsonBasePage with two strings ending in "cid" and one boolean, ir.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonProgrammedAutoRunPage : JsonBasePage
	{
		public string	rcid	{ get; set; }
		public string	scid	{ get; set; }
		public bool		ir		{ get; set; }
	}
}
