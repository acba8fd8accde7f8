using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
    /// <summary>
    /// Chart bounds are integers. The decimal place fields say how to scale them for display, and
    /// the low and high values place the curve within min and max.
    /// </summary>
    public class JsonEZSetupPointChartBase : JsonEZSetupBasePage
    {
        public int oatmin { get; set; } //outdoorAirTemperatureMin - temperature graph
        public int oatmax { get; set; } //outdoorAirTemperatureMax
        public int oatdb { get; set; } //outdoorAirTemperatureDecimalPlace
        public int oatrldb { get; set; } //outdoorAirTemperatureRepresentedLowDegreeBoundary: function of the source's resolution (i.e. oa temp = 1 whole degree, setpoint = 0.5); Value of lower boundary to display in chart - the '-' character is appanded so that the boundary must be at least this low to continue
        public int oatl { get; set; } //outdoorAirTemperatureLow - temperature graph
        public int oath { get; set; } //outdoorAirTemperatureHigh
        public int oatrl { get; set; } //outdoorAirTemperatureRepresentedLength
        public int spmin { get; set; } //setPointMin - setpoint graph
        public int spmax { get; set; } //setPointMax
        public int spdb { get; set; } //setPointDecimalPlace
        public int spl { get; set; } //setPointLow - setpoint graph
        public int sph { get; set; } //setPointHigh
    }
}
