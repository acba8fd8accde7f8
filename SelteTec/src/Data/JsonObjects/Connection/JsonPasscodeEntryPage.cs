/*
 * Adds no members, so it deserialises only what JsonBasePage itself declares.
 */
namespace SelteTec.Data.JsonObjects.Connection
{
	public class JsonPasscodeEntryPage : JsonBasePage
	{
	}
}
