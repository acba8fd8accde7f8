/*
 * Callbacks for a connection's progress: success with or without a JSON string, an error with
 * alert title and message, step updates, disconnection and a rescan request.
 */
namespace SelteTec.Contracts
{
	public interface IConnectionStatusReceiver
	{
		void OnConnectionCompletedSuccessfully();
		void OnConnectionCompletedSuccessfully(string jsonString);
		void OnConnectionError(string alertTitle, string alertMessage);
		void OnConnectionStatusUpdated(BluetoothConnectionStep step);
		void OnDeviceDisconnectedSuccessfully();
        void OnRequestRescanForDevices();
	}
}
