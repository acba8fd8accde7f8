/*
 * Enumerations for unit model, model family, unit type and scanning step. Each starts with Unknown
 * or Idle at 0, so default values read as unknown or idle. Family numbers differ from model
 * numbers, so values must not be cast between the two.
 */
using Xamarin.Forms;

namespace SelteTec.Contracts
{
	public enum UnitModel
	{
		Unknown = 0,
		Benchmark750 = 1,
		Benchmark1000 = 2,
		Benchmark1500 = 3,
		Benchmark2000 = 4,
		Benchmark2500 = 5,
		Benchmark3000 = 6,
		Benchmark4000 = 7,
		Benchmark5000 = 8,
		Benchmark6000 = 9
	}

	public enum UnitModelFamily
	{
		Unknown = 0,
		Benchmark750_1000 = 1,
		Benchmark1500_2000 = 2,
		Benchmark2500_3000 = 3,
		Benchmark5000_6000 = 4
	}

	public enum UnitType
	{
		Unknown = 0,
		TestUnit = 1,
		LiveUnit = 2
	};

    public enum BluetoothScanningStep
    {
        Idle = 0,
        ScanningForDevices = 1,
        StoppingScan = 2
    }
}
