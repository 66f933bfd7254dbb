// Stand-in for the phone's display: what the shown page, its flyout and an open dialog put on the screen, as lines of text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace JalraTro.Phone
{
    // One thing on the screen: its text, the names it can be found by, and the element behind it.
    public class Shown
    {
        public string Text;
        public List<string> Names = new List<string>();
        public Element Element;
        public int Row = -1;
        public Action Tap;
        // Among the things a command can act on that go by its first name, its place in screen order (1, 2...); 0 for the rest.
        public int Number;
    }

    public class Screen
    {
        // The views made from CollectionView templates, kept per item as the platform keeps them.
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        int rows;

        public string Title;
        public List<Shown> Items = new List<Shown>();
        public List<Shown> Flyout;
        public Dialog Dialog;

        public static Screen Read(Page page)
        {
            var screen = new Screen();
            screen.Dialog = Dialogs.Current;
            if (page == null)
                return screen;
            screen.Title = page.Title;
            if (Shell.GetTitleView(page) is View titleView)
                screen.Walk(titleView, -1);
            foreach (ToolbarItem item in page.ToolbarItems)
                screen.Add(item, Button(item.Text, item), -1, () => ((IMenuItemController)item).Activate(), item.Text);
            screen.Walk(page, -1);
            if (Shell.Current is Shell shell && (shell.FlyoutIsPresented || shell.FlyoutBehavior == FlyoutBehavior.Locked))
            {
                screen.Flyout = new List<Shown>();
                // The menu's header, as the Shell renderer builds it from its template.
                if (shell.FlyoutHeaderTemplate?.CreateContent() is View header)
                {
                    header.BindingContext = shell.BindingContext;
                    header.Parent = shell;
                    var headerScreen = new Screen();
                    headerScreen.Walk(header, -1);
                    screen.Flyout.AddRange(headerScreen.Items);
                }
                foreach (List<Element> group in ((IShellController)shell).GenerateFlyoutGrouping())
                {
                    foreach (Element element in group)
                    {
                        string title = element is BaseShellItem item ? item.Title : (element as MenuItem)?.Text;
                        var shown = new Shown { Text = title, Element = element, Tap = () => ((IShellController)shell).OnFlyoutItemSelected(element) };
                        shown.Names.Add(title);
                        screen.Flyout.Add(shown);
                    }
                }
            }
            Number(screen.Items);
            Number(screen.Flyout);
            return screen;
        }

        // Things a command can act on that go by the same name are told apart by their number; one element shown twice counts once.
        static void Number(List<Shown> items)
        {
            if (items == null)
                return;
            var named = new Dictionary<string, List<Element>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Names.Count == 0 || string.IsNullOrWhiteSpace(items[i].Names[0]) || !Acts(items, i))
                    continue;
                string name = items[i].Names[0].Trim();
                if (!named.TryGetValue(name, out List<Element> elements))
                    named[name] = elements = new List<Element>();
                if (!elements.Contains(items[i].Element))
                    elements.Add(items[i].Element);
                items[i].Number = elements.IndexOf(items[i].Element) + 1;
            }
        }

        // A field or picker, something that takes a tap (itself, a parent within its row, a span, or its row), or a label with its own switch or check box.
        static bool Acts(List<Shown> items, int index)
        {
            Shown shown = items[index];
            if (shown.Tap != null || shown.Element is InputView || shown.Element is Picker || shown.Element is DatePicker || shown.Element is Label && OwnToggle(items, index) >= 0)
                return true;
            if (shown.Element is Label label && label.FormattedText != null && label.FormattedText.Spans.Any(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                return true;
            for (Element element = shown.Element; element != null && !(element is Page) && !(element is Cell) && !(element is ItemsView) && !(element is ListView); element = element.Parent)
            {
                if (element is IButtonController || element is Switch || element is CheckBox || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    return true;
            }
            return false;
        }

        // The switch or check box of the item's own list row, else (outside lists) the one beside it; -1 if none.
        public static int OwnToggle(List<Shown> items, int index)
        {
            int row = items[index].Row;
            bool IsToggle(int i) => i >= 0 && i < items.Count && items[i].Row == row && (items[i].Element is Switch || items[i].Element is CheckBox);
            if (row >= 0)
                return items.FindIndex(s => s.Row == row && (s.Element is Switch || s.Element is CheckBox));
            return IsToggle(index + 1) ? index + 1 : IsToggle(index - 1) ? index - 1 : -1;
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            text.AppendLine("== " + Title + " ==");
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Row < 0)
                {
                    text.AppendLine(Marked(Items[i]));
                    continue;
                }
                int row = Items[i].Row;
                var parts = new List<string>();
                for (; i < Items.Count && Items[i].Row == row; i++)
                    parts.Add(Marked(Items[i]));
                i--;
                text.AppendLine("- " + string.Join(" | ", parts));
            }
            if (Flyout != null)
            {
                text.AppendLine("-- menu --");
                foreach (Shown item in Flyout)
                    text.AppendLine(Marked(item));
            }
            if (Dialog != null)
            {
                text.AppendLine("-- dialog --");
                if (!string.IsNullOrEmpty(Dialog.Title))
                    text.AppendLine(Dialog.Title);
                if (!string.IsNullOrEmpty(Dialog.Message))
                    text.AppendLine(Dialog.Message);
                text.AppendLine(string.Join(" ", Dialog.Buttons.Select(b => "<" + b + ">")));
            }
            return text.ToString();
        }

        // The second and later of things going by the same name show their number.
        static string Marked(Shown shown) => shown.Number > 1 ? shown.Text + " #" + shown.Number : shown.Text;

        static string Button(string text, Element element)
        {
            return "<" + (!string.IsNullOrEmpty(text) ? text : element.AutomationId ?? element.StyleId ?? "button") + ">";
        }

        static string Transform(string text, TextTransform transform)
        {
            if (text == null)
                return null;
            return transform == TextTransform.Uppercase ? text.ToUpper() : transform == TextTransform.Lowercase ? text.ToLower() : text;
        }

        void Add(Element element, string text, int row, Action tap, params string[] names)
        {
            var shown = new Shown { Text = text, Element = element, Row = row, Tap = tap };
            shown.Names.AddRange(names.Concat(new[] { element.StyleId, element.AutomationId }).Where(n => !string.IsNullOrEmpty(n)));
            Items.Add(shown);
        }

        void Walk(Element element, int row)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    // HTML text has every tag dropped, so a <br> or a paragraph gives no line
                    // break and the text runs on; Android, which turns such markup into line
                    // breaks, does not.
                    string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    // An HTML label shows its text, as a browser draws it.
                    if (label.TextType == TextType.Html && text != null)
                        text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", ""));
                    text = Transform(text, label.TextTransform);
                    if (!string.IsNullOrEmpty(text))
                        Add(label, text, row, null, text);
                    return;
                case Button button:
                    Add(button, Button(Transform(button.Text, button.TextTransform), button), row, null, button.Text);
                    return;
                // Image buttons and images that take taps go by their x:Name or AutomationId, else by ImageName.
                case ImageButton _:
                case Image _ when ((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    string imageName = element.AutomationId ?? element.StyleId ?? ImageName(element, ((IImageElement)element).Source);
                    Add(element, "<" + imageName + ">", row, null, imageName);
                    return;
                case SearchBar searchBar:
                    string searchName = FieldName(searchBar, searchBar.Placeholder);
                    Add(searchBar, Input(searchName, searchBar.Text, false), row, null, searchName);
                    return;
                case Entry entry:
                    string entryName = FieldName(entry, entry.Placeholder);
                    Add(entry, Input(entryName, entry.Text, entry.IsPassword), row, null, entryName);
                    return;
                case Editor editor:
                    string editorName = FieldName(editor, editor.Placeholder);
                    Add(editor, Input(editorName, editor.Text, false), row, null, editorName);
                    return;
                case Switch toggle:
                    Add(toggle, toggle.IsToggled ? "[x]" : "[ ]", row, null);
                    return;
                case CheckBox checkBox:
                    Add(checkBox, checkBox.IsChecked ? "[x]" : "[ ]", row, null);
                    return;
                case Picker picker:
                    string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    Add(picker, "{" + picker.Title + ": " + selected + "}", row, null, picker.Title);
                    return;
                case DatePicker datePicker:
                    string dateName = FieldName(datePicker, null);
                    Add(datePicker, "{" + (dateName != null ? dateName + ": " : "") + datePicker.Date.ToString(datePicker.Format) + "}", row, null, dateName);
                    return;
                case WebView webView:
                    string url = webView.Source is UrlWebViewSource source ? source.Url : webView.Source is HtmlWebViewSource ? "html" : "";
                    Add(webView, "(web: " + url + ")", row, null);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Add(indicator, "(loading)", row, null);
                    return;
                case ListView listView:
                    WalkListView(listView);
                    return;
                case ItemsView itemsView:
                    WalkItemsView(itemsView);
                    return;
            }
            // A layout that repeats a template per item (BindableLayout, RepeaterView) shows each item as a row.
            bool repeats = row < 0 && element is Layout layout && (BindableLayout.GetItemsSource(layout) != null || layout.GetType().GetProperty("ItemTemplate")?.PropertyType == typeof(DataTemplate));
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, repeats ? rows++ : row);
        }

        // "[name: text]"
        static string Input(string name, string text, bool password)
        {
            // A password field shows one '*' per character in this stub; Android hides each
            // character as a dot.
            if (password && text != null)
                text = new string('*', text.Length);
            return "[" + name + ": " + text + "]";
        }

        // A field goes by its placeholder, else its x:Name or AutomationId, else the text of the label right above it (a form field's name).
        string FieldName(Element field, string placeholder)
        {
            Shown above = Items.LastOrDefault();
            return !string.IsNullOrEmpty(placeholder) ? placeholder : field.AutomationId ?? field.StyleId ?? (above?.Element is Label ? above.Text : null);
        }

        // An image without a name goes by its ClassId where the code sets one, else its source's file name, else what it is (an icon drawn from a font, or an image).
        static string ImageName(Element image, ImageSource source)
        {
            if (!string.IsNullOrEmpty(image.ClassId))
                return image.ClassId;
            switch (source)
            {
                case FileImageSource file:
                    return System.IO.Path.GetFileName(file.File);
                case UriImageSource uri:
                    return System.IO.Path.GetFileName(uri.Uri.AbsolutePath);
                case FontImageSource _:
                    return "icon";
                default:
                    return "image";
            }
        }

        void WalkListView(ListView listView)
        {
            var controller = (IListViewController)listView;
            if (controller.HeaderElement != null)
                Walk(controller.HeaderElement, -1);
            var templated = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            if (listView.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    if (group.HeaderContent != null)
                        WalkCell(group.HeaderContent, rows++, null);
                    for (int i = 0; i < group.Count; i++)
                    {
                        int groupIndex = g, index = i;
                        Cell cell = group[i];
                        WalkCell(cell, rows++, () => listView.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (int i = 0; i < templated.Count; i++)
                {
                    int index = i;
                    Cell cell = templated[i];
                    WalkCell(cell, rows++, () => listView.NotifyRowTapped(index, cell));
                }
            }
            if (controller.FooterElement != null)
                Walk(controller.FooterElement, -1);
        }

        void WalkCell(Cell cell, int row, Action tap)
        {
            int first = Items.Count;
            switch (cell)
            {
                case ViewCell viewCell when viewCell.View != null:
                    Walk(viewCell.View, row);
                    break;
                case TextCell textCell:
                    if (!string.IsNullOrEmpty(textCell.Text))
                        Add(textCell, textCell.Text, row, null, textCell.Text);
                    if (!string.IsNullOrEmpty(textCell.Detail))
                        Add(textCell, textCell.Detail, row, null, textCell.Detail);
                    break;
                case SwitchCell switchCell:
                    Add(switchCell, switchCell.On ? "[x]" : "[ ]", row, null, switchCell.Text);
                    Add(switchCell, switchCell.Text, row, null, switchCell.Text);
                    break;
            }
            // A row with nothing to show still takes its place on the screen.
            if (Items.Count == first)
                Add(cell, "", row, null);
            // A tap on a row goes to the row unless something inside it takes the tap.
            foreach (Shown shown in Items.Skip(first))
                shown.Tap = shown.Tap ?? tap;
        }

        void WalkItemsView(ItemsView itemsView)
        {
            List<object> items = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0)
            {
                if (itemsView.EmptyView is string empty)
                    Add(itemsView, empty, -1, null, empty);
                else if (itemsView.EmptyView is View emptyView)
                    Walk(emptyView, -1);
                return;
            }
            Dictionary<object, View> views = itemViews.GetOrCreateValue(itemsView);
            foreach (object stale in views.Keys.Where(k => !items.Contains(k)).ToList())
            {
                itemsView.RemoveLogicalChild(views[stale]);
                views.Remove(stale);
            }
            foreach (object item in items)
            {
                if (!views.TryGetValue(item, out View view))
                {
                    DataTemplate template = itemsView.ItemTemplate;
                    if (template is DataTemplateSelector selector)
                        template = selector.SelectTemplate(item, itemsView);
                    object content = template?.CreateContent() ?? new Label { Text = item?.ToString() };
                    view = content is ViewCell cell ? cell.View : (View)content;
                    view.BindingContext = item;
                    itemsView.AddLogicalChild(view);
                    views[item] = view;
                }
                Action tap = null;
                if (itemsView is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                {
                    tap = () =>
                    {
                        if (selectable.SelectionMode == SelectionMode.Single)
                            selectable.SelectedItem = item;
                        else if (selectable.SelectedItems.Contains(item))
                            selectable.SelectedItems.Remove(item);
                        else
                            selectable.SelectedItems.Add(item);
                    };
                }
                int first = Items.Count, row = rows++;
                Walk(view, row);
                if (Items.Count == first)
                    Add(view, "", row, null);
                foreach (Shown shown in Items.Skip(first))
                    shown.Tap = shown.Tap ?? tap;
            }
        }
    }
}
