using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects.Trending
{
    /// <summary>
    /// Each set is matched to its graph by gid. Points are one second apart, so 60 points span one
    /// minute.
    /// </summary>
    public class JsonTrendingGraphDataPoints : JsonBasePage{
        public List<JsonTrendingGraphDataPointSet> gdl { get; set; }
    }

    public class JsonTrendingGraphDataPointSet{
        public string gid { get; set; } //graphId Id of graph this data set belongs to
        public List<double> dpl { get; set; } //dataPointList each data item is an int point to be graphed on an x axis signifying time in the future or past, for now, we'll assume each item is collected in 1 second increments each data point in the list should be displayed
    }
}
