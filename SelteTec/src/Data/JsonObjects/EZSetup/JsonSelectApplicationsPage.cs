/*
 * Adds the integers msc and sa and three booleans, sh, dhw and ot, to JsonEZSetupBasePage.
 */
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
	public class JsonSelectApplicationsPage : JsonEZSetupBasePage
	{
		public int		msc		{ get; set; }
		public bool		sh		{ get; set; }	
		public bool		dhw		{ get; set; }
		public bool		ot		{ get; set; }
		public int		sa		{ get; set; }
	}
}
