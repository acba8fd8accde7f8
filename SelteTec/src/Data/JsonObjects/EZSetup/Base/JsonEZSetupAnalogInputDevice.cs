/*
 * A list entry made of two strings, n and id.
 */
namespace SelteTec.Data.JsonObjects.EZSetup.Base
{
	public class JsonEZSetupAnalogInputDevice
	{
        public string			n		{ get; set; }
        public string			id		{ get; set; }
	}
}
