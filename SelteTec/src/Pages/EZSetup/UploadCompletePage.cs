/*
 * The completion page pushed after a profile load succeeds, titled and worded from the terms puc
 * and rb.
 */
using SelteTec.Pages.EZSetup.Base;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
	public class UploadCompletePage : EZSetupCompleteBase
	{
		public UploadCompletePage() : base("Profile Upload Complete")
		{
			SetPageID("ez_21111");
		}

		protected override void SetTitleAndMessage()
		{
			title = GetTerm("puc");
			message = GetTerm("rb");
		}
	}
}
