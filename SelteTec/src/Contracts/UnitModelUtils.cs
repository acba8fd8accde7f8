/*
 * Static helpers that parse free-text model strings into UnitModel and UnitModelFamily values.
 * They also map a UnitModel back to display text, capacity text and a list index. Parsing ignores
 * case and works by substring: the text must contain "benchmark" or "bmk", and then the first
 * matching number in the if-chain wins. Null or unrecognised text gives the Unknown value.
 */
using System;

namespace SelteTec.Contracts
{
	public class UnitModelUtils
	{
        #region public
        /// <summary>
        /// Numbers are tested as ascending pairs, and 4000 falls into the 2500/3000 family.
        /// Example: "BMK 4000" lowercases to "bmk 4000", passes the marker check, skips the earlier
        /// number checks and returns Benchmark2500_3000.
        /// </summary>
        public static UnitModelFamily GetUnitModelFamilyFromString (string unitModel)
        {
            UnitModelFamily unitModelFamily = UnitModelFamily.Unknown;

            if (unitModel != null)
            {
                // Lowercasing once lets the substring checks match any casing, such as "BenchMark
                // 1500".
                string lowerModel = unitModel.ToLower ();
                if (lowerModel.Contains ("benchmark") || lowerModel.Contains("bmk"))
                {
					if (lowerModel.Contains ("750") || lowerModel.Contains ("1000")) { unitModelFamily = UnitModelFamily.Benchmark750_1000; }
					else if (lowerModel.Contains ("1500") || lowerModel.Contains ("2000")) { unitModelFamily = UnitModelFamily.Benchmark1500_2000;  }
					else if (lowerModel.Contains ("2500") || lowerModel.Contains ("3000")) { unitModelFamily = UnitModelFamily.Benchmark2500_3000;  }
					else if (lowerModel.Contains ("4000")) { unitModelFamily = UnitModelFamily.Benchmark2500_3000;  }
					else if (lowerModel.Contains ("5000") || lowerModel.Contains ("6000")) { unitModelFamily = UnitModelFamily.Benchmark5000_6000; }
                }
			}

            return unitModelFamily;
        }

		/// <summary>
		/// Order matters because each check is a substring match: a string holding two numbers,
		/// e.g. "bmk 750/1000", resolves to the first one tested, Benchmark750. Text without either
		/// marker stays Unknown even if it contains a number.
		/// </summary>
		public static UnitModel GetUnitModelFromString (string unitModel)
		{
			UnitModel result = UnitModel.Unknown;

            if (unitModel != null)
			{
                string lowerModel = unitModel.ToLower();
                if (lowerModel.Contains ("benchmark") || lowerModel.Contains ("bmk"))
				{
					if (lowerModel.Contains ("750")) { result = UnitModel.Benchmark750; }
					else if (lowerModel.Contains ("1000")) { result = UnitModel.Benchmark1000; }
					else if (lowerModel.Contains ("1500")) { result = UnitModel.Benchmark1500; }
					else if (lowerModel.Contains ("2000")) { result = UnitModel.Benchmark2000; }
					else if (lowerModel.Contains ("2500")) { result = UnitModel.Benchmark2500; }
					else if (lowerModel.Contains ("3000")) { result = UnitModel.Benchmark3000; }
					else if (lowerModel.Contains ("4000")) { result = UnitModel.Benchmark4000; }
					else if (lowerModel.Contains ("5000")) { result = UnitModel.Benchmark5000; }
					else if (lowerModel.Contains ("6000")) { result = UnitModel.Benchmark6000; }
            }
            }

			return result;
            }

		/// <summary>
		/// Any value not listed, including Unknown, gives "Unknown Unit".
		/// </summary>
		public static string GetUnitModelString (UnitModel unitModel)
            {
            string unitString = "Unknown Unit";

			if (unitModel == UnitModel.Benchmark750) { unitString = "Benchmark 750"; }
			else if (unitModel == UnitModel.Benchmark1000) { unitString = "Benchmark 1000"; }
			else if (unitModel == UnitModel.Benchmark1500) { unitString = "Benchmark 1500"; }
			else if (unitModel == UnitModel.Benchmark2000) { unitString = "Benchmark 2000"; }
			else if (unitModel == UnitModel.Benchmark2500) { unitString = "Benchmark 2500"; }
			else if (unitModel == UnitModel.Benchmark3000) { unitString = "Benchmark 3000"; }
			else if (unitModel == UnitModel.Benchmark4000) { unitString = "Benchmark 4000"; }
			else if (unitModel == UnitModel.Benchmark5000) { unitString = "Benchmark 5000"; }
			else if (unitModel == UnitModel.Benchmark6000) { unitString = "Benchmark 6000"; }

            return unitString;
            }

		/// <summary>
		/// Builds the number first and then always appends " MBH", so Benchmark2500 gives "2500
		/// MBH" and an unmatched model gives "Unknown MBH".
		/// </summary>
		public static string GetUnitMBHString (UnitModel unitModel)
        {
			string unitMBH = "Unknown";

			if (unitModel == UnitModel.Benchmark750) { unitMBH = "750"; }
			else if (unitModel == UnitModel.Benchmark1000) { unitMBH = "1000"; }
			else if (unitModel == UnitModel.Benchmark1500) { unitMBH = "1500"; }
			else if (unitModel == UnitModel.Benchmark2000) { unitMBH = "2000"; }
			else if (unitModel == UnitModel.Benchmark2500) { unitMBH = "2500"; }
			else if (unitModel == UnitModel.Benchmark3000) { unitMBH = "3000"; }
			else if (unitModel == UnitModel.Benchmark4000) { unitMBH = "4000"; }
			else if (unitModel == UnitModel.Benchmark5000) { unitMBH = "5000"; }
			else if (unitModel == UnitModel.Benchmark6000) { unitMBH = "6000"; }
			unitMBH = $"{unitMBH} MBH";

			return unitMBH;
		}

		/// <summary>
		/// Indexes run from 0 to 8 in ascending capacity. Unmatched models also return 0, so the
		/// index alone cannot tell Unknown apart from Benchmark750.
		/// </summary>
		public static int GetUnitModelIndex (UnitModel unitModel)
		{
			int modelIndex = 0;

			if (unitModel == UnitModel.Benchmark750) { modelIndex = 0; }
			else if (unitModel == UnitModel.Benchmark1000) { modelIndex = 1; }
			else if (unitModel == UnitModel.Benchmark1500) { modelIndex = 2; }
			else if (unitModel == UnitModel.Benchmark2000) { modelIndex = 3; }
			else if (unitModel == UnitModel.Benchmark2500) { modelIndex = 4; }
			else if (unitModel == UnitModel.Benchmark3000) { modelIndex = 5; }
			else if (unitModel == UnitModel.Benchmark4000) { modelIndex = 6; }
			else if (unitModel == UnitModel.Benchmark5000) { modelIndex = 7; }
			else if (unitModel == UnitModel.Benchmark6000) { modelIndex = 8; }

			return modelIndex;
		}
        #endregion
    }
}
