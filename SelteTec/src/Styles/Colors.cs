/*
 * Shared palette. It holds Xamarin.Forms colors parsed from hex strings, role-named entries that
 * reuse a base color, and SkiaSharp colors built from HSV for canvas drawing. All are static
 * readonly, fixed when the class initializes.
 */
using Xamarin.Forms;
using SkiaSharp;

namespace SelteTec.Styles
{
    public static class Colors
    {
		public static readonly Color white = Color.FromHex("#ffffff");
		public static readonly Color black = Color.FromHex("#000000");

		public static readonly Color green = Color.FromHex("#62AD3D");
		public static readonly Color yellow = Color.FromHex("#DBBE00");
        public static readonly Color peach = Color.FromHex("#CE734E");
        /// <summary>
        /// orange and peach hold equal values but are separate fields, so editing one leaves the
        /// other unchanged.
        /// </summary>
        public static readonly Color orange = Color.FromHex("#CE734E");
		public static readonly Color red = Color.FromHex("#ED1C24");
        public static readonly Color darkRed = Color.FromHex("#6f3416");

        public static readonly Color lightGrey = Color.FromHex("#E6E7E8");
        public static readonly Color grey = Color.FromHex("#A09B9A");
        public static readonly Color darkGrey = Color.FromHex("#636466");

        /// <summary>
        /// Static initializers run in textual order, so an alias must sit below the field it
        /// copies. Placed above it, the alias would read the type's default value instead.
        /// </summary>
        public static readonly Color textWhite = white;
		public static readonly Color textTrueBlack = black;
		public static readonly Color textBlack = Color.FromHex("#242423");
        public static readonly Color textGrey = Color.FromHex("#636466");
		public static readonly Color textLightGrey = grey;

		public static readonly Color placeholderText = Color.FromHex("#a4cb96");
		public static readonly Color placeholderTextGrey = Color.FromHex("#cccccc");

        public static readonly Color buttonTextWhite = white;
        public static readonly Color buttonGreen = green;

        public static readonly Color navTopGrey = Color.FromHex("#494949");
        public static readonly Color navMiddleGrey = Color.FromHex("#575757");
        public static readonly Color navBotomGrey = Color.FromHex("#666666");
        public static readonly Color navBotomButtonText = Color.FromHex("#DADADA");

        public static readonly Color cellOdd = white;
		public static readonly Color cellEven = Color.FromHex("#F7F7F7");
		public static readonly Color cellDivider = Color.FromHex("#E6E6E6");

		public static readonly Color manualModeBlock = yellow;
		public static readonly Color manualModeText = Color.FromHex("#A18227");

		public static readonly Color frameGreen = Color.FromHex("#54a02f");
		public static readonly Color frameBorderRed = Color.FromHex("#ED1B24");
		public static readonly Color frameBorderBlue = Color.FromHex("#65A0D3");
        public static readonly Color frameBorderGrey = Color.FromHex("#A09B9A");

		public static readonly Color segmentControllerSeparator = Color.FromHex("#B3B3B3");

		public static readonly Color trendingGraphValueColumnWhite = Color.FromHex("#FFFFFF");
		public static readonly Color trendingGraphTimeRowGrey = Color.FromHex("#3C3C3A");


		/// <summary>
		/// FromHsv takes hue in degrees, saturation and value as 0 to 100 percent, and alpha as 0
		/// to 255, so these three are fully opaque. SkiaSharp canvases need SKColor, not the Forms
		/// Color type.
		/// </summary>
		public static readonly SKColor skWhite = SKColor.FromHsv(0, 0, 100, 255);
		public static readonly SKColor skGreen = SKColor.FromHsv(100, 65, 68, 255);
		public static readonly SKColor skRed = SKColor.FromHsv(357.4f, 88.61f, 92.94f, 255);
    }
}
