/*
 * Final EZ Setup page, with page ID "ez_5", that fills the base class's `title` and `message`
 * fields from the "puc" and "rb" terms.
 */
using SelteTec.Constants;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class EZSetupCompletePage : EZSetupCompleteBase
    {

        public EZSetupCompletePage() : base("EZSetup Complete")
        {
            SetPageID("ez_5", true);
        }

        protected override void SetTitleAndMessage()
        {
            title = GetTerm("puc");
            message = GetTerm("rb");
        }

    }
}
