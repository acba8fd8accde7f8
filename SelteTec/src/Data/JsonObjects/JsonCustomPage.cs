/*
 * Adds nothing to the base page, so only base page fields apply.
 */
namespace SelteTec.Data.JsonObjects
{
    public class JsonCustomPage : JsonBasePage
    {
    }
}
