using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects.UnitStatus
{
    public class JsonIgnitionSequencePage : JsonBasePage
    {
        /// <summary>
        /// ciss is the current step; each item's i holds the numeric state behind its displayed v.
        /// </summary>
        public int ciss { get; set; } //currentInternalSequenceStep
        public IList<JsonIgnitionSequenceDataItem> isdl { get; set; } //item
    }

    public class JsonIgnitionSequenceDataItem {
        public string t { get; set; } //title: string representing name of value
        public string v { get; set; } //Value: Value displayed, centered next to Title
        public int i { get; set; } //intStatus: actual int value state of stage
    }
}
