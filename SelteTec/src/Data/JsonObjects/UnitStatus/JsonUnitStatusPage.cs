namespace SelteTec.Data.JsonObjects.UnitStatus
{
    /// <summary>
    /// Most values arrive as ready-made display strings. Only df and ap are flags.
    /// </summary>
    public class JsonUnitStatusPage : JsonBasePage
    {
        public string um { get; set; } //UnitMode
        public bool df { get; set; } //isDemandFire
        public string us { get; set; } //unitStateString
        public string usc { get; set; } //unitStepCount
        public string fid { get; set; } //fireInhibitCode
        public string fm { get; set; } //firingModeString
        public string sp { get; set; } //setPoint
        public string o { get; set; } //outTemperatureString
        public string ai { get; set; } //airIntakeTemperatureString
        public string ui { get; set; } //unitInTemperatureString
        public string li { get; set; } //leadUnitOutTemperatureString
        public string e { get; set; } //extraDataString
        public bool ap { get; set; } //applyPlot
        public string vs { get; set; } //varioSpeedString
        public string fs { get; set; } //fanSpeedString
        public string bv { get; set; } //blowerVoltageString
        public string o2 { get; set; } //o2String
        public string spl { get; set; } //spark plug status string
        public string stl { get; set; } //SpkTrStatus
        public string ifr { get; set; } //Inlet flow rate
        public string ofr { get; set; } //Outlet flow rate
    }
}
