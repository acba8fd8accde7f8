/*
 * Blank service form compose page that only hands its page name to ServiceFormComposeBase.
 */
using SelteTec.Pages.ServiceForms.Base;
using Xamarin.Forms;

namespace SelteTec.Pages.ServiceForms
{
    public class ServiceFormComposePage : ServiceFormComposeBase
    {
        public ServiceFormComposePage() : base("Blank Service Form Compose")
        {
        }
    }
}
