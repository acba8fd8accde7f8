/*
 * Platform service that reports app version and build, checks for two email apps and opens a URL
 * natively.
 */
using Xamarin.Forms;

namespace SelteTec.DependencyServices
{
	public interface IAppVersion
	{
		string GetVersion();
        int GetBuild();
		bool HasGmail();
		bool HasOutlook();
		void OpenURLNatively(string urlString);
	}
}
