/*
 * Callbacks from a JSON reader: a ready string with an optional page ID, read and write errors,
 * lost Bluetooth connection, and system alert requests.
 */
using SelteTec.Data;

namespace SelteTec.Contracts
{
	public interface IJsonReaderReceiver
	{
		void OnJsonStringReady(string jsonString, string pageID = null);

		void OnJsonDataReadError(string errorMessage = null);
		void OnJsonDataWriteError(string errorMessage = null);

		void OnJsonReaderLostBluetoothConnection(string errorMessage = null);

		void OnRequestsSystemAlert(string title, string message, string cancel);

	}
}
