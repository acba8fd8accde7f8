/*
 * Models one connected or local unit as plain public fields filled from a compact JSON properties
 * object. ConfigureWithJson copies the short JSON keys into fields, parses the temperature scale
 * text and matches the model text, then SetUnitModel stores the model and groups it into a model
 * family. GetModelNameString turns the stored model back into display text, and the type checks
 * report whether the unit is live or a test unit.
 */
using System;
using SelteTec.Constants;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects.Connection;

using SelteTec.Data.JsonObjects.System;

namespace SelteTec.Classes
{
	// =======
	// NEW (from older unit stuff)
	// =======

	public class Unit
	{
		/// <summary>
		/// Set by ConfigureWithJson, which defaults it to LiveUnit, and read by callers to choose
		/// between live and local data paths.
		/// </summary>
		public UnitType unitType;

		// unit info details
		public UnitModel unitModel;
		public UnitModelFamily unitModelFamily;
		public string name = null;
		public int unitID;
		public bool isManager = false;
		public string serialNumber;
		public bool isInManualMode = false;
		public bool isDualFuel = false;
		public int accessLevel;

		public TemperatureScale temperatureScale;
		public string temperatureControlID;
		public bool forcefullyDisconnected = false;

		public Unit()
		{
		}

		/// <summary>
		/// A null string leaves the current scale unchanged.
		/// </summary>
		public void SetTemperatureScaleWithString(string str)
		{
			if (str != null)
			{
				str = str.ToLower();
				// Any text containing the letter "c", or exactly "1", selects Celsius and
				// everything else selects Fahrenheit; for example "Fahrenheit" contains no "c" so
				// it gives Fahrenheit, and "0" does too.
				if (str.Contains("c") || str.Contains("celsius") || str == "1")
				{
					temperatureScale = TemperatureScale.Celsius;
				} else {
					temperatureScale = TemperatureScale.Fahrenheit;
				}
			}
		}

		public void SetUnitModel(UnitModel model)
		{
			unitModel = model;

			// Models are grouped in pairs into families, and Benchmark 4000 is placed in the
			// 2500/3000 family. For Unknown or any other model no branch runs, so unitModelFamily
			// keeps whatever value it held before.
			if (model == UnitModel.Benchmark750 || model == UnitModel.Benchmark1000)
			{
				unitModelFamily = UnitModelFamily.Benchmark750_1000;
			} else if (model == UnitModel.Benchmark1500 || model == UnitModel.Benchmark2000) {
				unitModelFamily = UnitModelFamily.Benchmark1500_2000;
			} else if (model == UnitModel.Benchmark2500 || model == UnitModel.Benchmark3000) {
				unitModelFamily = UnitModelFamily.Benchmark2500_3000;
			} else if (model == UnitModel.Benchmark4000) {
				unitModelFamily = UnitModelFamily.Benchmark2500_3000;
			} else if (model == UnitModel.Benchmark5000 || model == UnitModel.Benchmark6000) {
				unitModelFamily = UnitModelFamily.Benchmark5000_6000;
			}
		}

		// ======
		// CONFIGURATION
		public void ConfigureWithJson(JsonUnitProperties json, UnitType type = UnitType.LiveUnit)
		{
			// The type is stored first, before any field copies, so it is set even when the later
			// parsing throws.
			unitType = type;

			name = json.n; //json.unitName,
			unitID = json.i; //json.unitId,
			isManager = json.ma; //json.managerAcceses,
			serialNumber = json.sn; //json.serialNumber,
			isInManualMode = json.mm; //json.manualMode;
			temperatureControlID = json.tcid; //json.temperatureControlID
			isDualFuel = json.idf; //json.isDualFuel
			SetTemperatureScaleWithString(json.ts); //json.tempScale

			// The model text is lower-cased and then compared whole, so "BENCHMARK 1500" matches
			// but "Benchmark1500" does not; the first match sets the model and returns at once.
			var modelString = json.mod.ToLower();
			if (modelString.Equals("benchmark 750")) {SetUnitModel(UnitModel.Benchmark750); return;}
			if (modelString.Equals("benchmark 1000")) {SetUnitModel(UnitModel.Benchmark1000); return;}
			if (modelString.Equals("benchmark 1500")) {SetUnitModel(UnitModel.Benchmark1500); return;}
			if (modelString.Equals("benchmark 2000")) {SetUnitModel(UnitModel.Benchmark2000); return;}
			if (modelString.Equals("benchmark 2500")) {SetUnitModel(UnitModel.Benchmark2500); return;}
			if (modelString.Equals("benchmark 3000")) {SetUnitModel(UnitModel.Benchmark3000); return;}
			if (modelString.Equals("benchmark 4000")) {SetUnitModel(UnitModel.Benchmark4000); return;}
			if (modelString.Equals("benchmark 5000")) {SetUnitModel(UnitModel.Benchmark5000); return;}
			if (modelString.Equals("benchmark 6000")) {SetUnitModel(UnitModel.Benchmark6000); return;}
            
			// Reached only when no model text matched.
			SetUnitModel(UnitModel.Unknown);
		}

		// =====

		public string GetModelNameString()
		{
			// The display text mirrors the strings accepted in ConfigureWithJson, with "Unknown
			// Model" for anything else.
			if (unitModel == UnitModel.Benchmark750) {return "Benchmark 750";}
			if (unitModel == UnitModel.Benchmark1000) {return "Benchmark 1000";}
			if (unitModel == UnitModel.Benchmark1500) {return "Benchmark 1500";}
			if (unitModel == UnitModel.Benchmark2000) {return "Benchmark 2000";}
			if (unitModel == UnitModel.Benchmark2500) {return "Benchmark 2500";}
			if (unitModel == UnitModel.Benchmark3000) {return "Benchmark 3000";}
			if (unitModel == UnitModel.Benchmark4000) {return "Benchmark 4000";}
			if (unitModel == UnitModel.Benchmark5000) {return "Benchmark 5000";}
			if (unitModel == UnitModel.Benchmark6000) {return "Benchmark 6000";}
            
			return "Unknown Model";
		}

		public bool IsTestUnit()
		{
			if (unitType == UnitType.TestUnit)
			{
				return true;
			}
			return false;
		}

		public bool IsLiveUnit()
		{
			if (unitType == UnitType.LiveUnit)
			{
				return true;
			}
			return false;
		}
	}
}
