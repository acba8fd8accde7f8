using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.Trending
{
    /// <summary>
    /// The three ids name the controls for flame, setpoint and time frame; commands for them use
    /// these as cid.
    /// </summary>
    public class JsonTrendingPage : JsonBasePage
    {
        public IList<JsonTrendingGraphOption> gl { get; set; } //graphList
        public string flgcid { get; set; } //flameleveragecontrolid
        public string slgcid { get; set; } //setpointleveragecontrolid
        public string tfcid { get; set; } //timeFrameControlId
    }

    public class JsonTrendingGraphOption {
        public string id { get; set; }
        public string k { get; set; }
        public string t { get; set; }
        public float min { get; set; }
        public float max { get; set; }
        public JsonTrendingTimeFrameOption tf { get; set; }
    }


    public class JsonTrendingTimeFrameOption {
        public string id { get; set; } // idunique string id representing this type or source of data
        public string t { get; set; } //text string to be displayed on control menu choices
        public int m { get; set; } //minutes number of minutes for this time frame
    }
}
