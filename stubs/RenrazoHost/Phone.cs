// Stand-in for the phone (the Android head and its screen, which can't run here). It starts
// the app as the head's start activity does, then stands in for the screen as plainly as it
// can: Screen() prints what is on top (title, toolbar, visible controls with their x:Name or
// text and value, list rows through their templates, an open popup, an alert), and Execute()
// takes a typed touch. Each command runs once the screen has settled: the main thread's queue
// is empty and no request to the server or queued background work is under way (each is
// waited for 10 s at most; a later answer shows after the next command).
using System.Collections;
using System.Reflection;
using System.Text;
using Renrazo;
using Renrazo.CustomRenderers;
using Renrazo.Managers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RenrazoHost
{
    public class Phone
    {
        static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        static Phone() => HttpHandlerProvider.CountAllRequests();

        readonly MainThread _mainThread = new MainThread();
        readonly HashSet<VisualElement> _focusable = new HashSet<VisualElement>();
        readonly Dictionary<object, View> _collectionItems = new Dictionary<object, View>();
        List<Page> _shown = new List<Page>();
        List<(string Label, Element Element)> _controls = new List<(string, Element)>();
        VisualElement _focused;
        object _dialog;

        public App App { get; private set; }

        /// <summary>
        /// Starts the app against the server at serverUrl (ending with '/').
        /// </summary>
        public Phone(string serverUrl)
        {
            SynchronizationContext.SetSynchronizationContext(_mainThread);
            PlatformServices.Init(_mainThread);
            SessionManager.Instance.BaseApi = serverUrl;
            SessionManager.Instance.BaseAttachmentsApi = serverUrl + "site/";
            // A phone draws the alert itself. Here the alert is only kept until "answer" or
            // "back", and the awaited DisplayAlert or DisplayActionSheet task stays pending until
            // then.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _dialog = args);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => _dialog = args);
            App = new App();
            // SendStart is called by reflection in place of the head's lifecycle. There is no
            // window or renderer behind the app.
            typeof(Application).GetMethod("SendStart", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(App, null);
            Settle();
        }

        /// <summary>
        /// Runs the main thread until nothing is left to do and no request or thread-pool work (a
        /// file copied in the background) is under way, or one has been waited for 10 s with
        /// nothing else to do.
        /// </summary>
        public void Settle()
        {
            var quietSince = DateTime.UtcNow;
            var busySince = quietSince;
            while (DateTime.UtcNow - quietSince < TimeSpan.FromMilliseconds(300))
            {
                ShowPages();
                // A phone never waits like this, since touches can arrive while requests run. Here
                // each command waits for the queue, for requests and for pool work, but for 10 s
                // at most. A 15 s request is therefore left running, and its answer appears after
                // a later command.
                if (_mainThread.RunOne(20))
                    quietSince = busySince = DateTime.UtcNow;
                else if ((HttpHandlerProvider.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0) && DateTime.UtcNow - busySince < TimeSpan.FromSeconds(10))
                    quietSince = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// The pages on screen, outermost first: the platform enables them and they appear.
        /// </summary>
        List<Page> ShownPages()
        {
            var pages = new List<Page>();
            var page = App.MainPage;
            while (page != null)
            {
                pages.Add(page);
                if (page.Navigation.ModalStack.Count > 0 && page == App.MainPage)
                    page = page.Navigation.ModalStack[^1];
                else if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else if (page is FlyoutPage flyout)
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else
                    page = null;
            }
            pages.AddRange(PopupNavigation.Instance.PopupStack);
            return pages;
        }

        void ShowPages()
        {
            var pages = ShownPages();
            foreach (var page in _shown.Where(p => !pages.Contains(p)))
                page.SendDisappearing();
            foreach (var page in pages)
            {
                // The platform sets IsPlatformEnabled when it makes renderers. Here it is set by
                // reflection, and no layout runs, so sizes and positions stay unset.
                PlatformEnabled.SetValue(page, true);
                page.SendAppearing();
            }
            _shown = pages;
        }

        public Page TopPage => ShownPages()[^1];

        /// <summary>
        /// The screen as text; each control that takes a touch gets a number for the commands.
        /// </summary>
        public string Screen()
        {
            _controls = new List<(string, Element)>();
            var text = new StringBuilder();
            var page = TopPage;
            var popup = page is Rg.Plugins.Popup.Pages.PopupPage;
            text.AppendLine(popup ? $"== popup {page.GetType().Name}" : $"== {page.Title ?? page.GetType().Name}" + (ShownPages().Any(p => p is FlyoutPage) ? "   [menu]" : ""));
            foreach (var item in popup ? new List<ToolbarItem>() : ShownPages().SelectMany(p => p.ToolbarItems))
                text.AppendLine($"  {Control(item.Text is { Length: > 0 } ? item.Text : item.IconImageSource?.ToString()?.Replace("File: ", ""), item)} (toolbar)");
            Write(text, page is ContentPage content ? content.Content : page, 1, Names(page));
            switch (_dialog)
            {
                case AlertArguments alert:
                    text.AppendLine($"!! {alert.Title}: {alert.Message} " + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $" [{b}]")));
                    break;
                case ActionSheetArguments sheet:
                    text.AppendLine($"!! {sheet.Title}: " + string.Join(" ", sheet.Buttons.Select(b => $"[{b}]")) + $" [{sheet.Cancel}]");
                    break;
            }
            return text.ToString();
        }

        string Control(string label, Element element)
        {
            _controls.Add((label, element));
            return $"#{_controls.Count} {label}";
        }

        static Dictionary<Element, string> Names(object owner)
        {
            var names = new Dictionary<Element, string>();
            foreach (var field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(owner) is Element element && element != owner)
                    names.TryAdd(element, field.Name);
            return names;
        }

        void Write(StringBuilder text, Element element, int depth, Dictionary<Element, string> names)
        {
            if (element == null || element is VisualElement { IsVisible: false })
                return;
            if (element is VisualElement visual)
                Watch(element is CustomInput custom ? ((StackLayout)custom.Content).Children[1] : visual);
            var indent = new string(' ', depth * 2);
            names.TryGetValue(element, out var name);
            var label = name != null ? name + " " : "";
            switch (element)
            {
                case Label l when !string.IsNullOrEmpty(l.Text) || l.FormattedText != null:
                    var line = l.FormattedText?.ToString() ?? l.Text;
                    text.AppendLine(indent + (Tappable(l) ? Control(line, l) : line));
                    return;
                case Button b:
                    text.AppendLine($"{indent}{Control($"[{label}{b.Text}]", b)}");
                    return;
                case ImageButton ib:
                    text.AppendLine($"{indent}{Control($"[{label}{ib.Source?.ToString().Replace("File: ", "")}]", ib)}" + (ib.IsEnabled ? "" : " (disabled)"));
                    return;
                case CustomInput input:
                    text.AppendLine($"{indent}{Control($"{label}({input.Placeholder})", input)}: \"{(input.IsPassword && !string.IsNullOrEmpty(input.Value) ? "****" : input.Value)}\"" + (_focused?.Parent?.Parent == input ? " (focused)" : ""));
                    return;
                case SearchBar s:
                    text.AppendLine($"{indent}{Control($"{label}({s.Placeholder})", s)}: \"{s.Text}\"");
                    return;
                case InputView i:
                    var placeholder = (i as Entry)?.Placeholder ?? (i as Editor)?.Placeholder;
                    text.AppendLine($"{indent}{Control($"{label}({placeholder})", i)}: \"{i.Text}\"");
                    return;
                case Picker p:
                    text.AppendLine($"{indent}{Control($"{label}<{p.Title}>", p)}: {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")}  options: {string.Join(" | ", p.Items)}");
                    return;
                case DatePicker d:
                    text.AppendLine($"{indent}{Control($"{label}<date>", d)}: {d.Date:yyyy-MM-dd}" + (d.IsEnabled ? "" : " (disabled)"));
                    return;
                case CheckBox c:
                    text.AppendLine($"{indent}{Control($"{label}[{(c.IsChecked ? "x" : " ")}]", c)}");
                    return;
                case Switch sw:
                    text.AppendLine($"{indent}{Control($"{label}<switch {(sw.IsToggled ? "on" : "off")}>", sw)}");
                    return;
                case RadioButton r:
                    text.AppendLine($"{indent}{Control($"({(r.IsChecked ? "o" : " ")}) {r.Content}", r)}");
                    return;
                case Image image when Tappable(image):
                    text.AppendLine($"{indent}{Control($"[{image.Source?.ToString().Replace("File: ", "")}]", image)}");
                    return;
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    text.AppendLine($"{indent}{Control($"{label}list", list)} ({cells.Count} rows)" + (list.IsRefreshing ? " refreshing" : ""));
                    for (int i = 0; i < cells.Count; i++)
                        WriteRow(text, $"{indent}  row {i + 1}:", (cells[i] as ViewCell)?.View, names);
                    return;
                case ItemsView<Cell>:
                    return;
                case CollectionView collection:
                    var index = 0;
                    foreach (var item in collection.ItemsSource ?? new object[0])
                    {
                        // A phone creates and recycles item views while scrolling. Here each item
                        // gets one view from the template, made once and reused whenever that item
                        // shows again, so every item's view exists at once.
                        if (!_collectionItems.TryGetValue(item, out var view))
                        {
                            view = (View)collection.ItemTemplate.CreateContent();
                            view.BindingContext = item;
                            view.Parent = collection;
                            _collectionItems[item] = view;
                        }
                        WriteRow(text, $"{indent}item {++index}:", view, names);
                    }
                    return;
            }
            var childNames = element is ContentView && !(element is CustomInput) && element.GetType().Assembly != typeof(View).Assembly ? Names(element) : names;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Write(text, child, depth + (name != null ? 1 : 0), childNames);
        }

        /// <summary>
        /// Focus as the platform gives it: one control at a time.
        /// </summary>
        void Watch(VisualElement visual)
        {
            // On the phone the renderer sets IsFocused. Here this handler does it and clears the
            // previously focused control.
            if (_focusable.Add(visual))
                visual.FocusChangeRequested += (sender, args) =>
                {
                    if (args.Focus && _focused != null && _focused != visual)
                        _focused.SetValue(VisualElement.IsFocusedPropertyKey, false);
                    visual.SetValue(VisualElement.IsFocusedPropertyKey, args.Focus);
                    _focused = args.Focus ? visual : null;
                    args.Result = true;
                };
        }

        void WriteRow(StringBuilder text, string head, View view, Dictionary<Element, string> names)
        {
            var row = new StringBuilder();
            Write(row, view, 0, names);
            text.AppendLine(head + " " + string.Join(" | ", row.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)));
        }

        static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
            || (view.Parent as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Any() == true;

        /// <summary>
        /// Runs one typed command, then lets the screen settle. Returns false for "quit".
        /// </summary>
        public bool Execute(string command)
        {
            var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return true;
            var rest = parts.Length > 1 ? parts[1] : "";
            Screen();
            try
            {
                switch (parts[0])
                {
                    case "quit":
                        return false;
                    case "tap":
                        Tap(Find(rest));
                        break;
                    case "type":
                        var split = rest.Split(' ', 2);
                        Type(Find(split[0]), split.Length > 1 ? split[1] : "");
                        break;
                    case "done":
                        Done(Find(rest));
                        break;
                    case "pick":
                        var pick = rest.Split(' ', 2);
                        Pick(Find(pick[0]), pick.Length > 1 ? pick[1] : "");
                        break;
                    case "row":
                        var row = rest.Split(' ', 2);
                        var list = (ListView)(row.Length > 1 ? Find(row[0]) : _controls.First(c => c.Element is ListView).Element);
                        // Setting SelectedItem raises only ItemSelected. A touch on a phone row
                        // also raises ItemTapped, which never happens here. N counts from 1.
                        list.SelectedItem = list.ItemsSource.Cast<object>().ElementAt(int.Parse(row[^1]) - 1);
                        break;
                    case "refresh":
                        ((IListViewController)(rest.Length > 0 ? Find(rest) : _controls.First(c => c.Element is ListView).Element)).SendRefreshing();
                        break;
                    case "answer":
                        Answer(rest);
                        break;
                    case "menu":
                        var flyout = ShownPages().OfType<FlyoutPage>().First();
                        flyout.IsPresented = !flyout.IsPresented;
                        break;
                    case "back":
                        Back();
                        break;
                    case "screen":
                        break;
                    default:
                        Console.WriteLine("commands: tap X | type X text | done X | pick X option | row [X] N | refresh [X] | answer button | menu | back | screen | quit  (X: #number, x:Name or text)");
                        break;
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine($"[phone] {e.Message}");
            }
            Settle();
            return true;
        }

        Element Find(string target)
        {
            if (target.StartsWith("#") && int.TryParse(target[1..], out var number) && number >= 1 && number <= _controls.Count)
                return _controls[number - 1].Element;
            var names = Names(TopPage);
            var named = names.FirstOrDefault(n => n.Value == target).Key;
            if (named != null)
                return named;
            var found = _controls.FirstOrDefault(c => c.Label.Trim('[', ']') == target || c.Label == target).Element
                ?? _controls.FirstOrDefault(c => c.Label.Contains(target, StringComparison.OrdinalIgnoreCase)).Element;
            return found ?? throw new InvalidOperationException($"nothing on screen is called '{target}'");
        }

        void Tap(Element element)
        {
            switch (element)
            {
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case Button button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case ImageButton button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case CheckBox box:
                    box.IsChecked = !box.IsChecked;
                    break;
                case RadioButton radio:
                    radio.IsChecked = true;
                    break;
                case CustomInput input:
                    input.Focus();
                    break;
                case VisualElement visual when visual is InputView || visual is Picker || visual is DatePicker:
                    visual.Focus();
                    break;
                case View view:
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    var owner = view;
                    if (tap == null && view.Parent is View parent)
                        (tap, owner) = (parent.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(), parent);
                    if (tap == null)
                        throw new InvalidOperationException("that does not take a touch");
                    // Instead of the phone's hit test, only the first tap recognizer on the view
                    // fires, or failing that the first one on its direct parent.
                    tap.SendTapped(owner);
                    break;
            }
        }

        static void Type(Element element, string text)
        {
            // The whole text is set in one assignment and no focus is given first. Unlike typing
            // on the phone, this raises no Focused or Unfocused.
            switch (element)
            {
                case CustomInput input:
                    input.Value = text;
                    break;
                case InputView view:
                    view.Text = text;
                    break;
                default:
                    throw new InvalidOperationException("that takes no text");
            }
        }

        static void Done(Element element)
        {
            switch (element)
            {
                case CustomInput input:
                    ((Entry)((StackLayout)input.Content).Children[1]).SendCompleted();
                    break;
                case SearchBar bar:
                    bar.OnSearchButtonPressed();
                    break;
                case Entry entry:
                    entry.SendCompleted();
                    break;
                default:
                    if (element is VisualElement visual)
                        visual.Unfocus();
                    break;
            }
        }

        static void Pick(Element element, string option)
        {
            switch (element)
            {
                case Picker picker:
                    var index = picker.Items.IndexOf(option);
                    picker.Focus();
                    picker.SelectedIndex = index >= 0 ? index : throw new InvalidOperationException($"no option '{option}'");
                    picker.Unfocus();
                    break;
                case DatePicker datePicker:
                    // The date is set without the dialog a phone would open, so the DatePicker
                    // gets no Focused or Unfocused, unlike the Picker case above.
                    datePicker.Date = DateTime.Parse(option);
                    break;
                default:
                    throw new InvalidOperationException("that is no picker");
            }
        }

        void Answer(string button)
        {
            var buttons = _dialog switch
            {
                AlertArguments alert => new[] { alert.Accept, alert.Cancel },
                ActionSheetArguments sheet => sheet.Buttons.Append(sheet.Cancel),
                _ => throw new InvalidOperationException("no alert is open")
            };
            if (button != null && !buttons.Contains(button))
                throw new InvalidOperationException($"no button '{button}'; the buttons are" + string.Concat(buttons.Where(b => b != null).Select(b => $" [{b}]")));
            switch (_dialog)
            {
                case AlertArguments alert:
                    _dialog = null;
                    alert.SetResult(button == alert.Accept);
                    break;
                case ActionSheetArguments sheet:
                    _dialog = null;
                    sheet.SetResult(button);
                    break;
            }
        }

        void Back()
        {
            // The phone's back key goes through the main page's SendBackButtonPressed, so
            // OnBackButtonPressed overrides run, and with nothing left to pop the app closes. Here
            // an open alert is cancelled; otherwise the top popup is popped, or else the innermost
            // shown NavigationPage holding more than one page. If none of these applies, nothing
            // happens.
            if (_dialog != null)
                Answer((_dialog as AlertArguments)?.Cancel ?? (_dialog as ActionSheetArguments)?.Cancel);
            else if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            else
                ShownPages().OfType<NavigationPage>().LastOrDefault(n => n.Navigation.NavigationStack.Count > 1)?.PopAsync();
        }
    }
}
