using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.Trending
{
    /// <summary>
    /// gt is currently "multi-line"; tf is the initial time frame.
    /// </summary>
    public class JsonTrendingGraphSetupInfo : JsonBasePage {
        public string gt { get; set; } //graphType currently "multi-line" - future types: "bar" "pie"...
        public IList<JsonTrendingGraphOption> gl { get; set; } //GraphList
        public JsonTrendingTimeFrameOption tf { get; set; }
    }
}
