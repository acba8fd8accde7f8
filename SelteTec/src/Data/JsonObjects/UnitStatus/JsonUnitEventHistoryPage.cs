using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects.UnitStatus
{
    /// <summary>
    /// ec is the total count; the records themselves arrive in JsonUnitEventList.
    /// </summary>
    public class JsonUnitEventHistoryPage : JsonBasePage
    {
        public int ec { get; set; } //eventCount
    }

    public class JsonUnitEventList : JsonBaseResponse
    {
        public IList<JsonUnitEventRecord> el { get; set; } //eventList
    }

    /// <summary>
    /// uid is the unit's source id, distinct from id. v is the display index as a string, and t
    /// stays as text rather than being parsed as a date.
    /// </summary>
    public class JsonUnitEventRecord{
        public int id { get; set; } //eventId
        public int uid {get; set; } //uniqueEventId - the sourceLoopEventID, this is somehow connected to the unit's eventID
        public string v { get; set; } //eventIndex - the eventIndex is the string index 1,2,3, etc that is shown in the user events dash board.
        public string c { get; set; } //eventCode - what the alarm code is, short title used by our service department
        public string d { get; set; } //eventDescription - more detailed info on why or when this might occur
        public string t { get; set; } //eventTimeDate - DD-MM-YY HH:mm:ss
    }
}
