/*
 * Configures the shared event history list for the plant overview by setting its plant flag and
 * its page identifier.
 */
using SelteTec.Contracts;
using SelteTec.Data;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.Pages.UnitStatus.Base;
using Xamarin.Forms;

namespace SelteTec.Pages.PlantOverview
{
	public class PlantEventHistoryPage : EventHistoryListBase 
	{
		public PlantEventHistoryPage() : base("Plant Event History")
		{
			isPlantOverviewPage = true;
			SetPageID("po_2");
		}

	}
}
