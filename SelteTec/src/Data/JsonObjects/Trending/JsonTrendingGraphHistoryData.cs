using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.Trending
{
    /// <summary>
    /// tid lets the app discard history from an earlier time frame instead of appending it to the
    /// current one.
    /// </summary>
    public class JsonTrendingGraphHistoryData : JsonBaseResponse {
        public string gid { get; set; } //GraphId optional: if the first graph is requested, all graphs are returned, the gid can identify which graph the historical data points belong to. Id of graph this data set belongs to
        public string tid { get; set; } //TimeFrameId optional: if the timeframe is changed, this is important so the app doesn't try to append old minutes to a changed data request
        public IList<double> gd { get; set; } //GraphData list of data values representing the graph up to the point of information request
    }
}
