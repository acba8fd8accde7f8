/*
 * Inherits JsonControlListPage unchanged and adds no fields of its own.
 */
namespace SelteTec.Data.JsonObjects.Diagnostics
{
	public class JsonRelaysPage : JsonControlListPage
	{
	}
}
