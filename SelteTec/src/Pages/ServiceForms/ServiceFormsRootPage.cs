/*
 * Shows a service forms page with a close toolbar button; its only content is a placeholder view.
 */
using SelteTec.Pages.ServiceForms.Base;
using Xamarin.Forms;

namespace SelteTec.Pages.ServiceForms
{
    public class ServiceFormsRootPage : BasePage
    {
        public ServiceFormsRootPage() : base("Servie Forms")
        {
            base.Title = "Service Forms";
            AddCloseButtonToolbarItem();


            base.Content = TestPlaceholder("Service Forms Placeholder");
        }
    }
}
