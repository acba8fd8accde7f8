/*
 * Font name constants that match FontFileNames for Helvetica Neue, while the three Brutal entries
 * hold spaced names such as "Brutal Type Light" instead of the file base names.
 */
using System;
using Xamarin.Forms;

namespace SelteTec.Constants
{
    public class FontNames
    {
        #region Public Constants
        public const string FileExtension = ".otf";

        public const string HelveticaNeueLight      = "HelveticaNeueLTStd-Lt";
        public const string HelveticaNeueRoman      = "HelveticaNeueLTStd-Roman";
        public const string HelveticaNeueCondensed  = "Helvetica Neue LT Std 57 Condensed";
        public const string HelveticaNeueMedium     = "HelveticaNeueLTStd-Md";
        public const string HelveticaNeueBold       = "HelveticaNeueLTStd-Bd";

        public const string BrutalLight = "Brutal Type Light";
        public const string BrutalRegular = "Brutal Type";
        public const string BrutalMedium = "Brutal Type Medium";

        #endregion
    }
}
