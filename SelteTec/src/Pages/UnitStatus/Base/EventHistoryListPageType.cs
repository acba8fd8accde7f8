/*
 * Selects whether an event history list shows unit or plant events.
 */
namespace SelteTec.Pages.UnitStatus.Base
{
	public enum EventHistoryListPageType
	{
        UnitEventList = 0,
        PlantEventList = 1
	}
}
