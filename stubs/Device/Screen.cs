// Stands in for the phone's screen and touch input: prints what is on top as text and performs the user's actions.
//
// After each action the screen shows the thing on top: an open permission prompt, else an open alert or action
// sheet, else the top popup, else the top modal page, else the current page of the app's MainPage. A page is shown
// as its visible elements in order, one a line:  NAME KIND "TEXT" [tap] (disabled)
// NAME is the element's x:Name or AutomationId ("-" if it has none), KIND its type; list items are shown under
// their list as "item N" with their elements below. The notices that came up since the last step (toasts, what the
// app opened, crashes) follow, each after "* ".
//
// Input, one action a line (TARGET is an element's name, else its text (an image's is "image FILE"), else its image's
// file, else part of its text, else its kind; a trailing " #N" takes the Nth match):
//   tap TARGET            Button, ImageButton, a tap gesture or touch effect (the nearest one above TARGET),
//                         CheckBox/Switch (toggles), RadioButton, Entry (focuses), a tab or toolbar item, a list item,
//                         a link of the page in a web view (its text and links show under the view)
//   type TARGET = TEXT    focus an Entry/Editor and replace its text
//   enter TARGET = TEXT   the same, then the keyboard's return key (Completed)
//   pick TARGET = ITEM    choose an item of a list (its text or #N) or of a Picker; a TimePicker's HH:mm (a time picker
//                         that the app opens shows "(open)" until then); a Slider's value or a rating bar's stars; a
//                         calendar's day yyyy-MM-dd (the calendar shows its month and blackout days)
//   pick ITEM             choose the list item that shows ITEM, in any list on the screen
//   pick MAP = LAT LNG    drag a map's camera to that position (a map's pins are shown under it, tapped by their text)
//   answer BUTTON         press a button of the open alert or action sheet
//   back                  the Android back button
//   location LAT LNG      set the device's position;  location off  turns location off
//   grant [PERMISSION]    allow the open permission prompt (or set the permission in the system settings)
//   deny [PERMISSION]     deny it
//   wait [MS]             let time pass (1000 ms by default); beyond its first 2 s, the timers of Device.StartTimer
//                         have it pass at once (each tick in turn), so a long wait takes little real time
//   show                  print the screen again
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfCalendar.XForms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Essentials = Xamarin.Essentials;

namespace LorbeTra.Device
{
    /// <summary>A user action the screen could not carry out (nothing matches, or nothing to answer).</summary>
    public class ScreenException : Exception
    {
        public ScreenException(string message)
            : base(message)
        {
        }
    }

    public sealed class Screen
    {
        static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        readonly UiLoop loop;
        readonly Notices notices;
        readonly object subscriber = new object();
        readonly List<object> alerts = new List<object>();
        readonly ConditionalWeakTable<Element, List<Realized>> realized = new ConditionalWeakTable<Element, List<Realized>>();
        readonly ConditionalWeakTable<TimePicker, object> timeDialogs = new ConditionalWeakTable<TimePicker, object>();
        List<Page> shown = new List<Page>();
        VisualElement focused;

        public Screen(UiLoop loop, Notices notices)
        {
            this.loop = loop;
            this.notices = notices;
            loop.Crashed += Crash;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) => AddAlert(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) => AddAlert(args));
        }

        /// <summary>The text of the last Render or Do.</summary>
        public string Text { get; private set; } = "";

        /// <summary>Performs one input line (see the top of this file), lets the app settle and returns the screen.</summary>
        public string Do(string line)
        {
            line = (line ?? "").Trim();
            var wait = Regex.Match(line, @"^wait(?:\s+(\d+))?$");
            if (wait.Success)
            {
                int ms = wait.Groups[1].Success ? int.Parse(wait.Groups[1].Value) : 1000;
                var slept = System.Diagnostics.Stopwatch.StartNew();
                Thread.Sleep(Math.Min(ms, 2000));
                loop.AdvanceTimers(TimeSpan.FromMilliseconds(Math.Max(0, ms - slept.ElapsedMilliseconds)));
            }
            else if (line.Length > 0 && line != "show")
            {
                loop.Invoke(() => Guard(() => Perform(line)));
            }
            Settle();
            return Render();
        }

        /// <summary>Runs the UI loop until the app is idle, telling pages that appear and disappear as Android would.</summary>
        public void Settle()
        {
            // A phone has no such limit. Here, after 50 rounds in which pages or web views still
            // change, Settle returns without an error and the screen is drawn as it stands.
            for (int round = 0; round < 50; round++)
            {
                loop.WaitUntilIdle(WaitingOnUser);
                bool changed = false;
                // The single | runs both SyncPages and LoadWebViews in every round, so web views
                // load in the same round as the page that brings them appears.
                loop.Invoke(() => Guard(() => changed = SyncPages() | LoadWebViews()));
                if (!changed)
                {
                    return;
                }
            }
        }

        public string Render()
        {
            var text = new StringBuilder(loop.Invoke(Draw));
            foreach (var notice in notices.Take())
            {
                text.Append("* ").Append(notice).Append('\n');
            }
            Text = text.ToString();
            return Text;
        }

        /// <summary>Stops listening for the app's alerts (the app is being closed).</summary>
        public void Detach()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            loop.Crashed -= Crash;
        }

        /// <summary>Runs app code for the user: an exception from it is the app crashing, shown as a notice.</summary>
        void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (ScreenException)
            {
                throw;
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Crash(e.InnerException);
            }
            catch (Exception e)
            {
                Crash(e);
            }
        }

        void Crash(Exception e)
        {
            notices.Add("crash: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        void AddAlert(object args)
        {
            lock (alerts)
            {
                alerts.Add(args);
            }
        }

        object TopAlert()
        {
            lock (alerts)
            {
                return alerts.LastOrDefault();
            }
        }

        bool WaitingOnUser()
        {
            // An open popup (a question, a list; not the app's loading popup) or the scanner awaits the user too, once no
            // request is in flight under it.
            var top = (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? ModalStack.LastOrDefault();
            return TopAlert() != null || Essentials.Platform.Prompts.Count > 0
                || loop.RequestsInFlight == 0 && top != null && top.GetType().Name != "LoadingPopupPage" && (top is PopupPage || top.Title == "Scan");
        }

        // ---- what is on top ----

        static Page MainPage => Application.Current?.MainPage;

        static IReadOnlyList<Page> ModalStack => MainPage?.Navigation.ModalStack ?? new List<Page>();

        /// <summary>The page shown under the popups, from its root container down to the current page.</summary>
        static List<Page> PageChain()
        {
            var chain = new List<Page>();
            var page = ModalStack.LastOrDefault() ?? MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = page is IPageContainer<Page> container ? container.CurrentPage
                    : page is FlyoutPage flyout ? flyout.Detail
                    : null;
            }
            return chain;
        }

        /// <summary>Sends Appearing/Disappearing when the page on screen changes, and lets pages show alerts.</summary>
        bool SyncPages()
        {
            bool changed = false;
            foreach (var page in AllPages())
            {
                if (!page.IsPlatformEnabled)
                {
                    // A phone's platform sets IsPlatformEnabled when it builds a page's renderer.
                    // Here it is set by reflection on every page reachable from MainPage, the
                    // modal stack and the popup stack, and no renderer stands behind it.
                    IsPlatformEnabled.SetValue(page, true);
                    changed = true;
                }
            }
            var now = PageChain();
            foreach (var gone in shown.Where(p => !now.Contains(p)).Reverse())
            {
                ((IPageController)gone).SendDisappearing();
                changed = true;
            }
            foreach (var page in now.Where(p => !shown.Contains(p)))
            {
                ((IPageController)page).SendAppearing();
                changed = true;
            }
            shown = now;
            return changed;
        }

        /// <summary>Lets the web views on screen load the address that the app gave them, as their renderer does.</summary>
        bool LoadWebViews()
        {
            var (where, page) = TopPage();
            return page != null && Lines(where, page).Select(l => l.Element).OfType<WebView>().ToList().Count(WebViews.Load) > 0;
        }

        static IEnumerable<Page> AllPages()
        {
            var roots = new List<Page>();
            if (MainPage != null)
            {
                roots.Add(MainPage);
            }
            roots.AddRange(ModalStack);
            roots.AddRange(PopupNavigation.Instance.PopupStack);
            var all = new List<Page>();
            void Add(Page page)
            {
                if (page == null || all.Contains(page))
                {
                    return;
                }
                all.Add(page);
                if (page is NavigationPage navigation)
                {
                    navigation.Pages.ToList().ForEach(Add);
                }
                else if (page is MultiPage<Page> multi)
                {
                    multi.Children.ToList().ForEach(Add);
                }
                else if (page is FlyoutPage flyout)
                {
                    Add(flyout.Flyout);
                    Add(flyout.Detail);
                }
            }
            roots.ForEach(Add);
            return all;
        }

        // ---- drawing ----

        sealed class Line
        {
            public Element Element;
            public int Depth;
            public string Id;
            public string Shown;
            public List<string> Words = new List<string>();
            public Action Tap;
            public Element List;
            public object Item;
            public Element Root;
        }

        /// <summary>One realised entry of an ItemsView: a header, group header, item, footer or empty view.</summary>
        sealed class Realized
        {
            public string Kind;
            public object Data;
            public Element View;
        }

        string Draw()
        {
            var text = new StringBuilder();
            var prompt = Essentials.Platform.Prompts.FirstOrDefault();
            var alert = TopAlert();
            if (prompt != null)
            {
                text.Append("== permission ").Append(prompt.Permission).Append('\n');
                text.Append("Allow LorbeTra to use ").Append(prompt.Permission).Append("?\n");
                text.Append("[grant] [deny]\n");
                return text.ToString();
            }
            if (alert is AlertArguments a)
            {
                text.Append("== alert \"").Append(a.Title).Append("\"\n");
                text.Append(a.Message).Append('\n');
                text.Append(a.Accept == null ? "" : "[" + a.Accept + "] ").Append('[').Append(a.Cancel).Append("]\n");
                return text.ToString();
            }
            if (alert is ActionSheetArguments sheet)
            {
                text.Append("== action sheet \"").Append(sheet.Title).Append("\"\n");
                foreach (var button in SheetButtons(sheet))
                {
                    text.Append('[').Append(button).Append("]\n");
                }
                return text.ToString();
            }
            var (where, page) = TopPage();
            if (page == null)
            {
                return "== nothing on screen\n";
            }
            text.Append("== ").Append(where).Append(' ').Append(page.GetType().Name);
            if (!string.IsNullOrEmpty(page.Title))
            {
                text.Append(" \"").Append(page.Title).Append('"');
            }
            text.Append('\n');
            foreach (var line in Lines(where, page).Where(l => l.Shown != null))
            {
                text.Append(new string(' ', line.Depth * 2)).Append(line.Shown).Append('\n');
            }
            return text.ToString();
        }

        static IEnumerable<string> SheetButtons(ActionSheetArguments sheet)
        {
            var buttons = (sheet.Buttons ?? Enumerable.Empty<string>()).ToList();
            if (sheet.Destruction != null)
            {
                buttons.Add(sheet.Destruction);
            }
            if (sheet.Cancel != null)
            {
                buttons.Add(sheet.Cancel);
            }
            return buttons;
        }

        (string Where, Page Page) TopPage()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                return ("popup", popup);
            }
            var chain = PageChain();
            return (ModalStack.Count > 0 ? "modal" : "page", chain.LastOrDefault());
        }

        List<Line> Lines(string where, Page page)
        {
            var lines = new List<Line>();
            if (where != "popup")
            {
                foreach (var tabs in PageChain().OfType<MultiPage<Page>>())
                {
                    var line = new Line { Id = "tabs", Shown = "tabs:" };
                    foreach (var tab in tabs.Children)
                    {
                        string title = tab.Title ?? tab.GetType().Name;
                        line.Shown += tab == tabs.CurrentPage ? " [" + title + "]" : " " + title;
                        lines.Add(new Line { Shown = null, Words = { title }, Tap = () => tabs.CurrentPage = tab });
                    }
                    lines.Add(line);
                }
                foreach (var item in page.ToolbarItems)
                {
                    lines.Add(new Line { Id = item.AutomationId, Shown = "toolbar \"" + item.Text + "\"", Words = { item.Text }, Tap = ((IMenuItemController)item).Activate });
                }
            }
            if (page is ContentPage content && content.Content != null)
            {
                Walk(content.Content, 0, lines, null);
            }
            return lines;
        }

        void Walk(Element element, int depth, List<Line> lines, (Element List, HashSet<object> Items)? list)
        {
            if (element is TimePicker picker && !timeDialogs.TryGetValue(picker, out _))
            {
                // The app's Focus() on a time picker, shown or hidden, opens the phone's time dialog.
                timeDialogs.Add(picker, null);
                picker.FocusChangeRequested += (sender, request) =>
                {
                    // Every focus request on a time picker succeeds here, even one on a hidden
                    // picker. Focusing it marks the picker as focused, which stands for its open
                    // dialog.
                    request.Result = true;
                    if (request.Focus)
                    {
                        Focus(picker);
                    }
                    else if (focused == picker)
                    {
                        Unfocus();
                    }
                };
            }
            // A hidden time picker that is focused still shows, drawn with "(open)", because its
            // dialog is open although the picker itself is not visible.
            if (element is VisualElement visual && !visual.IsVisible && !(element is TimePicker && visual.IsFocused))
            {
                return;
            }
            if (list != null && element.BindingContext != null && list.Value.Items.Contains(element.BindingContext)
                && element.Parent?.BindingContext != element.BindingContext)
            {
                var items = list.Value.Items.ToList();
                lines.Add(ItemLine(list.Value.List, element.BindingContext, items.IndexOf(element.BindingContext), depth, element));
                depth++;
                list = null;
            }
            var line = Describe(element, depth);
            if (line != null)
            {
                lines.Add(line);
                depth++;
            }
            if (element is ItemsView itemsView)
            {
                WalkItems(itemsView, depth, lines);
                return;
            }
            if (element is WebView web && WebViews.PageOf(web) is WebPage page)
            {
                lines.AddRange(page.Text.Select(t => new Line { Depth = depth, Shown = "- text \"" + t + "\"", Words = { t } }));
                lines.AddRange(page.Links.Select(l => new Line { Depth = depth, Shown = "- link \"" + l.Text + "\" [tap]", Words = { l.Text }, Tap = () => WebViews.Go(web, page.Source, l.Href) }));
            }
            if (element is Xamarin.Forms.GoogleMaps.Map map)
            {
                foreach (var pin in map.Pins.ToList())
                {
                    string icon = string.Join(" ", Descendants(pin.Icon?.View).OfType<Label>().Select(l => l.Text));
                    lines.Add(new Line { Depth = depth, Shown = "pin \"" + icon + "\" " + pin.Label + " [tap]", Words = { icon, pin.Label }, Tap = () => map.SendPinClicked(pin) });
                }
                return;
            }
            if (IsLeaf(element))
            {
                return;
            }
            var source = StandInItems(element);
            if (source != null)
            {
                list = (element, new HashSet<object>(source, ReferenceEqualityComparer.Instance));
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Walk(child, depth, lines, list);
            }
        }

        static Line ItemLine(Element list, object item, int index, int depth, Element root)
        {
            return new Line { Depth = depth, Shown = "item " + (index + 1), List = list, Item = item, Root = root };
        }

        static bool IsLeaf(Element element)
        {
            return element is Label || element is Button || element is InputView || element is Picker || element is Image
                || element is ImageButton || element is CheckBox || element is Switch || element is TimePicker
                || element is Slider || element is WebView || element is ActivityIndicator;
        }

        /// <summary>The items of a stand-in list control (one with ItemsSource and a settable SelectedItem).</summary>
        static IEnumerable<object> StandInItems(Element element)
        {
            if (element is ItemsView || element is Picker)
            {
                return null;
            }
            var selected = PropertyOf(element, "SelectedItem");
            if (selected == null || !selected.CanWrite)
            {
                return null;
            }
            return (PropertyOf(element, "ItemsSource")?.GetValue(element) as IEnumerable)?.Cast<object>().Where(i => i != null).ToList();
        }

        /// <summary>The most derived public property of that name (a stand-in may hide an inherited one).</summary>
        static PropertyInfo PropertyOf(object target, string name)
        {
            for (var type = target?.GetType(); type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        void WalkItems(ItemsView view, int depth, List<Line> lines)
        {
            int index = 0;
            foreach (var entry in Realize(view))
            {
                if (entry.Kind == "item")
                {
                    string current = view is Xamarin.Forms.CarouselView carousel && carousel.Position == index ? " (current)" : "";
                    var itemLine = ItemLine(view, entry.Data, index++, depth, entry.View);
                    itemLine.Shown += current;
                    lines.Add(itemLine);
                    Walk(entry.View, depth + 1, lines, null);
                }
                else
                {
                    Walk(entry.View, depth, lines, null);
                }
            }
        }

        /// <summary>
        /// Creates the views of an ItemsView from its ItemsSource and templates, as its renderer would: each item's
        /// view has the item as BindingContext. Views of items still present are kept from the last time.
        /// </summary>
        List<Realized> Realize(ItemsView view)
        {
            var old = realized.TryGetValue(view, out var last) ? last : new List<Realized>();
            var now = new List<Realized>();
            void Add(string kind, object data, DataTemplate template, bool inherit)
            {
                var reuse = old.FirstOrDefault(r => r.Kind == kind && ReferenceEquals(r.Data, data));
                if (reuse != null)
                {
                    old.Remove(reuse);
                    now.Add(reuse);
                    return;
                }
                Element made;
                if (data is Element given && template == null)
                {
                    made = given;
                }
                else if (template == null)
                {
                    // With no template, an item that is not an Element is shown as a Label holding
                    // its ToString(); a null item gives a Label with null text.
                    made = new Label { Text = data?.ToString() };
                }
                else
                {
                    if (template is DataTemplateSelector selector)
                    {
                        template = selector.SelectTemplate(data, view);
                    }
                    var content = template.CreateContent();
                    made = content is ViewCell cell ? cell.View : (Element)content;
                }
                view.AddLogicalChild(made);
                if (!inherit)
                {
                    made.BindingContext = data;
                }
                now.Add(new Realized { Kind = kind, Data = data, View = made });
            }
            void AddDecoration(string kind, object data, DataTemplate template)
            {
                if (data != null || template != null)
                {
                    Add(kind, data, template, data == null);
                }
            }

            var structured = view as StructuredItemsView;
            if (structured != null)
            {
                AddDecoration("header", structured.Header, structured.HeaderTemplate);
            }
            var source = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var grouped = view as GroupableItemsView;
            foreach (var data in source)
            {
                if (grouped != null && grouped.IsGrouped && data is IEnumerable group)
                {
                    Add("group", data, grouped.GroupHeaderTemplate, false);
                    foreach (var item in group)
                    {
                        Add("item", item, view.ItemTemplate, false);
                    }
                }
                else
                {
                    Add("item", data, view.ItemTemplate, false);
                }
            }
            if (source.Count == 0)
            {
                AddDecoration("empty", view.EmptyView, view.EmptyViewTemplate);
            }
            if (structured != null)
            {
                AddDecoration("footer", structured.Footer, structured.FooterTemplate);
            }
            foreach (var gone in old)
            {
                view.RemoveLogicalChild(gone.View);
            }
            realized.AddOrUpdate(view, now);
            return now;
        }

        /// <summary>The element's line, or null for a plain container with no name (its children still show).</summary>
        static Line Describe(Element element, int depth)
        {
            string id = !string.IsNullOrEmpty(element.StyleId) ? element.StyleId
                : element is VisualElement v && !string.IsNullOrEmpty(v.AutomationId) ? v.AutomationId
                : null;
            string kind = element.GetType().Name;
            var words = new List<string>();
            string text = null;
            string extra = "";
            bool control = true;
            switch (element)
            {
                case Label label:
                    control = false;
                    text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    break;
                case Button button:
                    text = button.Text;
                    break;
                case InputView input:
                    text = input is Entry entry && entry.IsPassword ? new string('•', input.Text?.Length ?? 0) : input.Text ?? "";
                    if (!string.IsNullOrEmpty(input.Placeholder))
                    {
                        extra += " placeholder \"" + input.Placeholder + "\"";
                        words.Add(input.Placeholder);
                    }
                    break;
                case Picker picker:
                    text = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    extra = " of " + string.Join(" | ", picker.Items);
                    if (!string.IsNullOrEmpty(picker.Title))
                    {
                        words.Add(picker.Title);
                    }
                    break;
                case TimePicker time:
                    text = time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
                    extra = time.IsFocused ? " (open)" : "";
                    break;
                case SfCalendar calendar:
                    // The month on show and its days that can't be touched (blacked out).
                    text = calendar.DisplayDate.ToString("MMMM yyyy", CultureInfo.InvariantCulture);
                    var blackout = (calendar.BlackoutDates ?? new List<DateTime>()).Where(d => d.Year == calendar.DisplayDate.Year && d.Month == calendar.DisplayDate.Month);
                    extra = " blackout [" + string.Join(" ", blackout.Select(d => d.Day).Distinct().OrderBy(d => d)) + "]";
                    words.Add(kind);
                    break;
                case Slider slider:
                    text = slider.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case CheckBox check:
                    extra = check.IsChecked ? " [x]" : " [ ]";
                    break;
                case Switch toggle:
                    extra = toggle.IsToggled ? " on" : " off";
                    break;
                case RadioButton radio:
                    text = radio.ContentAsString();
                    extra = radio.IsChecked ? " (o)" : " ( )";
                    break;
                case WebView web:
                    text = web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource ? "(html)" : "";
                    break;
                case ActivityIndicator busy:
                    if (!busy.IsRunning)
                    {
                        return null;
                    }
                    extra = " running";
                    break;
                case ItemsView items:
                    int count = items.ItemsSource?.Cast<object>().Count() ?? 0;
                    extra = " (" + count + (count == 1 ? " item)" : " items)");
                    break;
                default:
                    control = false;
                    text = (PropertyOf(element, "Text") ?? PropertyOf(element, "BarcodeValue"))?.GetValue(element) as string;
                    break;
            }
            var image = ImageOf(element);
            if (image != null)
            {
                extra += " " + image;
                words.Add(image);
            }
            bool tappable = element is View view && IsTappable(view);
            if (!control && id == null && string.IsNullOrEmpty(text) && image == null && !tappable && StandInItems(element) == null)
            {
                return null;
            }
            var line = new Line { Element = element, Depth = depth, Id = id };
            line.Shown = (id ?? "-") + " " + kind + (text == null ? "" : " \"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"") + extra
                + (tappable ? " [tap]" : "") + (IsEnabled(element) ? "" : " (disabled)");
            if (!string.IsNullOrEmpty(text))
            {
                words.Insert(0, text);
            }
            line.Words = words;
            return line;
        }

        static string ImageOf(Element element)
        {
            var property = PropertyOf(element, element is Button ? "ImageSource" : "Source");
            if (property == null || !typeof(ImageSource).IsAssignableFrom(property.PropertyType))
            {
                return null;
            }
            switch (property.GetValue(element))
            {
                case FileImageSource file:
                    return "image " + file.File;
                case UriImageSource uri:
                    return "image " + uri.Uri;
                case ImageSource other:
                    return "image (" + other.GetType().Name + ")";
                default:
                    return null;
            }
        }

        static bool IsTappable(View view)
        {
            return view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || TouchEffect.GetCommand(view) != null;
        }

        static bool IsEnabled(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is VisualElement visual && !visual.IsEnabled)
                {
                    return false;
                }
            }
            return true;
        }

        // ---- actions ----

        void Perform(string line)
        {
            var parts = Regex.Match(line, @"^(\S+)\s*(.*)$");
            string verb = parts.Groups[1].Value.ToLowerInvariant();
            string rest = parts.Groups[2].Value.Trim();
            switch (verb)
            {
                case "tap":
                    Unfocus();
                    Tap(Find(rest, l => true));
                    break;
                case "type":
                case "enter":
                    Type(rest, verb == "enter");
                    break;
                case "pick":
                    Pick(rest);
                    break;
                case "answer":
                    Answer(rest);
                    break;
                case "back":
                    Unfocus();
                    Back();
                    break;
                case "location":
                    SetLocation(rest);
                    break;
                case "grant":
                case "deny":
                    Permission(rest, verb == "grant");
                    break;
                default:
                    throw new ScreenException("unknown action \"" + verb + "\" (tap, type, enter, pick, answer, back, location, grant, deny, wait, show)");
            }
        }

        List<Line> CurrentLines()
        {
            if (Essentials.Platform.Prompts.Count > 0 || TopAlert() != null)
            {
                throw new ScreenException("a dialog is open: answer it first");
            }
            var (where, page) = TopPage();
            if (page == null)
            {
                throw new ScreenException("nothing on screen");
            }
            return Lines(where, page);
        }

        Line Find(string target, Func<Line, bool> filter)
        {
            int nth = 1;
            var numbered = Regex.Match(target, @"^(.*\S)\s+#(\d+)$");
            if (numbered.Success)
            {
                target = numbered.Groups[1].Value;
                nth = int.Parse(numbered.Groups[2].Value);
            }
            // The tiers are not merged: " #N" counts only within the first tier that has any
            // match. For "tap Save #2" with two elements whose text is "Save", the second one is
            // chosen, and an element whose name is "Save" would take precedence over both.
            var lines = CurrentLines().Where(l => (l.Element != null || l.Tap != null) && filter(l)).ToList();
            var tiers = new[]
            {
                lines.Where(l => l.Id == target).ToList(),
                lines.Where(l => l.Words.Any(w => string.Equals(w?.Trim(), target, StringComparison.OrdinalIgnoreCase))).ToList(),
                lines.Where(l => l.Words.Contains("image " + target)).ToList(),
                lines.Where(l => l.Words.Any(w => w != null && w.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0)).ToList(),
                lines.Where(l => l.Element?.GetType().Name == target).ToList(),
            };
            var found = tiers.FirstOrDefault(t => t.Count > 0);
            if (found == null || found.Count < nth)
            {
                throw new ScreenException("nothing on the screen matches \"" + target + "\"" + (nth > 1 ? " #" + nth : ""));
            }
            return found[nth - 1];
        }

        void Tap(Line line)
        {
            if (line.Tap != null)
            {
                line.Tap();
                return;
            }
            var element = line.Element;
            if (!IsEnabled(element))
            {
                notices.Add("tap on " + Name(line) + ": it is disabled, nothing happens");
                return;
            }
            switch (element)
            {
                case Button button:
                    button.SendClicked();
                    TapGestures(button);
                    return;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    TapGestures(imageButton);
                    return;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case RadioButton radio:
                    radio.IsChecked = true;
                    return;
                case InputView input:
                    Focus(input);
                    return;
            }
            var lines = CurrentLines();
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view && TapGestures(view))
                {
                    return;
                }
                var item = lines.FirstOrDefault(l => l.Item != null && l.Root == e);
                if (item != null)
                {
                    Select(item);
                    return;
                }
            }
            notices.Add("tap on " + Name(line) + ": nothing happens");
        }

        static string Name(Line line)
        {
            return line.Id ?? "\"" + line.Words.FirstOrDefault() + "\"";
        }

        /// <summary>Runs a view's touch effect command and its tap gestures, as a touch on it does.</summary>
        static bool TapGestures(View view)
        {
            bool tapped = false;
            var command = TouchEffect.GetCommand(view);
            if (command != null)
            {
                var parameter = TouchEffect.GetCommandParameter(view);
                if (command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
                tapped = true;
            }
            foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                gesture.SendTapped(view);
                tapped = true;
            }
            return tapped;
        }

        void Focus(VisualElement element)
        {
            if (focused == element)
            {
                return;
            }
            Unfocus();
            focused = element;
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        void Unfocus()
        {
            var was = focused;
            focused = null;
            if (was != null)
            {
                ((IVisualElementController)was).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }
        }

        void Type(string rest, bool enter)
        {
            var parts = Regex.Match(rest, @"^(.*?)\s*=\s?(.*)$");
            if (!parts.Success)
            {
                throw new ScreenException("write: type TARGET = TEXT");
            }
            var line = Find(parts.Groups[1].Value, l => l.Element is InputView || WritableText(l.Element) != null);
            if (!IsEnabled(line.Element))
            {
                notices.Add("type into " + Name(line) + ": it is disabled, nothing happens");
                return;
            }
            if (line.Element is InputView input && input.IsReadOnly)
            {
                notices.Add("type into " + Name(line) + ": it is read-only, nothing happens");
                return;
            }
            string text = parts.Groups[2].Value;
            if (line.Element is VisualElement visual)
            {
                Focus(visual);
            }
            if (line.Element is InputView field)
            {
                field.Text = field.MaxLength >= 0 && text.Length > field.MaxLength ? text.Substring(0, field.MaxLength) : text;
            }
            else
            {
                WritableText(line.Element).SetValue(line.Element, text);
            }
            if (enter && line.Element is Entry entry)
            {
                // Only an Entry receives Completed from "enter"; for an Editor or another text
                // control, "enter" just replaces the text as "type" does.
                entry.SendCompleted();
            }
        }

        static PropertyInfo WritableText(Element element)
        {
            var property = PropertyOf(element, "Text");
            return property != null && property.CanWrite && property.PropertyType == typeof(string) && !(element is Label) && !(element is Button) ? property : null;
        }

        void Pick(string rest)
        {
            var parts = Regex.Match(rest, @"^(.*?)\s*=\s?(.*)$");
            if (!parts.Success)
            {
                var any = FindItem(null, rest) ?? throw new ScreenException("no list item on the screen shows \"" + rest + "\"");
                Unfocus();
                Select(any);
                return;
            }
            string value = parts.Groups[2].Value.Trim();
            var line = Find(parts.Groups[1].Value, l => l.Element is ItemsView || l.Element is Picker || l.Element is TimePicker || l.Element is SfCalendar
                || l.Element is Slider || l.Element is Xamarin.Forms.GoogleMaps.Map || StandInItems(l.Element) != null || PropertyOf(l.Element, "Rating") != null);
            if (line.Element != focused)
            {
                Unfocus();
            }
            if (!IsEnabled(line.Element))
            {
                notices.Add("pick in " + Name(line) + ": it is disabled, nothing happens");
                return;
            }
            switch (line.Element)
            {
                case Picker picker:
                    // An exact item text is tried first, then part of a text, and a "#N" value
                    // overrides both. For example, "#2" selects index 1, and an N outside the
                    // items throws.
                    int index = picker.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        index = picker.Items.ToList().FindIndex(i => i.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                    }
                    var number = Regex.Match(value, @"^#(\d+)$");
                    if (number.Success)
                    {
                        index = int.Parse(number.Groups[1].Value) - 1;
                    }
                    if (index < 0 || index >= picker.Items.Count)
                    {
                        throw new ScreenException("the picker has no item \"" + value + "\"");
                    }
                    picker.SelectedIndex = index;
                    return;
                case TimePicker time:
                    // The time dialog opens, takes the time and closes.
                    Focus(time);
                    time.Time = TimeSpan.ParseExact(value, @"h\:mm", CultureInfo.InvariantCulture);
                    Unfocus();
                    return;
                case SfCalendar calendar:
                    calendar.Select(DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    return;
                case Slider slider:
                    slider.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    return;
                case Xamarin.Forms.GoogleMaps.Map map:
                    var at = value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                    // The camera is moved to a fixed span of 0.01 degrees each way, so unlike a
                    // drag on a phone, the zoom the app had set is not kept.
                    map.MoveToRegion(new Xamarin.Forms.GoogleMaps.MapSpan(new Xamarin.Forms.GoogleMaps.Position(at[0], at[1]), 0.01, 0.01));
                    return;
            }
            var rating = PropertyOf(line.Element, "Rating");
            if (rating != null)
            {
                rating.SetValue(line.Element, Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), rating.PropertyType));
                return;
            }
            var item = FindItem(line.Element, value) ?? throw new ScreenException(Name(line) + " has no item \"" + value + "\"");
            Select(item);
        }

        /// <summary>The item line of a list (or of any list) whose item shows the text, or "#N" for the Nth item.</summary>
        Line FindItem(Element list, string value)
        {
            var lines = CurrentLines();
            var items = lines.Where(l => l.Item != null && (list == null || l.List == list)).ToList();
            var number = Regex.Match(value, @"^#(\d+)$");
            if (number.Success && list != null)
            {
                int n = int.Parse(number.Groups[1].Value);
                return items.Count >= n ? items[n - 1] : null;
            }
            List<string> TextsOf(Line item)
            {
                int start = lines.IndexOf(item);
                var texts = lines.Skip(start + 1).TakeWhile(l => l.Depth > item.Depth).SelectMany(l => l.Words).ToList();
                texts.Add(item.Item.ToString());
                return texts;
            }
            return items.FirstOrDefault(i => TextsOf(i).Any(t => string.Equals(t?.Trim(), value, StringComparison.OrdinalIgnoreCase)))
                ?? items.FirstOrDefault(i => TextsOf(i).Any(t => t != null && t.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        /// <summary>A touch on a list item: selects it (or, in a list without selection, touches its view).</summary>
        void Select(Line item)
        {
            switch (item.List)
            {
                case SelectableItemsView selectable when selectable.SelectionMode == SelectionMode.Single:
                    selectable.SelectedItem = item.Item;
                    return;
                case SelectableItemsView multiple when multiple.SelectionMode == SelectionMode.Multiple:
                    if (!multiple.SelectedItems.Remove(item.Item))
                    {
                        multiple.SelectedItems.Add(item.Item);
                    }
                    return;
                case Xamarin.Forms.CarouselView carousel:
                    carousel.CurrentItem = item.Item;
                    return;
                case ItemsView _:
                    var touchable = Descendants(item.Root).OfType<View>().FirstOrDefault(IsTappable);
                    if (touchable == null || !TapGestures(touchable))
                    {
                        notices.Add("tap on " + item.Shown + ": nothing happens");
                    }
                    return;
                default:
                    PropertyOf(item.List, "SelectedItem").SetValue(item.List, item.Item);
                    return;
            }
        }

        static IEnumerable<Element> Descendants(Element root)
        {
            if (root == null)
            {
                yield break;
            }
            yield return root;
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
            {
                foreach (var e in Descendants(child))
                {
                    yield return e;
                }
            }
        }

        void Answer(string button)
        {
            var alert = TopAlert() ?? throw new ScreenException("no alert is open");
            if (alert is AlertArguments a)
            {
                if (string.Equals(button, a.Accept, StringComparison.OrdinalIgnoreCase))
                {
                    Close(alert, () => a.SetResult(true));
                }
                else if (string.Equals(button, a.Cancel, StringComparison.OrdinalIgnoreCase))
                {
                    Close(alert, () => a.SetResult(false));
                }
                else
                {
                    throw new ScreenException("the alert has no button \"" + button + "\"");
                }
                return;
            }
            var sheet = (ActionSheetArguments)alert;
            string chosen = SheetButtons(sheet).FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase))
                ?? throw new ScreenException("the action sheet has no button \"" + button + "\"");
            Close(alert, () => sheet.SetResult(chosen));
        }

        void Close(object alert, Action answer)
        {
            lock (alerts)
            {
                alerts.Remove(alert);
            }
            answer();
        }

        /// <summary>Android's back button: closes a dialog, else the top popup, else the top modal page, else goes back
        /// in the MainPage's navigation; each page may refuse through OnBackButtonPressed.</summary>
        void Back()
        {
            var prompt = Essentials.Platform.Prompts.FirstOrDefault();
            if (prompt != null)
            {
                prompt.Answer(false);
                return;
            }
            var alert = TopAlert();
            if (alert is AlertArguments a)
            {
                Close(alert, () => a.SetResult(false));
                return;
            }
            if (alert is ActionSheetArguments sheet)
            {
                Close(alert, () => sheet.SetResult(sheet.Cancel));
                return;
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                {
                    // A popup that does not handle back is removed without awaiting the removal;
                    // the Settle that follows in Do lets the app run on from it.
                    PopupNavigation.Instance.RemovePageAsync(popup);
                }
                return;
            }
            var modal = ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                {
                    modal.Navigation.PopModalAsync();
                }
                return;
            }
            if (MainPage != null && !MainPage.SendBackButtonPressed())
            {
                // On a phone, back on the first page closes the app. Here the app keeps running
                // and only this notice reports it.
                notices.Add("back on the first page: Android leaves the app");
            }
        }

        void SetLocation(string rest)
        {
            if (rest == "off")
            {
                Essentials.Platform.TurnLocationOff();
                return;
            }
            // Commas are accepted as separators as well as spaces, so "location 48.1,11.5" sets
            // the same position as "location 48.1 11.5".
            var numbers = rest.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (numbers.Length != 2 || !double.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                || !double.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
            {
                throw new ScreenException("write: location LAT LNG, or location off");
            }
            Essentials.Platform.SetLocation(lat, lng);
        }

        void Permission(string name, bool grant)
        {
            // Without a name, the first open prompt is answered whatever its permission. A name
            // that matches no open prompt changes the system setting instead.
            var prompt = Essentials.Platform.Prompts.FirstOrDefault(p => name.Length == 0 || string.Equals(p.Permission, name, StringComparison.OrdinalIgnoreCase));
            if (prompt != null)
            {
                prompt.Answer(grant);
                return;
            }
            if (name.Length == 0)
            {
                throw new ScreenException("no permission prompt is open: name the permission to set it in the settings");
            }
            Essentials.Platform.SetPermission(name, grant);
        }
    }
}
