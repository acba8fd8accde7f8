// Stand-in for Xam.Plugins.Clipboard (no registry here serves it): CrossClipboard.Current holds
// the text it is given.
namespace Plugin.Clipboard {
    public class Clipboard {
        public string Text { get; private set; }

        public void SetText(string text) {
            Text = text;
        }
    }

    public static class CrossClipboard {
        public static Clipboard Current { get; } = new Clipboard();
    }
}
