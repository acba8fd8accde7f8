/*
 * Defines a page titled "Bluetooth Disabled" with no content of its own; everything comes from
 * BasePage.
 */
using Xamarin.Forms;
using SelteTec.Contracts;
using SelteTec.Structs;
using SelteTec.UI.Factories;
using SelteTec.Styles;
using Newtonsoft.Json;

namespace SelteTec.Pages.Connection
{
	public class BluetoothDisabledPage : BasePage
	{
		public BluetoothDisabledPage() : base("Bluetooth Disabled")
		{
			
		}
	}
}
