/*
 * Platform service that saves a screenshot to the photo library and returns a string.
 */
namespace SelteTec.DependencyServices
{
	public interface IScreenshotHelper
	{
        string SaveScreenshotToPhotoLibrary();
	}
}
