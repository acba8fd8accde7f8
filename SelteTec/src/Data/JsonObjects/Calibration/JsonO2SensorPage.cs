/*
 * A JsonBasePage that bundles a JsonViewListDisplayValue, a JsonViewOffsetSlider, a
 * JsonControlListPage and a JsonViewButtonView as nested objects.
 */
namespace SelteTec.Data.JsonObjects.Calibration
{
	public class JsonO2SensorPage : JsonBasePage
    {
        public JsonViewListDisplayValue o2dvv { get; set; }
        public JsonViewOffsetSlider o2osv { get; set; }
        public JsonControlListPage scl { get; set; }
        public JsonViewButtonView acbbv { get; set; }
	}
}
