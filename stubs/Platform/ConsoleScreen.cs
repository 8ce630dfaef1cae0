// Stand-in for the phone (the Xamarin.Forms platform, which is not served here): the screen and
// touch. It prints the page on top with a number on each element that can be used, takes one command
// a line (tap, type, pick, date, back, menu, show, quit) and answers alerts and action sheets
// with the next input line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PrideRel.Platform
{
    public class ConsoleScreen
    {
        static readonly object DialogSubscriber = new object();
        readonly Application app;
        readonly System.IO.TextReader input;
        readonly bool echo;
        internal readonly System.IO.TextWriter Out;
        readonly List<(Element Element, Action Tap)> usable = new List<(Element, Action)>();
        List<Page> chain = new List<Page>();
        bool topShown;

        public ConsoleScreen(Application app, System.IO.TextReader input, System.IO.TextWriter output)
        {
            this.app = app;
            Out = output;
            this.input = input;
            echo = input != Console.In || Console.IsInputRedirected;
            ConsolePlatform.Screen = this;
            ConsolePlatform.AfterWork = Track;
        }

        public void Run()
        {
            ConsolePlatform.RunUntilIdle();
            Render();
            string line;
            while (!ConsolePlatform.QuitRequested && (line = ReadLine()) != null)
                if (!Execute(line)) break;
        }

        public void Render()
        {
            ConsolePlatform.Guarded(() =>
            {
                Track();
                topShown = true;
                if (chain.Count == 0) Out.WriteLine("== (no page) ==");
                else Print(chain.Last());
            });
        }

        public bool Execute(string line)
        {
            var parts = (line ?? "quit").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            var command = parts[0].ToLowerInvariant();
            if (command == "quit") return false;
            try
            {
                if (!Command(command, parts)) return true;
            }
            catch (Exception e) { ConsolePlatform.Report(e); }
            ConsolePlatform.RunUntilIdle();
            Render();
            return !ConsolePlatform.QuitRequested;
        }

        bool Command(string command, string[] parts)
        {
            if (command == "show") return true;
            if (command == "back") { Back(); return true; }
            if (command == "menu")
            {
                var flyout = chain.OfType<FlyoutPage>().LastOrDefault();
                if (flyout == null) return Fail("this page has no menu");
                flyout.IsPresented = true;
                return true;
            }
            if (!new[] { "tap", "type", "pick", "date" }.Contains(command)) return Fail($"unknown command '{command}' (tap N, type N text, pick N text, date N yyyy-mm-dd, back, menu, show, quit)");
            if (parts.Length < 2 || !int.TryParse(parts[1], out var n) || n < 1 || n > usable.Count) return Fail($"no element numbered '{(parts.Length > 1 ? parts[1] : "")}'");
            var (element, tap) = usable[n - 1];
            var text = parts.Length > 2 ? parts[2] : "";
            if (element is VisualElement ve && !ve.IsEnabled) return Fail($"[{n}] is disabled");
            var controller = (IElementController)element;
            switch (command)
            {
                case "tap" when tap != null: tap(); return true;
                case "type" when element is InputView view:
                    // Unlike a phone, which raises Completed, or the search button's press on a
                    // SearchBar, only when the user presses the keyboard's return or search key,
                    // every type command raises it on an Entry and a SearchBar just after the new
                    // text is set, so that handler runs on each typed value.
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    controller.SetValueFromRenderer(InputView.TextProperty, text);
                    (view as Entry)?.SendCompleted();
                    (view as SearchBar as ISearchBarController)?.OnSearchButtonPressed();
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    (view as Editor)?.SendCompleted();
                    return true;
                case "pick" when element is Picker picker:
                    var index = picker.Items.IndexOf(text);
                    if (index < 0) index = picker.Items.ToList().FindIndex(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) return Fail($"[{n}] has no item '{text}'");
                    // A picker is focused while open and unfocused when closed, as on the phone.
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    controller.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    return true;
                case "date" when element is DatePicker:
                    if (!DateTime.TryParseExact(text, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return Fail($"not a date '{text}' (yyyy-mm-dd)");
                    // A date picker is focused while its dialog is open, as on the phone.
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    controller.SetValueFromRenderer(DatePicker.DateProperty, date);
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    return true;
                default: return Fail($"cannot {command} [{n}]");
            }
        }

        bool Fail(string message)
        {
            Out.WriteLine("error: " + message);
            return false;
        }

        void Back()
        {
            var flyout = chain.OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented);
            if (flyout != null) { flyout.IsPresented = false; return; }
            var modals = app.MainPage?.Navigation.ModalStack;
            if (modals?.Count > 0)
            {
                if (!modals.Last().SendBackButtonPressed()) _ = app.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (app.MainPage?.SendBackButtonPressed() != true) Out.WriteLine("(nothing to go back to)");
        }

        /// <summary>Follows the page on top: enables the platform on every page, sends Disappearing
        /// and Appearing when it changes, and prints a page that is left before it was shown.</summary>
        void Track()
        {
            var modals = app.MainPage?.Navigation.ModalStack ?? new Page[0];
            foreach (var page in new[] { app.MainPage }.Concat(modals).Where(p => p != null)) Enable(page);
            var now = new List<Page>();
            for (var page = modals.Count > 0 ? modals.Last() : app.MainPage; page != null;)
            {
                now.Add(page);
                page = page is FlyoutPage f ? (f.IsPresented ? f.Flyout : f.Detail) : (page as IPageContainer<Page>)?.CurrentPage;
            }
            if (now.SequenceEqual(chain)) return;
            var old = chain;
            if (!topShown && old.Count > 0) Print(old.Last());
            chain = now;
            topShown = false;
            foreach (var page in old.Except(now).Reverse()) ConsolePlatform.Guarded(((IPageController)page).SendDisappearing);
            foreach (var page in now) ConsolePlatform.Guarded(((IPageController)page).SendAppearing);
        }

        static void Enable(Element element)
        {
            if (element is Page page && !page.IsPlatformEnabled) page.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.OfType<Page>()) Enable(child);
        }

        void Print(Page page)
        {
            usable.Clear();
            Out.WriteLine($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ==");
            foreach (var item in chain.SelectMany(p => p.ToolbarItems).Where(i => i.IsEnabled))
                Use(item, $"toolbar: {item.Text}", ((IMenuItemController)item).Activate);
            foreach (var tabs in chain.OfType<TabbedPage>())
                foreach (var tab in tabs.Children)
                    Use(tab, $"tab: {tab.Title}{(tab == tabs.CurrentPage ? " (shown)" : "")}", () => tabs.CurrentPage = tab);
            if (page is ContentPage content) Walk(content.Content);
        }

        void Use(Element element, string text, Action tap = null)
        {
            usable.Add((element, tap));
            var disabled = element is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "";
            Out.WriteLine($"[{usable.Count}] {text}{disabled}");
        }

        void Walk(Element element)
        {
            if (element == null || element is VisualElement hidden && !hidden.IsVisible) return;
            var view = element as View;
            var tapper = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            switch (element)
            {
                case ListView list: Rows(list); return;
                // SendTapped fires the recognizer at once, whatever its NumberOfTapsRequired,
                // where a phone waits for that many taps; only the first TapGestureRecognizer of a
                // view is offered here.
                case View _ when tapper != null: Use(view, "tap: " + TextIn(view), () => tapper.SendTapped(view)); return;
                case Label label:
                    var text = label.Text ?? label.FormattedText?.ToString();
                    if (!string.IsNullOrWhiteSpace(text)) Out.WriteLine(text);
                    return;
                case Entry entry: Use(entry, $"{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}"); return;
                case SearchBar search: Use(search, $"search {search.Placeholder}: {search.Text}"); return;
                case InputView input: Use(input, $"{input.Placeholder}: {input.Text}"); return;
                // SendClicked fires only Clicked and the button's command; unlike a phone, a tap
                // here raises no Pressed or Released event.
                case Button button: Use(button, $"({button.Text})", button.SendClicked); return;
                case Picker picker:
                    Use(picker, $"{picker.Title}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "")}");
                    Out.WriteLine("    options: " + string.Join(" | ", picker.Items));
                    return;
                case DatePicker date: Use(date, $"date: {date.Date:yyyy-MM-dd}"); return;
                case Switch toggle: Use(toggle, $"switch {(toggle.IsToggled ? "on" : "off")}", () => Set(toggle, Switch.IsToggledProperty, !toggle.IsToggled)); return;
                case Image image: Out.WriteLine("image: " + Source(image.Source)); return;
                case ActivityIndicator busy: if (busy.IsRunning) Out.WriteLine("(busy)"); return;
                case WebView web: Out.WriteLine("web: " + ((web.Source as UrlWebViewSource)?.Url ?? "(html)")); return;
            }
            var isChecked = view == null ? null : CheckedProperty(view.GetType());
            if (isChecked != null)
            {
                Use(view, (bool)view.GetValue(isChecked) ? "[x]" : "[ ]", () => Set(view, isChecked, !(bool)view.GetValue(isChecked)));
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren) Walk(child);
        }

        static void Set(Element element, BindableProperty property, object value) => ((IElementController)element).SetValueFromRenderer(property, value);

        static BindableProperty CheckedProperty(Type type) =>
            type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Select(f => f.GetValue(null) as BindableProperty)
                .FirstOrDefault(p => p?.PropertyName == "IsChecked" && p.ReturnType == typeof(bool));

        void Rows(ListView list)
        {
            Walk(list.Header as View);
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < cells.Count; i++) Row(list, cells[i], i);
            Walk(list.Footer as View);
        }

        void Row(ListView list, Cell cell, int index)
        {
            var content = (cell as ViewCell)?.View;
            var tapper = Tapper(content);
            Use(list, "row: " + CellText(cell), () =>
            {
                if (tapper.Gesture != null) tapper.Gesture.SendTapped(tapper.View);
                else list.NotifyRowTapped(index, cell);
            });
            // The buttons and switches a row shows can be touched on their own, as on a phone.
            foreach (var control in Controls(content))
            {
                if (control is Button button) Use(button, $"  ({button.Text})", button.SendClicked);
                else if (control is Switch toggle) Use(toggle, $"  switch {(toggle.IsToggled ? "on" : "off")}", () => Set(toggle, Switch.IsToggledProperty, !toggle.IsToggled));
            }
        }

        static IEnumerable<View> Controls(Element element)
        {
            if (element == null || element is VisualElement ve && !ve.IsVisible) yield break;
            if (element is Button || element is Switch) { yield return (View)element; yield break; }
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var control in Controls(child)) yield return control;
        }

        static (TapGestureRecognizer Gesture, View View) Tapper(Element element)
        {
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap) return (tap, view);
            return element == null ? default : ((IElementController)element).LogicalChildren.Select(Tapper).FirstOrDefault(t => t.Gesture != null);
        }

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell text: return string.IsNullOrEmpty(text.Detail) ? text.Text : $"{text.Text} - {text.Detail}";
                case SwitchCell toggle: return $"{toggle.Text} {(toggle.On ? "on" : "off")}";
                case EntryCell entry: return $"{entry.Label}: {entry.Text}";
                case ViewCell view: return TextIn(view.View);
                default: return cell?.BindingContext?.ToString();
            }
        }

        /// <summary>The text a view shows: its labels (and images when it has no label).</summary>
        static string TextIn(Element element)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e == null || e is VisualElement ve && !ve.IsVisible) return;
                if (e is Label l) texts.Add(l.Text ?? l.FormattedText?.ToString());
                else if (e is Button b) texts.Add(b.Text);
                else if (e is InputView i) texts.Add(i.Text);
                else foreach (var child in ((IElementController)e).LogicalChildren) Collect(child);
            }
            Collect(element);
            var text = string.Join(" | ", texts.Where(t => !string.IsNullOrWhiteSpace(t)));
            if (text.Length == 0 && element is VisualElement)
                text = string.Join(" ", Enumerable.Prepend(((IElementController)element).Descendants(), element).OfType<Image>().Select(i => "image: " + Source(i.Source)));
            return text;
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return "glyph " + font.Glyph;
                case null: return "(none)";
                default: return "(stream)";
            }
        }

        // ---- dialogs: alerts, action sheets and paths are answered by the next line ----

        internal static void SubscribeToDialogs()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(DialogSubscriber, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(DialogSubscriber, Page.ActionSheetSignalName, OnActionSheet);
        }

        static void OnAlert(Page sender, AlertArguments alert)
        {
            var buttons = new[] { alert.Accept, alert.Cancel }.Where(b => b != null);
            var answer = ConsolePlatform.Screen?.Ask($"!! alert: {alert.Title}{Line(alert.Message)}\n   buttons: {string.Join(" | ", buttons)}");
            // Unlike a phone, where the alert waits for a tap on one of its buttons, any answer
            // other than the Accept text counts as the cancel button; that includes no answer when
            // the input has ended. With no Accept button the result is always false.
            alert.SetResult(alert.Accept != null && string.Equals(answer?.Trim(), alert.Accept, StringComparison.OrdinalIgnoreCase));
        }

        static void OnActionSheet(Page sender, ActionSheetArguments sheet)
        {
            var buttons = (sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).ToList();
            var answer = ConsolePlatform.Screen?.Ask($"!! choose: {sheet.Title}\n   buttons: {string.Join(" | ", buttons)}")?.Trim();
            // An answer that matches no button is passed back just as typed; if the input has
            // ended, the result is the Cancel text, or null when there is none. On a phone only a
            // shown button, or the outcome of dismissing the sheet, comes back.
            sheet.SetResult(buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase)) ?? answer ?? sheet.Cancel);
        }

        static string Line(string text) => string.IsNullOrEmpty(text) ? "" : "\n" + text;

        internal string Ask(string question)
        {
            Out.WriteLine(question);
            return ReadLine();
        }

        /// <summary>Reads the next input line; lines from a script are written out after "> ".</summary>
        string ReadLine()
        {
            var line = input.ReadLine();
            if (echo && line != null) Out.WriteLine("> " + line);
            return line;
        }
    }
}
