/*
 * A JsonBasePage made of seven nested objects: two JsonDataListPage, two JsonViewButtonView, one
 * JsonControlListPage, one JsonViewListIncDec and one JsonViewListTextView.
 */
namespace SelteTec.Data.JsonObjects.Calibration
{
	public class JsonManualCombustionCalibrationPage : JsonBasePage
    {
        public JsonDataListPage tdl		{ get; set; }
        public JsonViewListIncDec idv	{ get; set; }	
		public JsonViewButtonView jtbv	{ get; set; }
		public JsonViewListTextView tv	{ get; set; }
		public JsonControlListPage cl	{ get; set; }
		public JsonDataListPage bdl		{ get; set; }
		public JsonViewButtonView s02bv	{ get; set; }
	}
}
