using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.Trending
{
    /// <summary>
    /// Each option's m is its span in minutes, for example 60 for one hour.
    /// </summary>
    public class JsonTrendingGraphTimeOptions : JsonBasePage {
        public IList<JsonTrendingGraphTimeOptionData> tfo { get; set; } //a straight set of time frames
    }

    public class JsonTrendingGraphTimeOptionData{
        public string id { get; set; } // idunique string id representing this type or source of data
        public string t { get; set; } //text string to be displayed on control menu choices
        public int m { get; set; } //minutes number of minutes for this time frame
    }
}
