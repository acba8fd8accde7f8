using System;
using System.Collections.Generic;
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Data.JsonObjects.EZSetup
{
    public class JsonConfigurationSummaryPage : JsonBasePage
    {
        /// <summary>
        /// Role and type are free text here, not an enum.
        /// </summary>
        public String ur { get; set; } //UnitRole: manager, boiler, water heater
        public string d { get; set; } //Detail
        public string t { get; set; } //type
        public string pa { get; set; } //performanceAlgorithm based on unit type, what performance algorihtm the unit is configured to: Condensing, Galleza Performance, Boiler-only, Smart Plate, Legacy Smart, Legacy Boiler
        /// <summary>
        /// 0 means the manager uses external settings, -1 means the unit cannot be configured, and
        /// anything else is the number of applications.
        /// </summary>
        public int ua { get; set; } //unitApp number of applications configured on this unit if 0, manager is using external settings if -1, unconfigurable unit
        public JsonConfigurationManagerData mad {get;set;} //managerApplicationData: Data managed by cascade manager - stuff at the system level for the multiple cascade configurations (should be kept inside of the StartUpSettingsConfigurationSummaryFragment)
        /// <summary>
        /// One entry per configured application; an empty list fits ua being 0 or -1.
        /// </summary>
        public IList<JsonConfigurationBoilerApplicationsData> bad { get; set; } //boilerApplicationData: Data managed by cascade manager - stuff at the system level for the multiple cascade configurations
        public JsonConfigurationDomesticHotWaterData dhwd {get;set;} //domesticHotWaterData: Data managed by cascade manager - stuff at the system level for the multiple cascade configurations
    }

    public class JsonConfigurationManagerData{
        public int mina { get; set; } //minimumApplications
        public int maxa { get; set; } //maximumApplications
        public int ssda { get; set; } //startingSecondaryDelayApplications
        public int fsm { get; set; } //forceSingleMaster
    }

    /// <summary>
    /// One application's ranges. Each min/max and low/high pair bounds its setpoint, performance
    /// and step values, and oatm lies between oatl and oath.
    /// </summary>
    public class JsonConfigurationBoilerApplicationsData{
        public string k { get; set; } //key
        public int t { get; set; } //temperature: oat sensitive setpoint
        public string sk { get; set; } //sensorKey
        public string indid { get; set; } //indexId
        public string n { get; set; } //Name
        public string ss { get; set; } //Setpoint string
        public int pmin { get; set; } //performanceMin
        public int pmax { get; set; } //performanceMax
        public int smin { get; set; } //stepMin
        public int smax { get; set; } //stepMax
        public int spl { get; set; } //setPointLow
        public int sph { get; set; } //setPointHigh
        public int oatl { get; set; } //outdoorAirTemperatureLow
        public int oath { get; set; } //outdoorAirTemperatureHigh
        public int oatm { get; set; } //outdoorAirTemperatureMedium
    }
}
