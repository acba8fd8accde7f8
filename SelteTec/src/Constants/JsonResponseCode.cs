/*
 * Integer response codes: zero means success, and the negative values signal passcode-required or
 * error.
 */
namespace SelteTec.Constants
{
	public class JsonResponseCode
	{
		public const int PASSCODE_REQUIRED			= -1;
		public const int	ERROR = -100;
		public const int	SUCCESS = 0;
	}
}
