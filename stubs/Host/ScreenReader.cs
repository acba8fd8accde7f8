// Reads the visible page as a person would see it (titles, labels, buttons, images, entries,
// pickers, switches, list cells) and finds what a typed command names on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelteTec.Platform;
using SelteTec.UI;
using Xamarin.Forms;

namespace SelteTec.Host {
    /// <summary>
    /// Walks a page's element tree, skipping any invisible branch, and turns each label, button,
    /// image, input, picker, switch, date, time and list cell into one text line. Entries, pickers
    /// and switches are numbered from 1, so Nth finds them by the number a person reads. Render
    /// joins the shown pages (the menu first while it is open and no modal is up) and then any open
    /// alert or action sheet. Tap tries a case-blind exact match on every shown page, visible page
    /// first, before it tries a partial one. From the matched element it walks up to the first
    /// button, tap gesture or list cell, and gives up on that element at a disabled one.
    /// </summary>
    public class ScreenReader {
        readonly Application app;

        public ScreenReader(Application app) {
            this.app = app;
        }

        RootPage Root => app.MainPage as RootPage;

        /// <summary>The page on top: the top modal's page, else the detail page.</summary>
        public Page VisiblePage {
            get {
                var modals = app.MainPage.Navigation.ModalStack;
                Page page = modals.Count > 0 ? modals[modals.Count - 1] : Root?.Detail ?? app.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
                return page;
            }
        }

        public bool MenuShown => Root != null && Root.IsPresented && app.MainPage.Navigation.ModalStack.Count == 0;

        /// <summary>The pages that are read: the visible page, and the menu while it is shown.</summary>
        public IEnumerable<Page> ShownPages() {
            if (MenuShown) yield return Root.Master;
            yield return VisiblePage;
        }

        public string Render(HeadlessPlatform platform = null) {
            var text = new StringBuilder();
            foreach (var page in ShownPages()) text.Append(RenderPage(page));
            if (platform?.OpenAlert != null) {
                var alert = platform.OpenAlert;
                text.AppendLine("ALERT " + alert.Title + ": " + alert.Message + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => " [" + b + "]")));
            }
            if (platform?.OpenActionSheet != null) {
                var sheet = platform.OpenActionSheet;
                text.AppendLine("CHOOSE " + sheet.Title + ": " + string.Join(" ", sheet.Buttons.Select(b => "[" + b + "]")) + (sheet.Cancel != null ? " [" + sheet.Cancel + "]" : ""));
            }
            return text.ToString();
        }

        public string RenderPage(Page page) {
            var text = new StringBuilder("== " + (page == Root?.Master ? "menu" : page.Title) + "\n");
            foreach (var item in page.ToolbarItems) text.AppendLine("  <" + (item.Text ?? FileName(item.IconImageSource)) + ">");
            int entries = 0, pickers = 0, switches = 0;
            foreach (var element in Elements(page)) {
                string line = Describe(element, ref entries, ref pickers, ref switches);
                if (line != null) text.AppendLine("  " + line);
            }
            return text.ToString();
        }

        static string Describe(Element element, ref int entries, ref int pickers, ref int switches) {
            switch (element) {
                case Label label:
                    string text = LabelText(label);
                    return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
                case Button button:
                    return "[" + ButtonText(button) + "]";
                case Image image:
                    string file = FileName(image.Source);
                    return file == null ? null : "(" + file + ")";
                case InputView input:
                    string placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder;
                    return "entry " + ++entries + ": '" + input.Text + "'" + (placeholder != null ? " (" + placeholder + ")" : "");
                case Picker picker:
                    return "picker " + ++pickers + ": " + picker.Title + " = " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "") + " {" + string.Join(", ", picker.Items) + "}";
                case Switch toggle:
                    return "switch " + ++switches + ": " + (toggle.IsToggled ? "on" : "off");
                case DatePicker date:
                    return "date: " + date.Date.ToString(date.Format ?? "d");
                case TimePicker time:
                    return "time: " + time.Time;
                case Cell _:
                    return "-";
            }
            return null;
        }

        static string LabelText(Label label) {
            if (label.FormattedText != null) return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            return label.Text;
        }

        static string ButtonText(Button button) => string.IsNullOrEmpty(button.Text) ? FileName(button.ImageSource) : button.Text;

        static string FileName(ImageSource source) => (source as FileImageSource)?.File;

        /// <summary>Every visible element of the page, in the order it is drawn.</summary>
        public static IEnumerable<Element> Elements(Element root) {
            if (root is VisualElement visual && !visual.IsVisible) yield break;
            yield return root;
            foreach (var child in Children(root)) {
                foreach (var element in Elements(child)) yield return element;
            }
        }

        static IEnumerable<Element> Children(Element element) {
            switch (element) {
                case ContentPage page:
                    if (page.Content != null) yield return page.Content;
                    break;
                case ListView list:
                    foreach (var cell in Cells(list)) yield return cell;
                    break;
                case ViewCell viewCell:
                    if (viewCell.View != null) yield return viewCell.View;
                    break;
                case ILayoutController layout:
                    foreach (var child in layout.Children) yield return child;
                    break;
            }
        }

        static IEnumerable<Cell> Cells(ListView list) {
            if (list.ItemsSource == null) yield break;
            var items = list.TemplatedItems;
            for (int i = 0; i < items.Count; i++) yield return items[i];
        }

        /// <summary>The n-th (from 1) visible element of a kind on a page.</summary>
        public T Nth<T>(Page page, int n) where T : Element {
            return Elements(page).OfType<T>().Skip(n - 1).FirstOrDefault();
        }

        /// <summary>
        /// Taps what has this text: a button, a menu item, a view with a tap gesture (by a label in
        /// it or an image's file name) or a list cell. An exact match wins over a partial one.
        /// </summary>
        public bool Tap(string text) {
            var pages = ShownPages().Reverse().ToList();
            foreach (bool exact in new[] { true, false }) {
                foreach (var page in pages) {
                    var item = page.ToolbarItems.FirstOrDefault(t => Matches(t.Text ?? FileName(t.IconImageSource), text, exact));
                    if (item != null) {
                        ((IMenuItemController)item).Activate();
                        return true;
                    }
                    foreach (var element in Elements(page)) {
                        string own = element is Label label ? LabelText(label) : element is Button button ? ButtonText(button) : element is Image image ? FileName(image.Source) : null;
                        if (Matches(own, text, exact) && Activate(element)) return true;
                    }
                }
            }
            return false;
        }

        static bool Matches(string own, string text, bool exact) {
            if (string.IsNullOrWhiteSpace(own)) return false;
            own = own.Trim();
            return exact ? string.Equals(own, text, StringComparison.OrdinalIgnoreCase) : own.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>Finds what takes the tap, from the element up through its parents.</summary>
        static bool Activate(Element element) {
            for (var current = element; current != null; current = current.Parent) {
                if (current is VisualElement visual && !visual.IsEnabled) return false;
                if (current is Button button) {
                    button.SendClicked();
                    return true;
                }
                if (current is View view) {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null) {
                        tap.SendTapped(view);
                        return true;
                    }
                }
                if (current is Cell cell && cell.Parent is ListView list) {
                    list.NotifyRowTapped(list.TemplatedItems.IndexOf(cell), cell);
                    return true;
                }
            }
            return false;
        }
    }
}
