/*
 * A list entry made of three strings: n, bid and r.
 */
namespace SelteTec.Data.JsonObjects.EZSetup
{
    public class JsonConfigurationSwingBoilerDeviceRole
    {
        public string			n	{ get; set; }
        public string			bid	{ get; set; }
        public string			r	{ get; set; }
    }
}
