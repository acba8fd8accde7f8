/*
 * Test page type with no fields beyond those of the base page.
 */
namespace SelteTec.Data.JsonObjects
{
    public class SimpleTestPage : JsonBasePage
    {
    }
}
