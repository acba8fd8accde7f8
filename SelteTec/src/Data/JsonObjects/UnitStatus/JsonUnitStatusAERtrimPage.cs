using System.Collections.Generic;
namespace SelteTec.Data.JsonObjects.UnitStatus
{
    public class JsonUnitStatusAERtrimPage : JsonBasePage
    {
        public string ts { get; set; } //titleString: Air / Fuel Ratio Trim Values
        public JsonAerTrimGraphData gd { get; set; } //graphData
    }

    /// <summary>
    /// Curve lists are flat doubles read as x,y pairs: {0, 1, 2, 3} gives the points (0, 1) and (2,
    /// 3), so the counts should be even.
    /// </summary>
    public class JsonAerTrimGraphData {
        public int vpmin { get; set; } //volumePercentLow
        public int vpmax { get; set; } //volumePercentHigh
        public int vpv { get; set; } //volumePercentV
        public int o2min { get; set; } //oxygenConcentrationLow
        public int o2max { get; set; } //oxygenConcentrationHigh
        public IList<double> o2low { get; set; } //oxygenConcentrationLowCurveData: x,y points in cartesian space to display curve, should we define the range before hand - conversion
        public IList<double> o2mid { get; set; } //oxygenConcentrationMidCurveData: x,y points in cartesian space to display curve, should we define the range before hand - conversion
        public IList<double> o2hi { get; set; } //oxygenConcentrationHighCurveData: x,y points in cartesian space to display curve, should we define the range before hand - conversion
        public double o2v { get; set; } //oxygenVerboseValue
        /// <summary>
        /// A null or empty c means no command button is shown.
        /// </summary>
        public string c { get; set; } //commandString, if not empty, app should create a phyciscal button to send the command when the user press
    }
}
