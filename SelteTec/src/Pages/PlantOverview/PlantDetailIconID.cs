/*
 * Icon IDs for plant details: system return and outdoor air temperature.
 */
namespace SelteTec.Pages.PlantOverview
{
	public enum PlantDetailIconID
	{
		SystemReturn = 0,
		OutdoorAirTemp = 1
	}
}
