// Part of the phone stand-in (stubs/Phone): the screen. It shows the page a user would see,
// sends Appearing and Disappearing as that page changes, draws it as text, and passes on taps.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace ElvoLor.Phone
{
    public class Screen
    {
        List<Page> shown = new List<Page>();
        readonly Queue<AlertArguments> alerts = new Queue<AlertArguments>();

        public Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => alerts.Enqueue(alert));
        }

        /// <summary>
        /// The numbered elements of the last Render, the first as number 1.
        /// </summary>
        public List<Element> Items { get; } = new List<Element>();

        public AlertArguments Alert => alerts.Count > 0 ? alerts.Peek() : null;

        public void Dismiss()
        {
            // An alert always ends as if its cancel button were pressed: the result is false,
            // where a phone gives true for the accept button, and Render shows only the cancel
            // button.
            alerts.Dequeue().SetResult(false);
        }

        /// <summary>
        /// Follows the app's MainPage to the page a user sees, and returns it.
        /// </summary>
        public Page Refresh()
        {
            var chain = new List<Page>();
            // Only MainPage and the pages that navigation and flyout pages show are followed, so
            // pages pushed modally are never reached, unlike on a phone, where they cover
            // MainPage.
            for (var page = Application.Current?.MainPage; page != null; page = Inner(page))
                chain.Add(page);
            foreach (var page in chain)
                page.IsPlatformEnabled = true;
            var gone = Enumerable.Reverse(shown).Except(chain).ToList();
            var added = chain.Except(shown).ToList();
            shown = chain;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in added)
                page.SendAppearing();
            return chain.LastOrDefault();
        }

        static Page Inner(Page page)
        {
            if (page is NavigationPage navigation)
                return navigation.CurrentPage;
            if (page is FlyoutPage flyout)
                return flyout.IsPresented ? flyout.Flyout : flyout.Detail;
            return null;
        }

        FlyoutPage Flyout => shown.OfType<FlyoutPage>().LastOrDefault();

        public void OpenMenu()
        {
            if (Flyout != null)
                Flyout.IsPresented = true;
        }

        /// <summary>
        /// The back button: closes an open menu, else the app's pages take it; false when none
        /// does, and the phone leaves the app.
        /// </summary>
        public bool Back()
        {
            if (Flyout != null && Flyout.IsPresented)
            {
                Flyout.IsPresented = false;
                return true;
            }
            return Application.Current.MainPage.SendBackButtonPressed();
        }

        public void Tap(Element item)
        {
            switch (item)
            {
                case Button button:
                    button.SendClicked();
                    break;
                case CheckBox box:
                    box.IsChecked = !box.IsChecked;
                    break;
                case Cell cell:
                    var list = (ListView)cell.Parent;
                    list.NotifyRowTapped(list.TemplatedItems.IndexOf(cell), cell);
                    break;
                case View view:
                    // Every tap recognizer fires on one tap, whatever its NumberOfTapsRequired,
                    // where a phone fires a double-tap recognizer only after two taps.
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.SendTapped(view);
                    break;
            }
        }

        public string Render()
        {
            Items.Clear();
            var text = new StringBuilder();
            var page = shown.LastOrDefault();
            if (page != null)
            {
                text.AppendLine("════ " + page.Title + " ════");
                Write(page, text, "");
            }
            if (UserDialogs.Instance.Loading != null)
                text.AppendLine("    … " + UserDialogs.Instance.Loading);
            if (Alert != null)
                text.AppendLine($"  ┌ {Alert.Title}\n  │ {Alert.Message}\n  └ [{Alert.Cancel}] (Enter)");
            return text.ToString();
        }

        void Write(Element element, StringBuilder text, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    Line(text, indent, null, label.Text);
                    return;
                case Entry entry:
                    var typed = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    Line(text, indent, entry, $"{entry.Placeholder}: {typed}_" + (entry.IsEnabled ? "" : " (locked)"));
                    return;
                case CheckBox box:
                    Line(text, indent, box, box.IsChecked ? "[x]" : "[ ]");
                    return;
                case Button button:
                    Line(text, indent, button, "< " + button.Text + " >");
                    return;
                case ZXingBarcodeImageView code:
                    foreach (var row in Draw(code))
                        Line(text, indent, null, row);
                    return;
                case Image image:
                    Line(text, indent, null, "image " + Name(image.Source));
                    return;
                case ListView list:
                    foreach (var cell in list.TemplatedItems)
                    {
                        Line(text, indent, cell, "row");
                        if (cell is ViewCell row)
                            Write(row.View, text, indent + "    ");
                    }
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    Line(text, indent, view, "tap");
                    indent += "    ";
                    break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Write(child, text, indent);
        }

        void Line(StringBuilder text, string indent, Element item, string line)
        {
            if (item != null)
            {
                Items.Add(item);
                text.AppendLine($"{indent}[{Items.Count}] {line}");
            }
            else if (!string.IsNullOrEmpty(line))
                text.AppendLine(indent + "    " + line);
        }

        static string Name(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case StreamImageSource stream:
                    using (var bytes = stream.Stream(CancellationToken.None).Result)
                        return bytes.Length + " bytes";
                default:
                    return source?.ToString();
            }
        }

        /// <summary>
        /// The code ZXing.Net encodes for the view, two module rows a text line.
        /// </summary>
        static IEnumerable<string> Draw(ZXingBarcodeImageView view)
        {
            if (string.IsNullOrEmpty(view.BarcodeValue))
                yield break;
            // The code is encoded at its smallest size with a margin of 1; the view's
            // BarcodeOptions and size are not used, unlike on a phone.
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 1 } };
            var matrix = new MultiFormatWriter().encode(view.BarcodeValue, view.BarcodeFormat, 0, 0, hints);
            for (var y = 0; y < matrix.Height; y += 2)
                yield return string.Concat(Enumerable.Range(0, matrix.Width).Select(x =>
                    " ▀▄█"[(matrix[x, y] ? 1 : 0) + (y + 1 < matrix.Height && matrix[x, y + 1] ? 2 : 0)]));
        }
    }
}
