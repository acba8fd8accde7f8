/*
 * Xamarin.Forms button that holds a scanned Bluetooth LE device and shows the device's name as its
 * text.
 */
using Plugin.BluetoothLE;
using Xamarin.Forms;

namespace SelteTec.Pages.Connection
{
    public class DeviceButton : Button
    {
        public IDevice device;
        public DeviceButton(IDevice device)
        {
            this.device = device;
            this.Text = device.Name;
        }
    }
}
