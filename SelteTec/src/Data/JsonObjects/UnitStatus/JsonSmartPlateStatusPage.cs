/*
 * Extends the unit status page, so smart plate pages carry every unit status field plus five
 * string readings.
 */
namespace SelteTec.Data.JsonObjects.UnitStatus
{
    public class JsonSmartPlateStatusPage : JsonUnitStatusPage
    {
        public string dhws { get; set; } //dhwSetTemperature
        public string bi { get; set; } //boilerInTemperature
        public string vp { get; set; } //varioPrimed
        public string dhwo { get; set; } //dhwOnState
        public string a { get; set; } //ADCNumber
    }
}
