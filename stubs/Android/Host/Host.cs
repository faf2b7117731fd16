// Stand-in support (Android's window manager, screen and touch; no library of its own): shows the
// Forms app's visible page as text and lets the host (tests, stubs/AndroidHost) touch it.
//
// API (all static on Stubs.Host; every touch waits until the app is idle, then prints the screen if
// it changed):
//   string Screen             the visible page as text now (title, tabs, toolbar, labels, [buttons],
//                             switches, entries, search bars, pickers, list and table rows, map pins,
//                             an open alert with its [buttons]).
//   string WaitIdle()         waits until the screen has stopped changing (nothing loading), at most
//                             IdleTimeout; prints it if it changed; returns it. Call it after
//                             anything that is not a touch (launch, broadcast, alarm, notification).
//   Tap(text)                 taps what shows that text: a button, a tab, a toolbar item, a list or
//                             table row, a label or image under a tap gesture, a map pin's label,
//                             an open alert's button, a switch ("TEXT switch" flips the switch shown
//                             next to TEXT), a carousel's image (swipes to its next page). Exact
//                             text first, else the first containing it.
//   Type(text)                types into the first search bar or entry and presses enter.
//   Pick(text)                chooses that item in the picker offering it.
//   Refresh()                 pulls the first pull-to-refresh list.
//   Answer(text)              answers the open alert or action sheet with that button.
//   Back()                    the back key: closes an alert, the menu, a modal page or a pushed page.
//   Menu()                    opens or closes the master-detail menu.
//   Push(page)                pushes a page onto the navigation on screen (a debug page).
//   Activity                  the Forms activity on screen; Native(element) the renderer or cell
//                             view made for an element (native controls record what was set on them).
//   Print, IdleTimeout, Quiet, OpenedUris, Errors (exceptions thrown by renderers or page events).
// A touch that finds nothing throws InvalidOperationException with the screen in its message.
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Platform.Android;

    public static class Host
    {
        private static readonly object Gate = new object();
        private static readonly ConditionalWeakTable<object, object> Natives = new ConditionalWeakTable<object, object>();
        private static readonly ConditionalWeakTable<object, object> Hooked = new ConditionalWeakTable<object, object>();
        private static readonly List<Page> Appeared = new List<Page>();
        private static readonly List<object> Alerts = new List<object>();
        private static readonly MethodInfo CellOnTapped = typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic);
        private static bool _syncing;
        private static bool _dirty;
        private static string _printed;

        /// <summary>Page.DisplayAlert and DisplayActionSheet reach the platform as messages; the maps plugin is the phone's.</summary>
        static Host()
        {
            // A touch blocks its thread until the app is idle while the app's awaits resume on the
            // thread pool: enough pool threads at once, so none of them waits for the pool to grow.
            ThreadPool.SetMinThreads(32, 32);
            ExternalMaps.Plugin.CrossExternalMaps.Current = new ExternalMaps.Plugin.ExternalMapsAndroid();
            MessagingCenter.Subscribe<Page, AlertArguments>(Gate, Page.AlertSignalName, (page, args) => { lock (Alerts) Alerts.Add(args); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Gate, Page.ActionSheetSignalName, (page, args) => { lock (Alerts) Alerts.Add(args); });
        }

        /// <summary>Element type -> renderer type, from [assembly: ExportRenderer].</summary>
        internal static readonly Dictionary<Type, Type> Renderers = new Dictionary<Type, Type>();

        public static global::Android.App.Activity Activity { get; private set; }
        public static Action<string> Print { get; set; } = text => Console.WriteLine(text + Environment.NewLine);
        public static TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(15);
        public static TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(500);
        public static List<Uri> OpenedUris { get; } = new List<Uri>();
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static string Screen
        {
            get { return Render().Text; }
        }

        public static object Native(Element element)
        {
            object native;
            return Natives.TryGetValue(element, out native) ? native : null;
        }

        /// <summary>LoadApplication: the app's pages go on screen.</summary>
        internal static void Show(global::Android.App.Activity activity, Application app)
        {
            Activity = activity;
            _printed = null;
            lock (Alerts)
            {
                Alerts.Clear();
            }
            if (!Hooked.TryGetValue(app, out _))
            {
                Hooked.Add(app, app);
                app.PropertyChanged += (s, e) => { if (e.PropertyName == "MainPage") Sync(); };
                app.ModalPushed += (s, e) => Sync();
                app.ModalPopped += (s, e) => Sync();
            }
            Sync();
        }

        public static string WaitIdle()
        {
            var clock = Stopwatch.StartNew();
            var stable = Stopwatch.StartNew();
            var last = Render();
            while (clock.Elapsed < IdleTimeout && (last.Busy || stable.Elapsed < Quiet))
            {
                Thread.Sleep(50);
                var now = Render();
                if (now.Text != last.Text)
                {
                    stable.Restart();
                }
                last = now;
            }
            if (last.Text != _printed)
            {
                _printed = last.Text;
                Print(last.Text);
            }
            return last.Text;
        }

        public static void Tap(string text)
        {
            Touch(Find(text, t => t.Kind != "pick").Act);
        }

        public static void Pick(string text)
        {
            Touch(Find(text, t => t.Kind == "pick").Act);
        }

        public static void Answer(string text)
        {
            Touch(Find(text, t => t.Kind == "alert").Act);
        }

        public static void Type(string text)
        {
            var input = Render().Inputs.FirstOrDefault() ?? throw Missing("an entry or search bar");
            Touch(() =>
            {
                input.Text = text;
                (input as SearchBar)?.OnSearchButtonPressed();
                (input as Entry)?.SendCompleted();
            });
        }

        public static void Refresh()
        {
            var list = Render().Lists.FirstOrDefault(l => l.IsPullToRefreshEnabled) ?? throw Missing("a pull-to-refresh list");
            Touch(list.SendRefreshing);
        }

        public static void Menu()
        {
            var menu = Application.Current?.MainPage as MasterDetailPage ?? throw Missing("a menu");
            Touch(() => menu.IsPresented = !menu.IsPresented);
        }

        /// <summary>Pushes a page onto the navigation on screen, as a developer opens a debug page.</summary>
        public static void Push(Page page)
        {
            var shown = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;
            while (!(shown is NavigationPage))
            {
                shown = (shown as MasterDetailPage)?.Detail ?? (shown as TabbedPage)?.CurrentPage ?? throw Missing("a navigation page");
            }
            Touch(() => shown.Navigation.PushAsync(page));
        }

        public static void Back()
        {
            Touch(() =>
            {
                var alert = CurrentAlert();
                var app = Application.Current;
                var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
                if (alert != null)
                {
                    Close(alert, (alert as AlertArguments)?.Cancel ?? ((ActionSheetArguments)alert).Cancel);
                }
                else if (modal != null)
                {
                    if (!modal.SendBackButtonPressed())
                    {
                        app.MainPage.Navigation.PopModalAsync();
                    }
                }
                else if (app.MainPage is MasterDetailPage menu && menu.IsPresented)
                {
                    menu.IsPresented = false;
                }
                else if (!app.MainPage.SendBackButtonPressed())
                {
                    Print("(back leaves the app)");
                }
            });
        }

        /// <summary>
        /// Runs a touch, then waits for the app. Forms continues some of its own work (closing a
        /// modal page on back) on the current synchronization context: a touch has the thread
        /// pool's.
        /// </summary>
        private static void Touch(Action action)
        {
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context ?? new SynchronizationContext());
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
                WaitIdle();
            }
        }

        private static Exception Missing(string what)
        {
            return new InvalidOperationException("Nothing to touch: " + what + Environment.NewLine + Screen);
        }

        private static Target Find(string text, Func<Target, bool> kind)
        {
            var targets = Render().Targets.Where(kind).ToList();
            return targets.FirstOrDefault(t => string.Equals(t.Text.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
                ?? targets.FirstOrDefault(t => t.Text.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw Missing("'" + text + "'");
        }

        private static object CurrentAlert()
        {
            lock (Alerts)
            {
                return Alerts.FirstOrDefault();
            }
        }

        private static void Close(object alert, string answer)
        {
            lock (Alerts)
            {
                Alerts.Remove(alert);
            }
            var message = alert as AlertArguments;
            if (message != null)
            {
                message.SetResult(answer == message.Accept);
            }
            else
            {
                ((ActionSheetArguments)alert).SetResult(answer);
            }
        }

        /// <summary>
        /// Brings the pages on screen up to date: pages that came into view appear, those that left
        /// disappear, containers are watched for page changes.
        /// </summary>
        private static void Sync()
        {
            lock (Gate)
            {
                if (_syncing)
                {
                    _dirty = true;
                    return;
                }
                _syncing = true;
                try
                {
                    var rounds = 0;
                    do
                    {
                        _dirty = false;
                        SyncOnce();
                    }
                    while (_dirty && ++rounds < 10);
                }
                finally
                {
                    _syncing = false;
                }
            }
        }

        private static void SyncOnce()
        {
            var app = Application.Current;
            if (app?.MainPage == null)
            {
                return;
            }
            var shown = new List<Page>();
            Collect(app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage, shown);
            foreach (var page in Appeared.Except(shown).Reverse().ToList())
            {
                Guard(page.SendDisappearing);
            }
            var appearing = shown.Except(Appeared).ToList();
            Appeared.Clear();
            Appeared.AddRange(shown);
            foreach (var page in appearing)
            {
                page.IsPlatformEnabled = true;
                Realize(page);
                Guard(page.SendAppearing);
            }
        }

        private static void Collect(Page page, List<Page> shown)
        {
            if (page == null || shown.Contains(page))
            {
                return;
            }
            shown.Add(page);
            if (!Hooked.TryGetValue(page, out _) && (page is IPageContainer<Page> || page is MasterDetailPage))
            {
                Hooked.Add(page, page);
                page.PropertyChanged += (s, e) => Sync();
            }
            var menu = page as MasterDetailPage;
            if (menu != null)
            {
                Collect(menu.Master, shown);
                Collect(menu.Detail, shown);
            }
            Collect((page as IPageContainer<Page>)?.CurrentPage, shown);
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Print("! " + e);
            }
        }

        /// <summary>Makes the registered renderer for an element (once) and runs it.</summary>
        private static void Realize(Element element, Element parent = null)
        {
            Type renderer = null;
            for (var type = element.GetType(); type != null && renderer == null; type = type.BaseType)
            {
                Renderers.TryGetValue(type, out renderer);
            }
            if (renderer == null || Natives.TryGetValue(element, out _))
            {
                return;
            }
            Guard(() =>
            {
                var instance = Activator.CreateInstance(renderer, true);
                Natives.AddOrUpdate(element, instance);
                var cell = instance as CellRenderer;
                if (cell != null)
                {
                    Natives.AddOrUpdate(element, cell.GetCell((Cell)element, null, Native(parent) as global::Android.Views.ViewGroup, Activity));
                    return;
                }
                ((IVisualElementRenderer)instance).SetElement((VisualElement)element);
                ((global::Android.Views.View)instance).DispatchWindowVisibilityChanged(global::Android.Views.ViewStates.Visible);
            });
        }

        private sealed class Target
        {
            public string Kind;
            public string Text;
            public Action Act;
        }

        private sealed class Shot
        {
            public readonly StringBuilder Lines = new StringBuilder();
            public readonly List<Target> Targets = new List<Target>();
            public readonly List<InputView> Inputs = new List<InputView>();
            public readonly List<ListView> Lists = new List<ListView>();
            public bool Busy;
            public string Text;

            public void Line(string text)
            {
                Lines.AppendLine(text);
            }

            public void Target(string kind, string text, Action act)
            {
                if (!string.IsNullOrWhiteSpace(text))
                {
                    Targets.Add(new Target { Kind = kind, Text = text, Act = act });
                }
            }
        }

        private static Shot Render()
        {
            Sync();
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    lock (Gate)
                    {
                        var shot = new Shot();
                        var app = Application.Current;
                        if (app?.MainPage == null)
                        {
                            shot.Line("(nothing on screen)");
                        }
                        else
                        {
                            RenderPage(app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage, shot, new List<ToolbarItem>());
                        }
                        var alert = CurrentAlert();
                        if (alert != null)
                        {
                            RenderAlert(alert, shot);
                        }
                        shot.Text = shot.Lines.ToString().TrimEnd();
                        return shot;
                    }
                }
                catch (Exception) when (attempt < 5)
                {
                    // The app changed a collection while it was being read: read again.
                    Thread.Sleep(20);
                }
            }
        }

        private static void RenderAlert(object alert, Shot shot)
        {
            shot.Targets.Clear();
            shot.Inputs.Clear();
            shot.Lists.Clear();
            var message = alert as AlertArguments;
            var sheet = alert as ActionSheetArguments;
            var buttons = message != null
                ? new[] { message.Accept, message.Cancel }
                : new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Cancel });
            buttons = buttons.Where(b => b != null).ToList();
            shot.Line("");
            shot.Line("[alert] " + (message?.Title ?? sheet.Title));
            if (!string.IsNullOrEmpty(message?.Message))
            {
                shot.Line(message.Message);
            }
            shot.Line(string.Join(" ", buttons.Select(b => "[" + b + "]")));
            foreach (var button in buttons)
            {
                shot.Target("alert", button, () => Close(alert, button));
            }
        }

        private static void RenderPage(Page page, Shot shot, List<ToolbarItem> toolbar)
        {
            Realize(page);
            toolbar = toolbar.Concat(page.ToolbarItems).ToList();
            var tabs = page as TabbedPage;
            var menu = page as MasterDetailPage;
            if (tabs != null)
            {
                shot.Line("tabs: " + string.Join(" | ", tabs.Children.Select(p => p == tabs.CurrentPage ? "*" + p.Title + "*" : p.Title)));
                foreach (var child in tabs.Children)
                {
                    shot.Target("tab", child.Title, () => tabs.CurrentPage = child);
                }
                RenderPage(tabs.CurrentPage, shot, toolbar);
            }
            else if (page is NavigationPage navigation)
            {
                RenderPage(navigation.CurrentPage, shot, toolbar);
            }
            else if (menu != null)
            {
                RenderPage(menu.IsPresented ? menu.Master : menu.Detail, shot, toolbar);
            }
            else if (page is CarouselPage carousel && carousel.Children.Count > 0)
            {
                // The title bar shows the carousel's title, the first child until a swipe.
                shot.Line("== " + carousel.Title + " ==");
                RenderPage(carousel.CurrentPage ?? carousel.Children[0], shot, toolbar);
            }
            else if (page != null)
            {
                if (!string.IsNullOrEmpty(page.Title))
                {
                    shot.Line("== " + page.Title + " ==");
                }
                if (toolbar.Count > 0)
                {
                    shot.Line("toolbar: " + string.Join(" ", toolbar.Select(t => "[" + ToolbarText(t) + "]")));
                    foreach (var item in toolbar)
                    {
                        shot.Target("toolbar", ToolbarText(item), ((IMenuItemController)item).Activate);
                    }
                }
                if (page.IsBusy)
                {
                    shot.Busy = true;
                    shot.Line("(busy)");
                }
                var content = (page as ContentPage)?.Content;
                if (content != null)
                {
                    RenderElement(content, shot, "", null);
                }
            }
        }

        private static string ToolbarText(ToolbarItem item)
        {
            return !string.IsNullOrEmpty(item.Text) ? item.Text : (item.IconImageSource as FileImageSource)?.File;
        }

        /// <summary>
        /// One element and its children. rowTap: what tapping inside a list or table row does when
        /// no tap gesture is nearer.
        /// </summary>
        private static void RenderElement(Element element, Shot shot, string indent, Action rowTap)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            Realize(element);
            var tap = TapOf(element) ?? rowTap;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        shot.Line(indent + text);
                        shot.Target("label", text, tap);
                    }
                    return;
                case Button button:
                    var caption = !string.IsNullOrEmpty(button.Text) ? button.Text : (button.ImageSource as FileImageSource)?.File;
                    shot.Line(indent + "[" + caption + "]" + (button.IsEnabled ? "" : " (disabled)"));
                    shot.Target("button", caption, () => { if (button.IsEnabled) ((IButtonController)button).SendClicked(); });
                    return;
                case Xamarin.Forms.Switch toggle:
                    shot.Line(indent + (toggle.IsToggled ? "[x]" : "[ ]") + " (switch)");
                    var context = element.Parent is Layout<View> layout ? string.Join(" ", layout.Children.OfType<Label>().Select(l => l.FormattedText?.ToString() ?? l.Text)) : "";
                    shot.Target("switch", context + " switch", () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case SearchBar search:
                    shot.Line(indent + "search: " + search.Text + " (" + search.Placeholder + ")");
                    shot.Inputs.Add(search);
                    return;
                case Entry entry:
                    shot.Line(indent + "entry: " + entry.Text + " (" + entry.Placeholder + ")");
                    shot.Inputs.Add(entry);
                    return;
                case Editor editor:
                    shot.Line(indent + "editor: " + editor.Text);
                    shot.Inputs.Add(editor);
                    return;
                case Picker picker:
                    var items = picker.ItemsSource?.Cast<object>().Select(i => i?.ToString()).ToList() ?? picker.Items.ToList();
                    shot.Line(indent + "picker " + picker.Title + ": " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "") + " {" + string.Join(" | ", items) + "}");
                    for (var i = 0; i < items.Count; i++)
                    {
                        var index = i;
                        shot.Target("pick", items[i], () => picker.SelectedIndex = index);
                    }
                    return;
                case ActivityIndicator spinner:
                    if (spinner.IsRunning)
                    {
                        shot.Busy = true;
                        shot.Line(indent + "(loading)");
                    }
                    return;
                case Image image:
                    var file = (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri?.ToString();
                    var covered = Covered(element);
                    if (file != null && covered != null && (covered == element || !HasText(covered)))
                    {
                        shot.Line(indent + "[image " + file + "]");
                        shot.Target("image", file, tap);
                    }
                    return;
                case WebView web:
                    shot.Line(indent + "web: " + ((web.Source as UrlWebViewSource)?.Url ?? "(html)"));
                    return;
                case ListView list:
                    RenderList(list, shot, indent);
                    return;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        if (!string.IsNullOrEmpty(section.Title))
                        {
                            shot.Line(indent + "# " + section.Title);
                        }
                        foreach (var cell in section)
                        {
                            RenderRow(cell, table, shot, indent + "- ", () => CellOnTapped.Invoke(cell, null));
                        }
                    }
                    return;
                case Xamarin.Forms.Maps.Map map:
                    foreach (var pin in map.Pins.ToList())
                    {
                        shot.Line(indent + "pin: " + pin.Label + (string.IsNullOrEmpty(pin.Address) ? "" : " (" + pin.Address + ")"));
                        shot.Target("pin", pin.Label, pin.SendTap);
                    }
                    return;
            }
            // What one tap gesture covers shows on one line.
            var part = Covered(element) == element ? new Shot() : shot;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                RenderElement(child, part, indent, rowTap);
            }
            if (part != shot)
            {
                var texts = part.Lines.ToString().Split(Environment.NewLine).Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
                if (texts.Count > 0)
                {
                    shot.Line(indent + string.Join(" ", texts));
                    shot.Target("label", string.Join(" ", texts), tap);
                }
                shot.Targets.AddRange(part.Targets);
                shot.Inputs.AddRange(part.Inputs);
                shot.Lists.AddRange(part.Lists);
                shot.Busy |= part.Busy;
            }
        }

        private static void RenderList(ListView list, Shot shot, string indent)
        {
            shot.Lists.Add(list);
            if (list.IsRefreshing)
            {
                shot.Busy = true;
                shot.Line(indent + "(refreshing)");
            }
            if (list.HeaderElement != null)
            {
                RenderElement(list.HeaderElement, shot, indent, null);
            }
            var rows = (ITemplatedItemsList<Cell>)list.TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < rows.Count; g++)
                {
                    var group = rows.GetGroup(g);
                    var groupIndex = g;
                    if (group.HeaderContent != null)
                    {
                        RenderRow(group.HeaderContent, list, shot, indent + "# ", null);
                    }
                    for (var i = 0; i < group.Count; i++)
                    {
                        var cell = group[i];
                        var index = i;
                        RenderRow(cell, list, shot, indent + "- ", () => list.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (var i = 0; i < rows.Count; i++)
                {
                    var cell = rows[i];
                    var index = i;
                    RenderRow(cell, list, shot, indent + "- ", () => list.NotifyRowTapped(index, cell));
                }
            }
            if (list.FooterElement != null)
            {
                RenderElement(list.FooterElement, shot, indent, null);
            }
        }

        /// <summary>A list or table row: its texts on one line, "- a | b".</summary>
        private static void RenderRow(Cell cell, Element parent, Shot shot, string bullet, Action tap)
        {
            Realize(cell, parent);
            var row = new Shot();
            switch (cell)
            {
                case TextCell text:
                    row.Line(text.Text);
                    row.Line(text.Detail);
                    break;
                case SwitchCell toggle:
                    row.Line(toggle.Text);
                    row.Line(toggle.On ? "[x]" : "[ ]");
                    shot.Target("switch", toggle.Text + " switch", () => toggle.On = !toggle.On);
                    break;
                case EntryCell entry:
                    row.Line(entry.Label);
                    row.Line("entry: " + entry.Text);
                    break;
                case ViewCell custom when custom.View != null:
                    RenderElement(custom.View, row, "", tap);
                    break;
            }
            var texts = row.Lines.ToString().Split(Environment.NewLine).Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
            if (texts.Count == 0)
            {
                return;
            }
            shot.Line(bullet + string.Join(" | ", texts));
            shot.Targets.AddRange(row.Targets);
            shot.Inputs.AddRange(row.Inputs);
            shot.Busy |= row.Busy;
            if (tap != null)
            {
                shot.Target("row", string.Join(" | ", texts), tap);
            }
        }

        /// <summary>The nearest tap gesture covering the element, up to its cell or page (on a carousel's page, a swipe).</summary>
        private static Action TapOf(Element element)
        {
            var covered = Covered(element);
            if (covered?.Parent is CarouselPage carousel)
            {
                // A tap on a carousel's page swipes to the next page; the last one stays.
                var next = carousel.Children.SkipWhile(p => p != covered).Skip(1).FirstOrDefault() ?? (ContentPage)covered;
                return () => carousel.CurrentPage = next;
            }
            var owner = Tapper(covered);
            var gesture = owner?.GestureRecognizers.OfType<TapGestureRecognizer>().First();
            return gesture == null ? (Action)null : () => gesture.SendTapped(owner);
        }

        /// <summary>The element or the nearest parent that a tap gesture (or a carousel's swipe) covers as a whole.</summary>
        private static Element Covered(Element element)
        {
            var e = element;
            for (; e != null && !(e is Cell) && !(e is Page); e = e.Parent)
            {
                if (Tapper(e) != null)
                {
                    return e;
                }
            }
            return e?.Parent is CarouselPage ? e : null;
        }

        /// <summary>
        /// The view whose tap gesture takes taps on the whole element: the element itself, or an
        /// empty view with a gesture laid over a layout's other children.
        /// </summary>
        private static View Tapper(Element element)
        {
            var view = element as View;
            if (view != null && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                return view;
            }
            return (element as Layout<View>)?.Children.FirstOrDefault(c => c is ContentView overlay && overlay.Content == null && Tapper(c) == c);
        }

        /// <summary>Whether a label with text shows inside the element (an image in it is then not listed).</summary>
        private static bool HasText(Element element)
        {
            var label = element as Label;
            return label != null ? !string.IsNullOrWhiteSpace(label.FormattedText?.ToString() ?? label.Text)
                : ((IElementController)element).LogicalChildren.Any(HasText);
        }
    }
}
