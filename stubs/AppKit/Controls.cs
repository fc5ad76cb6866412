// Stand-in for the parts of Apple's AppKit (Xamarin.Mac bindings) that src/ calls: the controls,
// the table view, the alert and the open panel. Modal pieces talk to the terminal through Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Foundation;

namespace AppKit
{
    public enum NSCellStateValue
    {
        Mixed = -1,
        Off = 0,
        On = 1
    }

    public enum NSAlertStyle
    {
        Warning = 0,
        Informational = 1,
        Critical = 2
    }

    public enum NSImageName
    {
        Apple,
        Caution
    }

    public enum NSWindowButton
    {
        CloseButton
    }

    public class NSColor : NSObject
    {
        public static readonly NSColor Clear = new NSColor();
    }

    public class NSImage : NSObject
    {
        /// <summary>
        /// Gives an empty image whatever the name, whereas AppKit returns the named system image.
        /// </summary>
        public static NSImage ImageNamed(NSImageName name) => new NSImage();
    }

    public class NSWindow : NSObject
    {
        private string title;
        private readonly NSButton closeButton = new NSButton();

        public string Title
        {
            get => title;
            set
            {
                title = value;
                // Also prints the new title to the terminal, which AppKit does not do.
                Console.WriteLine("window title: " + value);
            }
        }

        /// <summary>
        /// Ignores which button is asked for and returns the same button on every call, whereas
        /// AppKit gives the window's own button of that kind.
        /// </summary>
        public NSButton StandardWindowButton(NSWindowButton button) => closeButton;
    }

    public class NSView : NSObject
    {
        public bool Hidden { get; set; }

        public string Identifier { get; set; }

        public NSWindow Window { get; internal set; }

        internal virtual string Flags() => Hidden ? " hidden" : "";
    }

    public class NSControl : NSView
    {
        public bool Enabled { get; set; } = true;

        public virtual string StringValue { get; set; } = "";

        /// <summary>As in AppKit, the leading number of the text; 0 when there is none.</summary>
        public int IntValue
        {
            get
            {
                var match = Regex.Match(StringValue ?? "", @"^\s*[+-]?\d+");
                return match.Success && int.TryParse(match.Value, out int value) ? value : 0;
            }
            set => StringValue = value.ToString(CultureInfo.InvariantCulture);
        }

        public double DoubleValue
        {
            get
            {
                var match = Regex.Match(StringValue ?? "", @"^\s*[+-]?(\d+\.?\d*|\.\d+)");
                return match.Success ? double.Parse(match.Value, CultureInfo.InvariantCulture) : 0;
            }
            set => StringValue = value.ToString(CultureInfo.InvariantCulture);
        }

        internal override string Flags() => base.Flags() + (Enabled ? "" : " disabled");
    }

    public class NSButton : NSControl
    {
        /// <summary>The storyboard's button kind: push, check or radio.</summary>
        internal string Kind = "push";

        public string Title { get; set; }

        public NSCellStateValue State { get; set; }

        /// <summary>A click: a check box toggles and a radio button turns on.</summary>
        internal void Press()
        {
            if (Kind == "check")
            {
                State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
            }
            else if (Kind == "radio")
            {
                State = NSCellStateValue.On;
            }
        }

        internal override string Describe() =>
            (Kind == "push" ? "button" : Kind) + " \"" + Title + "\"" + (Kind == "push" ? "" : " " + State.ToString().ToLowerInvariant()) + Flags();
    }

    public class NSTextField : NSControl
    {
        public NSColor BackgroundColor { get; set; }

        public bool Bordered { get; set; }

        public bool Selectable { get; set; }

        public bool Editable { get; set; }

        public event EventHandler EditingEnded;

        internal void EndEditing()
        {
            EditingEnded?.Invoke(this, EventArgs.Empty);
        }

        internal virtual string Shown => StringValue;

        internal override string Describe() => "text \"" + Shown + "\"" + Flags();
    }

    public class NSSecureTextField : NSTextField
    {
        internal override string Shown => new string('*', (StringValue ?? "").Length);
    }

    public class NSStepper : NSControl
    {
        internal override string Describe() => "stepper " + StringValue + Flags();
    }

    public class NSProgressIndicator : NSView
    {
        public double MaxValue { get; set; } = 100;

        public double DoubleValue { get; set; }

        internal override string Describe() => "progress " + DoubleValue + " of " + MaxValue + Flags();
    }

    public class NSBox : NSView
    {
        internal string Title;

        internal override string Describe() => "box \"" + Title + "\"" + Flags();
    }

    public class NSTabViewItem : NSObject
    {
        internal string Label;
        internal NSTabView TabView;

        internal override string Describe() => "tab \"" + Label + "\"" + (TabView?.Selected == this ? " selected" : "");
    }

    public class NSTabView : NSView
    {
        internal readonly List<NSTabViewItem> Items = new List<NSTabViewItem>();
        private NSTabViewItem selected;

        public NSTabViewItem Selected => selected ?? Items.FirstOrDefault();

        public void Select(NSTabViewItem item)
        {
            selected = item;
        }

        internal override string Describe() => "tab view showing \"" + Selected?.Label + "\"" + Flags();
    }

    public class NSTableColumn : NSObject
    {
        public string Title { get; internal set; }

        internal override string Describe() => "column \"" + Title + "\"";
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView) => 0;
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
    }

    public class NSTableView : NSControl
    {
        internal readonly List<NSTableColumn> Columns = new List<NSTableColumn>();

        public NSTableViewDataSource DataSource { get; set; }

        public NSTableViewDelegate Delegate { get; set; }

        private IEnumerable<int> selected = new int[0];

        /// <summary>As in AppKit, rows past the end are no longer selected.</summary>
        public NSIndexSet SelectedRows
        {
            get => new NSIndexSet(selected.Where(row => row < RowCount));
            internal set => selected = value.Select(row => (int)row).ToArray();
        }

        /// <summary>
        /// With several rows selected this gives the lowest of them, whereas AppKit reports the
        /// last row selected or added to the selection; with no selection both give -1.
        /// </summary>
        public nint SelectedRow => SelectedRows.Count == 0 ? -1 : (nint)SelectedRows.First();

        private readonly Dictionary<(int Row, int Column), NSView> shown = new Dictionary<(int Row, int Column), NSView>();
        private readonly List<NSView> reusable = new List<NSView>();

        /// <summary>As in AppKit, the cell views on show are kept for reuse and every row is drawn anew.</summary>
        public void ReloadData()
        {
            reusable.AddRange(shown.Values);
            shown.Clear();
        }

        /// <summary>As in AppKit, a kept cell view with that identifier, the last one kept first; null when there is none.</summary>
        public NSView MakeView(string identifier, NSObject owner)
        {
            NSView view = reusable.LastOrDefault(v => v.Identifier == identifier);
            reusable.Remove(view);
            return view;
        }

        public nint RowForView(NSView view) => shown.Where(cell => cell.Value == view).Select(cell => (nint)cell.Key.Row).DefaultIfEmpty(-1).First();

        internal int RowCount => DataSource == null ? 0 : (int)DataSource.GetRowCount(this);

        /// <summary>The cell view on show, which the delegate makes when the row is drawn.</summary>
        internal NSView Cell(int row, int column)
        {
            if (!shown.TryGetValue((row, column), out NSView view) && Delegate != null)
            {
                // The delegate is asked for a cell only when the host reads it, for show or edit,
                // not for each visible row after a reload as in AppKit. A null view is stored too,
                // so it is not asked for again until the next ReloadData.
                shown[(row, column)] = view = Delegate.GetViewForItem(this, Columns[column], row);
            }
            return view;
        }

        internal override string Describe()
        {
            int rows = RowCount;
            NSIndexSet selectedRows = SelectedRows;
            var lines = new List<string> { "table of " + rows + " rows" + Flags() + ", columns " + string.Join(", ", Columns.Select((c, i) => i + " \"" + c.Title + "\"")) };
            for (int row = 0; row < rows; row++)
            {
                var cells = Enumerable.Range(0, Columns.Count).Select(column => (Cell(row, column) as NSTextField)?.Shown);
                lines.Add((selectedRows.Contains((nuint)row) ? "  * " : "    ") + row + ": " + string.Join(" | ", cells));
            }
            return string.Join(Environment.NewLine, lines);
        }
    }

    public class NSAlert : NSObject
    {
        private readonly List<string> buttons = new List<string>();

        public NSAlertStyle AlertStyle { get; set; }

        public string MessageText { get; set; }

        public string InformativeText { get; set; }

        public NSImage Icon { get; set; }

        public NSButton AddButton(string title)
        {
            buttons.Add(title);
            // The returned button is a new one that is not joined to the alert, so changing its
            // title or other settings has no effect on the alert, unlike AppKit, which returns the
            // alert's own button.
            return new NSButton { Title = title };
        }

        /// <summary>Returns 1000 for the first button, 1001 for the second, and so on.</summary>
        public nint RunModal()
        {
            Console.WriteLine("alert (" + AlertStyle + "): " + MessageText);
            if (!string.IsNullOrEmpty(InformativeText))
            {
                Console.WriteLine("  " + InformativeText);
            }
            if (buttons.Count == 0)
            {
                return 1000;
            }
            for (int i = 0; i < buttons.Count; i++)
            {
                Console.WriteLine("  " + (i + 1) + ") " + buttons[i]);
            }
            while (true)
            {
                Console.WriteLine("choose a button by its number:");
                string answer = Host.ReadLine();
                if (answer == null)
                {
                    return 1000;
                }
                if (int.TryParse(answer.Trim(), out int chosen) && chosen >= 1 && chosen <= buttons.Count)
                {
                    return 1000 + chosen - 1;
                }
            }
        }
    }

    public class NSOpenPanel : NSObject
    {
        public string Title { get; set; }

        public bool ShowsResizeIndicator { get; set; }

        public bool ShowsHiddenFiles { get; set; }

        public bool CanChooseFiles { get; set; } = true;

        public bool CanChooseDirectories { get; set; }

        public bool CanCreateDirectories { get; set; }

        public bool AllowsMultipleSelection { get; set; }

        public string[] AllowedFileTypes { get; set; }

        public NSUrl[] Urls { get; private set; } = new NSUrl[0];

        public NSUrl Url => Urls.FirstOrDefault();

        /// <summary>Reads the chosen paths, separated by ';'. An empty line is Cancel (0); OK is 1.</summary>
        public nint RunModal()
        {
            string what = (CanChooseFiles ? "existing " + (AllowedFileTypes == null ? "" : string.Join("/", AllowedFileTypes) + " ") + "files" : "")
                + (CanChooseFiles && CanChooseDirectories ? " or " : "") + (CanChooseDirectories ? "existing folders" : "");
            Console.WriteLine("open panel: " + (Title ?? "Open") + " (" + (AllowsMultipleSelection ? "one or more " : "one of ") + what
                + "; paths separated by ';', an empty line cancels)");
            while (true)
            {
                string answer = Host.ReadLine();
                if (string.IsNullOrWhiteSpace(answer))
                {
                    return 0;
                }
                string[] paths = answer.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0).Select(Path.GetFullPath).ToArray();
                string refused = paths.FirstOrDefault(p => !Allowed(p));
                if (refused == null && (paths.Length == 1 || AllowsMultipleSelection))
                {
                    Urls = paths.Select(p => new NSUrl(p)).ToArray();
                    return 1;
                }
                Console.WriteLine("not accepted: " + (refused ?? "only one may be chosen") + "; choose again:");
            }
        }

        private bool Allowed(string path)
        {
            if (CanChooseDirectories && Directory.Exists(path))
            {
                return true;
            }
            return CanChooseFiles && File.Exists(path)
                && (AllowedFileTypes == null || AllowedFileTypes.Contains(Path.GetExtension(path).TrimStart('.'), StringComparer.OrdinalIgnoreCase));
        }
    }
}
