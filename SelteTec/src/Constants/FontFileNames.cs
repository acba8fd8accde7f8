/*
 * Font file base names paired with the FileExtension constant. Appending it gives a full file
 * name, e.g. HelveticaNeueBold + FileExtension gives "HelveticaNeueLTStd-Bd.otf". The three Brutal
 * values differ from those in FontNames, so the two classes are not interchangeable.
 */
using Xamarin.Forms;

namespace SelteTec.Constants
{
    public class FontFileNames
    {
        #region Public Constants
        public const string FileExtension = ".otf";

        public const string HelveticaNeueLight      = "HelveticaNeueLTStd-Lt";
        public const string HelveticaNeueRoman      = "HelveticaNeueLTStd-Roman";
        public const string HelveticaNeueCondensed  = "Helvetica Neue LT Std 57 Condensed";
        public const string HelveticaNeueMedium     = "HelveticaNeueLTStd-Md";
        public const string HelveticaNeueBold       = "HelveticaNeueLTStd-Bd";

        public const string BrutalLight             = "Brownfox-BrutalTypeLight";
        public const string BrutalRegular           = "Brownfox-BrutalType";
        public const string BrutalMedium            = "Brownfox-BrutalTypeMedium";

        #endregion
    }
}
