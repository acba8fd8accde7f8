using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects.Trending
{
    /// <summary>
    /// Choices for the data a graph line shows. k matches the plot and legend keys, and an absent
    /// min or max reads as 0.
    /// </summary>
    public class JsonTrendingGraphGraphOptions : JsonBasePage {
        public IList<JsonTrendingGraphGraphOptionData> go { get; set; }
    }

    public class JsonTrendingGraphGraphOptionData{
        public string id { get; set; } //id unique string id representing this type or source of data
        public string t { get; set; } //text string to be displayed on control menu choices
        public string k { get; set; } //key parameter is key - same keys as those used for the plot value, legend keys and other stuff in the system.
        public int min { get; set; } //min optional, if ony certain parts of a graph line must be displayed, transition points can be provided to show where the graph is hidden
        public int max { get; set; } //max
    }
}
