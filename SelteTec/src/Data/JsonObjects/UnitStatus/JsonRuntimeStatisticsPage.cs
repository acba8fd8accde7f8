/*
 * Adds a single string field, ic, to the base page.
 */
namespace SelteTec.Data.JsonObjects.UnitStatus
{
    public class JsonRuntimeStatisticsPage : JsonBasePage
    {
        public string ic { get; set; } //itemCount
    }
}
