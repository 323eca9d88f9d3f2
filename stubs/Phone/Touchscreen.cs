// Stand-in for the phone's screen, inside the app's process: shows what the app shows (the page, its popups,
// dialogs and toasts) as text lines, and turns commands into taps, typing, picks and the back key, all on the
// app's main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Views;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using ZXing.OneD;

namespace Devices
{
    public sealed class Touchscreen
    {
        Looper looper;
        Activity activity;
        TaskCompletionSource<LuminanceSource> camera;
        readonly ConditionalWeakTable<CollectionView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<CollectionView, Dictionary<object, View>>();

        /// <summary>
        /// Installs the app (its manifest's version), gives it the device folder, pairs the printer, installs the card
        /// terminal's app, keeps what the package installer installs in installed/, and starts the app's launcher activity.
        /// </summary>
        public void Launch(string folder, string app, string printer)
        {
            var process = AssemblyLoadContext.GetLoadContext(GetType().Assembly);
            using (process.EnterContextualReflection())
            {
                var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
                AppInfo.VersionString = (string)manifest.Root.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android"));
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateDirectory(Path.Combine(folder, "files")).FullName);
                BluetoothAdapter.DefaultAdapter.Pair(printer, Path.Combine(folder, "printer"));
                Context.InstallService(Terminal.Action, new Terminal());
                Context.InstallPackagesTo(Path.Combine(folder, "installed"));
                MobileBarcodeScanner.Camera = () => (camera = new TaskCompletionSource<LuminanceSource>()).Task;
                Looper.PrepareMainLooper();
                looper = Looper.MainLooper;
            }
            var launcher = process.LoadFromAssemblyName(new AssemblyName(app)).GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            looper.Invoke(() =>
            {
                activity = (Activity)Activator.CreateInstance(launcher);
                var system = new Instrumentation();
                system.CallActivityOnCreate(activity, null);
                system.CallActivityOnResume(activity);
                return 0;
            });
        }

        public string Crash => looper.Crash?.ToString();

        public bool WaitIdle(int timeoutMs) => looper.WaitIdle(300, timeoutMs);

        public void Quit() => looper.Quit();

        // Buttons side by side in one layout share a line.
        public string Screen() => looper.Invoke(() =>
        {
            var lines = new List<string>();
            Element row = null;
            foreach (var item in Render().Where(i => i.Line != null))
            {
                if (item.Row != null && item.Row == row)
                    lines[lines.Count - 1] += " " + item.Line;
                else
                    lines.Add(item.Line);
                row = item.Row;
            }
            return string.Join("\n", lines);
        });

        /// <summary>Null when done, else why not.</summary>
        public string Tap(string text, int times) => looper.Invoke(() =>
        {
            var items = Render();
            var top = items.Max(i => i.Layer);
            var targets = items.Where(i => i.Tap != null && i.Layer == top).ToList();
            // A real screen is touched at a point; here the target is found by its text, ignoring
            // case, first by exact match and then by any text containing it.
            var target = targets.FirstOrDefault(i => i.Texts.Any(t => string.Equals(t, text.Trim(), StringComparison.OrdinalIgnoreCase)))
                ?? targets.FirstOrDefault(i => i.Texts.Any(t => t.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase)));
            if (target == null)
                return "nothing to tap: " + text;
            if (!target.Enabled)
                return "disabled: " + text;
            // All taps run in one turn of the main thread, so no queued work, such as a posted
            // callback or a re-layout, runs between them as it would between separate taps on a
            // device.
            for (int i = 0; i < times; i++)
                target.Tap();
            return null;
        });

        public string Type(int n, string text) => looper.Invoke(() =>
        {
            var control = Control<InputView>(n, "entry", out var error);
            if (control == null)
                return error;
            // The text is replaced in one step and Completed is always raised, whereas on a device
            // the keyboard enters it key by key and Completed comes only when its return key is
            // pressed.
            control.Text = text;
            (control as Entry)?.SendCompleted();
            return null;
        });

        public string Pick(int n, string item) => looper.Invoke(() =>
        {
            var picker = Control<Picker>(n, "picker", out var error);
            if (picker == null)
                return error;
            var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, item.Trim(), StringComparison.OrdinalIgnoreCase))
                ?? picker.Items.FirstOrDefault(i => i.Contains(item.Trim(), StringComparison.OrdinalIgnoreCase)));
            if (index < 0)
                return $"picker {n} has no item {item}";
            // The index is set directly, with no selection dialog opened first as the Android
            // picker does.
            picker.SelectedIndex = index;
            return null;
        });

        /// <summary>
        /// A code held to the camera while the app scans with it (an EAN-13, drawn as the camera sees it), else to the
        /// hardware scanner, which broadcasts it to the app.
        /// </summary>
        public string Scan(string code) => looper.Invoke(() =>
        {
            if (camera == null)
            {
                activity.SendBroadcast(new Intent(MelriVan.Droid.BarCodeBroadcastReceiver.ScanAction).PutExtra(MelriVan.Droid.BarCodeBroadcastReceiver.ScanExtra, code));
                return null;
            }
            BitMatrix bars;
            try
            {
                bars = new EAN13Writer().encode(code, BarcodeFormat.EAN_13, 300, 120);
            }
            catch (ArgumentException e)
            {
                return "the camera sees no EAN-13 code: " + e.Message;
            }
            // A device camera delivers preview frames continuously; here a single frame is drawn
            // from the code, 0 for a bar and 255 for a gap, and handed to the waiting scan.
            var pixels = new byte[bars.Width * bars.Height];
            for (int y = 0; y < bars.Height; y++)
                for (int x = 0; x < bars.Width; x++)
                    pixels[y * bars.Width + x] = bars[x, y] ? (byte)0 : (byte)255;
            Shoot(new PlanarYUVLuminanceSource(pixels, bars.Width, bars.Height, 0, 0, bars.Width, bars.Height, false));
            return null;
        });

        void Shoot(LuminanceSource frame)
        {
            var open = camera;
            camera = null;
            open.SetResult(frame);
        }

        /// <summary>The back key goes to the top window: the camera, a dialog, a popup, else the activity.</summary>
        public string Back() => looper.Invoke(() =>
        {
            if (camera != null)
                Shoot(null);
            else if (WindowManager.Dialogs.LastOrDefault() is Dialog dialog)
                dialog.OnBackPressed();
            else if (Popup.OpenPopups.LastOrDefault() is Popup popup)
                popup.Dismiss(null);
            else
                activity.OnBackPressed();
            return (string)null;
        });

        /// <summary>ok/yes: the dialog's positive button (or its only one); no: its negative button.</summary>
        public string Answer(string answer) => looper.Invoke(() =>
        {
            if (!(WindowManager.Dialogs.LastOrDefault() is AlertDialog dialog))
                return "no dialog is open";
            var buttons = dialog.Choices;
            var which = answer == "no" ? (int)DialogButtonType.Negative : buttons.Count == 1 ? buttons[0].Which : (int)DialogButtonType.Positive;
            if (!buttons.Any(b => b.Which == which))
                return $"the dialog has no {answer} button";
            dialog.PerformClick(which);
            return null;
        });

        T Control<T>(int n, string kind, out string error) where T : View
        {
            var items = Render();
            var item = items.Where(i => i.Control is T).ElementAtOrDefault(n);
            error = item == null ? $"no {kind} {n}" : item.Layer != items.Max(i => i.Layer) ? $"{kind} {n} is covered" : !item.Enabled ? $"{kind} {n} is disabled" : null;
            return error == null ? (T)item.Control : null;
        }

        sealed class Item
        {
            public string Line;
            public string[] Texts = new string[0];
            public Action Tap;
            public bool Enabled = true;
            public int Layer;
            public View Control;
            public bool Image;
            public Element Row;
        }

        List<Item> items;
        int layer, entries, pickers, switches;

        List<Item> Render()
        {
            items = new List<Item>();
            layer = entries = pickers = switches = 0;
            if (activity.IsFinishing)
            {
                Add("(the app is closed)");
                return items;
            }
            var app = Xamarin.Forms.Application.Current;
            var chain = new List<Page>();
            for (var page = app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                chain.Add(page);
            var leaf = chain.Last();
            Add($"== {leaf.Title} [{leaf.GetType().Name}] ==");
            foreach (var tabs in chain.OfType<TabbedPage>())
                Bar("tabs:", tabs.Children.Select(child => (child.Title, child == tabs.CurrentPage, (Action)(() => tabs.CurrentPage = child), true)));
            var toolbar = chain.SelectMany(p => p.ToolbarItems).ToList();
            if (toolbar.Count > 0)
                Bar("toolbar:", toolbar.Select(t => (string.IsNullOrEmpty(t.Text) ? ImageName(t.IconImageSource) : t.Text, false, (Action)(() => ((IMenuItemController)t).Activate()), t.IsEnabled)));
            Walk(leaf, true);
            if (camera != null)
                Add("(camera open: scan <code>, or back)");
            foreach (var popup in Popup.OpenPopups.ToList())
            {
                layer++;
                Add("-- popup --");
                Walk(popup.Content, true);
            }
            foreach (var dialog in WindowManager.Dialogs.OfType<AlertDialog>())
            {
                layer++;
                Add("-- dialog --");
                if (!string.IsNullOrEmpty(dialog.Title))
                    Add(dialog.Title);
                if (!string.IsNullOrEmpty(dialog.Message))
                    Add(dialog.Message);
                Bar("", dialog.Choices.Select(c => (c.Text, false, (Action)(() => dialog.PerformClick(c.Which)), true)));
            }
            foreach (var toast in WindowManager.Toasts)
                items.Add(new Item { Line = "(toast) " + toast.Text, Layer = -1 });
            return items;
        }

        Item Add(string line, params string[] texts)
        {
            var item = new Item { Line = line, Texts = texts, Layer = layer };
            items.Add(item);
            return item;
        }

        // One line of tappable parts (tabs, toolbar, dialog buttons); each part is its own target.
        void Bar(string caption, IEnumerable<(string Text, bool Current, Action Tap, bool Enabled)> parts)
        {
            var line = Add(caption);
            foreach (var part in parts)
            {
                line.Line += part.Current ? $" *{part.Text}*" : $" [{part.Text}]";
                items.Add(new Item { Texts = new[] { part.Text }, Tap = part.Tap, Enabled = part.Enabled, Layer = layer });
            }
            line.Line = line.Line.Trim();
        }

        void Walk(Element element, bool enabled, bool tapped = false)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                    return;
                enabled &= visual.IsEnabled;
            }
            var tap = tapped ? null : (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            switch (element)
            {
                case View view when tap != null && !(element is Button):
                    Group(view, enabled, "[{0}]", () => tap.SendTapped(view), true);
                    break;
                case Label label:
                    if (!string.IsNullOrWhiteSpace(label.Text))
                        Add(label.Text, label.Text);
                    break;
                case Button button:
                    Target($"[{button.Text}]", enabled, () => ((IButtonController)button).SendClicked(), button.Text).Row = button.Parent;
                    break;
                case ImageButton imageButton:
                    Target($"[{ImageName(imageButton.Source)}]", enabled, () => ((IButtonController)imageButton).SendClicked(), ImageName(imageButton.Source));
                    break;
                case Image image:
                    items.Add(new Item { Texts = new[] { ImageName(image.Source) }, Image = true, Layer = layer });
                    break;
                case InputView input:
                    var shown = string.IsNullOrEmpty(input.Text) ? $"({input.Placeholder})" : (input as Entry)?.IsPassword == true ? new string('*', input.Text.Length) : input.Text;
                    Field($"entry {entries++}: {shown}", input, enabled && !input.IsReadOnly);
                    break;
                case Picker picker:
                    Field($"picker {pickers++}: {picker.Title}: {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "-")}  {{{string.Join(" | ", picker.Items)}}}", picker, enabled);
                    break;
                case CheckBox check:
                    Toggle(check, check.IsChecked, () => check.IsChecked = !check.IsChecked, enabled);
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Add("(busy)");
                    break;
                case ProgressBar progress:
                    Add($"progress {progress.Progress:P0}");
                    break;
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                    {
                        int index = i;
                        var cell = cells[i];
                        var mark = list.SelectedItem != null && list.SelectedItem == cell.BindingContext ? " *" : "";
                        Group(((ViewCell)cell).View, enabled, "  - {0}" + mark, () => list.NotifyRowTapped(index, cell));
                    }
                    break;
                case CollectionView collection:
                    var shownItems = collection.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    var views = itemViews.GetOrCreateValue(collection);
                    foreach (var gone in views.Keys.Except(shownItems).ToList())
                    {
                        collection.RemoveLogicalChild(views[gone]);
                        views.Remove(gone);
                    }
                    foreach (var item in shownItems)
                    {
                        var mark = collection.SelectedItem == item ? " *" : "";
                        var view = ItemView(collection, views, item);
                        Action select = () => collection.SelectedItem = item;
                        if (view == null)
                            Target($"  - {item}{mark}", enabled, select, item.ToString());
                        else
                            Group(view, enabled, "  - {0}" + mark, collection.SelectionMode == SelectionMode.None ? null : select);
                    }
                    break;
                default:
                    int start = items.Count;
                    foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                        Walk(child, enabled);
                    // A red layout (a locked table's row) marks the first line drawn on it.
                    var first = element is Layout layout && layout.BackgroundColor == Color.Red ? items.Skip(start).FirstOrDefault(i => i.Line != null) : null;
                    if (first != null)
                        first.Line = "(red) " + first.Line;
                    break;
            }
        }

        // A tappable view or a list row: its texts (or, with none, its images) make one line; the controls
        // inside it stay their own lines below.
        void Group(View view, bool enabled, string format, Action tap, bool tapped = false)
        {
            int start = items.Count;
            Walk(view, enabled, tapped);
            var inner = items.Skip(start).ToList();
            items.RemoveRange(start, inner.Count);
            var plain = inner.Where(i => i.Tap == null && i.Control == null && i.Line != null).SelectMany(i => i.Texts).ToList();
            if (plain.Count == 0)
                plain = inner.Where(i => i.Image).SelectMany(i => i.Texts).ToList();
            var joined = string.Join(" | ", plain);
            if (tap == null)
                Add(string.Format(format, joined), plain.ToArray());
            else
                Target(string.Format(format, joined), enabled, tap, plain.Prepend(joined).ToArray());
            foreach (var item in inner.Where(i => i.Tap != null || i.Control != null))
            {
                if (item.Line != null)
                    item.Line = "    " + item.Line;
                items.Add(item);
            }
        }

        Item Target(string line, bool enabled, Action tap, params string[] texts)
        {
            var item = Add(enabled ? line : line + " (disabled)", texts);
            item.Tap = tap;
            item.Enabled = enabled;
            return item;
        }

        void Field(string line, View control, bool enabled)
        {
            var item = Add(enabled ? line : line + " (disabled)");
            item.Control = control;
            item.Enabled = enabled;
        }

        void Toggle(View control, bool on, Action toggle, bool enabled)
        {
            var name = $"switch {switches++}";
            Target($"{name}: [{(on ? "x" : " ")}]", enabled, toggle, name);
        }

        // A CollectionView's item as its template makes it, kept while the item is in the list.
        static View ItemView(CollectionView collection, Dictionary<object, View> views, object item)
        {
            if (collection.ItemTemplate == null)
                return null;
            if (!views.TryGetValue(item, out var view))
            {
                view = (View)collection.ItemTemplate.CreateContent();
                view.BindingContext = item;
                collection.AddLogicalChild(view);
                views[item] = view;
            }
            return view;
        }

        static string ImageName(ImageSource source) => Path.GetFileNameWithoutExtension((source as FileImageSource)?.File ?? "image");
    }
}
