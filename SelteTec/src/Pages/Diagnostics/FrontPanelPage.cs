/*
 * Shows a fixed front-panel notice. After the base settings are applied, the content is a warning
 * icon with no title and the "t" term as the message, inside the main scroll view. Each payload
 * rebuilds it.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.UI.Factories;
using Newtonsoft.Json;

namespace SelteTec.Pages.Diagnostics
{
    public class FrontPanelPage : BasePage
    {
        public FrontPanelPage() : base("Diagnostics Front Panel")
        {
            SetPageID("di_2", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonCustomPage page = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(page);

            var content = MessagePageTitleAndMessageStack(ImageFactory.WarningMessageIcon(), null, GetTerm("t"));

            Content = GetMainScrollView(content);
        }
    }
}
