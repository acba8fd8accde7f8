/*
 * Slope direction for a chart: Up 0, Down 1, plus AERTrimGraph 2.
 */
using Xamarin.Forms;

namespace SelteTec.UI.TemperatureXYChart
{
	public enum XYChartSlopeDirection
	{
		Up = 0,
		Down = 1,
        AERTrimGraph = 2
	}
}
