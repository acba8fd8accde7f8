using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects.Trending
{
    /// <summary>
    /// Several points for one gid may arrive together to catch up; they are appended in order.
    /// </summary>
    public class JsonTrendingGraphLiveData : JsonBaseResponse {
        public IList<JsonTrendingGraphLiveDataPoint> gd { get; set; } //Id of graph this data set belongs to
    }

    public class JsonTrendingGraphLiveDataPoint{
        public string gid { get; set; } //GraphId Id of graph this data set belongs to
        public double v { get; set; } //Value new data item, if more than one data item has occured in the time passed, multiple objects should be sent to catch-up live data as near to the real time as possible
    }
}
