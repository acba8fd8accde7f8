/*
 * Adds one boolean, dezc, to JsonBasePage; the EZ-setup payload classes inherit it.
 */
namespace SelteTec.Data.JsonObjects.EZSetup.Base
{
	public class JsonEZSetupBasePage : JsonBasePage
	{
		public bool		dezc		{ get; set; }
	}
}
