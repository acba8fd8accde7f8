/*
 * A JsonBasePage payload of six doubles, including min and max, and three strings whose names end
 * in "cid". No attributes rename them, so the property names serve as the JSON keys.
 */
namespace SelteTec.Data.JsonObjects.AdvancedSetup
{
	public class JsonO2ParameterDetails : JsonBasePage
	{
        public double  					ll 		{ get; set; }
        public double  					ul 		{ get; set; }
        public double  					min 	{ get; set; }
        public double  					max 	{ get; set; }
        public double  					db 		{ get; set; }
        public double  					ot 		{ get; set; }
        public string  					otcid 	{ get; set; }
        public string  					llcid 	{ get; set; }
        public string  					ulcid 	{ get; set; }
	}
}
