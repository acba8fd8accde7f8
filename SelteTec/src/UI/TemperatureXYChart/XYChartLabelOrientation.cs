/*
 * Orientation of chart labels: Horizontal 0, Vertical 1.
 */
using Xamarin.Forms;


namespace SelteTec.UI.TemperatureXYChart
{
	public enum XYChartLabelOrientation
	{
		Horizontal = 0,
		Vertical = 1
	}
}
