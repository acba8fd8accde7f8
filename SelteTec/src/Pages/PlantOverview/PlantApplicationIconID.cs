/*
 * Icon IDs for the three plant applications, numbered 0 to 2.
 */
namespace SelteTec.Pages.PlantOverview
{
    public enum PlantApplicationIconID
    {
        SpaceHeating = 0,
        DomesticHotWater = 1,
        Other = 2
    }
}
