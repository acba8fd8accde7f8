/*
 * Describes a plant status page with three lists: units in ul, smart plates in spl and
 * applications in al. It also holds plant-wide readings, all sent as strings. Unit entries and spl
 * entries have identical fields (id, hc, t, im) but are separate types, so a change to one type
 * does not carry over to the other. Readings such as oat and pfr arrive as text, so any parsing or
 * unit handling is left to whoever consumes the page.
 */
using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.PlantStaus
{
    public class JsonPlantStatusPage : JsonBasePage
    {
        public IList<JsonPlantStatusUnitData> ul { get; set; } //unitList
        public IList<JsonPlantStatusWaterHeaterData> spl { get; set; } //smartPlateList
        public IList<JsonPlantStatusApplicationData> al { get; set; } //applicationList
        public string pfr { get; set; } //plantFyringRate
        public string fm { get; set; } //flameMonitor
        public string sr { get; set; } //settingRange
        public string oat { get; set; } //outdoorAirTemperature
    }

    public class JsonPlantStatusUnitData
    {
        public string id { get; set; } //id
        public string hc { get; set; } //healthCode
        public string t { get; set; } //title
        public bool im { get; set; } //isMaster
    }

    public class JsonPlantStatusWaterHeaterData {
        public string id { get; set; } //id
        public string hc { get; set; } //healthCode
        public string t { get; set; } //title
        public bool im { get; set; } //isMaster
    }

    public class JsonPlantStatusApplicationData {
        public string k { get; set; } //key
        public string t { get; set; } //applicationType
        public string sp { get; set; } //startingPoint
        public string fr { get; set; } //firingRateString
    }
}
