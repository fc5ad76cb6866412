// Stand-in for Apple's AppKit application, view controllers and storyboard segues, and for the
// Cocoa run loop: a host that loads Main.storyboard and lets a person drive the program from a
// terminal, one command a line (see the README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public static class NSApplication
    {
        public static void Init()
        {
            // Only installs the host's synchronization context, so awaited work resumes on the
            // host's loop; unlike Xamarin.Mac's Init, it sets up no native runtime.
            SynchronizationContext.SetSynchronizationContext(Host.Context);
        }

        public static void Main(string[] args)
        {
            // The args are ignored, and the first scene comes from a Main.storyboard file beside
            // the program, whereas AppKit takes the main storyboard named in the bundle's
            // Info.plist.
            Host.Run();
        }
    }

    public class NSStoryboardSegue : NSObject
    {
        internal NSStoryboardSegue(NSObject destination)
        {
            DestinationController = destination;
        }

        public NSObject DestinationController { get; }
    }

    public class NSViewController : NSObject
    {
        private string title;
        internal Host.Scene Scene;
        internal bool Presented;

        /// <summary>
        /// The handle is ignored and no native object stands behind the controller; the host passes
        /// IntPtr.Zero when it creates one from the storyboard.
        /// </summary>
        public NSViewController(IntPtr handle)
        {
        }

        /// <summary>Each controller's view sits in a window of its own.</summary>
        public NSView View { get; } = new NSView { Window = new NSWindow() };

        /// <summary>As in AppKit, a window shows the title of its content view controller.</summary>
        public virtual string Title
        {
            get => title;
            set
            {
                title = value;
                View.Window.Title = value;
            }
        }

        public virtual NSObject RepresentedObject { get; set; }

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewDidAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        public virtual void ViewDidDisappear()
        {
        }

        public virtual void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
        }

        /// <summary>Presents the segue's destination as a modal window; returns once it is dismissed.</summary>
        public void PerformSegue(string identifier, NSObject sender)
        {
            var destination = Host.Create(Scene.Segues[identifier]);
            PrepareForSegue(new NSStoryboardSegue(destination), sender);
            Host.Present(destination);
        }

        public void DismissViewController(NSViewController viewController)
        {
            if (!viewController.Presented)
            {
                return;
            }
            viewController.Presented = false;
            viewController.ViewWillDisappear();
            viewController.ViewDidDisappear();
            Console.WriteLine("window closed: " + viewController.View.Window.Title);
        }
    }

    /// <summary>
    /// The main thread's loop: it runs queued work, waits for the program's background workers,
    /// then reads the next command from standard input for the window in front.
    /// </summary>
    internal static class Host
    {
        internal class Scene
        {
            internal readonly Dictionary<NSObject, string> Actions = new Dictionary<NSObject, string>();
            internal readonly Dictionary<string, string> Segues = new Dictionary<string, string>();
        }

        /// <summary>Runs posted work on the main thread and counts the asynchronous operations under way.</summary>
        private class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));

            public override void OperationStarted() => Interlocked.Increment(ref operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            public override SynchronizationContext CreateCopy() => this;
        }

        internal static readonly SynchronizationContext Context = new MainContext();
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static int operations;
        private static XDocument storyboard;

        internal static void Post(Action action) => queue.Add(action);

        internal static string ReadLine() => Console.In.ReadLine();

        internal static void Run()
        {
            storyboard = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Main.storyboard"));
            Present(Create(storyboard.Root.Attribute("initialViewController").Value));
        }

        /// <summary>Runs all queued work, and waits while an operation that was started is running.</summary>
        private static void RunPending()
        {
            while (true)
            {
                bool idle = Volatile.Read(ref operations) == 0;
                if (queue.TryTake(out Action action, idle ? 0 : 20))
                {
                    action();
                }
                else if (idle)
                {
                    return;
                }
            }
        }

        /// <summary>Creates the view controller with the given storyboard id, its controls and outlets.</summary>
        internal static NSViewController Create(string id)
        {
            XElement element = storyboard.Descendants("viewController").First(e => (string)e.Attribute("id") == id);
            string name = (string)element.Attribute("customClass");
            Type type = Assembly.GetEntryAssembly().GetTypes().First(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == name);
            var controller = (NSViewController)Activator.CreateInstance(type, IntPtr.Zero);
            controller.Scene = new Scene();

            var objects = new Dictionary<string, NSObject>();
            foreach (XElement child in element.Descendants())
            {
                NSObject made = Make(child, objects);
                if (made != null)
                {
                    objects[(string)child.Attribute("id")] = made;
                    string selector = (string)child.Element("connections")?.Element("action")?.Attribute("selector");
                    if (selector != null)
                    {
                        controller.Scene.Actions[made] = selector;
                    }
                }
            }
            foreach (XElement connection in element.Elements("connections").Elements())
            {
                string destination = (string)connection.Attribute("destination");
                if (connection.Name == "outlet")
                {
                    Outlets(type).First(p => p.Name == (string)connection.Attribute("property")).SetValue(controller, objects[destination]);
                }
                else if (connection.Name == "segue")
                {
                    controller.Scene.Segues[(string)connection.Attribute("identifier")] = destination;
                }
            }
            return controller;
        }

        private static NSObject Make(XElement element, Dictionary<string, NSObject> made)
        {
            XElement cell = element.Elements().FirstOrDefault(e => (string)e.Attribute("key") == "cell");
            string Attribute(string name) => (string)element.Attribute(name) ?? (string)cell?.Attribute(name);
            NSObject result;
            switch (element.Name.LocalName)
            {
                case "button":
                    result = new NSButton
                    {
                        Kind = Attribute("type") ?? "push",
                        Title = Attribute("title"),
                        State = Attribute("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off
                    };
                    break;
                case "textField":
                    result = new NSTextField { StringValue = Attribute("title") ?? "" };
                    break;
                case "secureTextField":
                    result = new NSSecureTextField();
                    break;
                case "stepper":
                    result = new NSStepper { DoubleValue = (double?)element.Attribute("doubleValue") ?? 0 };
                    break;
                case "progressIndicator":
                    result = new NSProgressIndicator { MaxValue = (double?)element.Attribute("maxValue") ?? 100 };
                    break;
                case "box":
                    result = new NSBox { Title = Attribute("title") };
                    break;
                case "tabView":
                    result = new NSTabView();
                    break;
                case "tableView":
                    result = new NSTableView();
                    break;
                case "tabViewItem":
                    var tabView = (NSTabView)made[(string)element.Parent.Parent.Attribute("id")];
                    var item = new NSTabViewItem { Label = Attribute("label"), TabView = tabView };
                    tabView.Items.Add(item);
                    return item;
                case "tableColumn":
                    var column = new NSTableColumn { Title = (string)element.Element("tableHeaderCell")?.Attribute("title") };
                    ((NSTableView)made[(string)element.Parent.Parent.Attribute("id")]).Columns.Add(column);
                    return column;
                default:
                    return null;
            }
            var view = (NSView)result;
            view.Hidden = Attribute("hidden") == "YES";
            if (view is NSControl control)
            {
                control.Enabled = Attribute("enabled") != "NO";
            }
            return result;
        }

        private static IEnumerable<PropertyInfo> Outlets(Type type) =>
            type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(p => p.IsDefined(typeof(OutletAttribute)));

        private static MethodInfo ActionMethod(NSViewController controller, string selector) =>
            controller.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetCustomAttribute<ActionAttribute>()?.Selector == selector);

        /// <summary>Runs the controller's life cycle, then the loop until it is dismissed.</summary>
        internal static void Present(NSViewController controller)
        {
            controller.Presented = true;
            controller.ViewDidLoad();
            controller.ViewWillAppear();
            controller.ViewDidAppear();
            while (controller.Presented)
            {
                RunPending();
                string line = ReadLine();
                if (line == null || line.Trim() == "quit")
                {
                    RunPending();
                    Environment.Exit(0);
                }
                Execute(controller, line.Trim());
            }
        }

        private static void Execute(NSViewController controller, string line)
        {
            const StringSplitOptions options = StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries;
            string[] words = line.Split(' ', 3, options);
            if (words.Length == 0)
            {
                return;
            }
            string name = words.Length > 1 ? words[1] : null;
            string value = words.Length > 2 ? words[2] : "";
            NSObject outlet = Outlets(controller.GetType()).FirstOrDefault(p => p.Name == name)?.GetValue(controller) as NSObject;
            switch (words[0])
            {
                case "click" when name != null && value == "":
                    Click(controller, name, outlet);
                    return;
                case "set" when outlet is NSControl control:
                    control.StringValue = value;
                    return;
                case "select" when outlet is NSTableView table:
                    table.SelectedRows = new NSIndexSet(value.Split(',', options).Select(int.Parse));
                    return;
                case "edit" when outlet is NSTableView table && value.Split(' ', 3, options).Length == 3:
                    string[] cell = value.Split(' ', 3, options);
                    int row = int.Parse(cell[0]);
                    table.SelectedRows = new NSIndexSet(new[] { row });
                    if (table.Cell(row, int.Parse(cell[1])) is NSTextField field)
                    {
                        field.StringValue = cell[2];
                        field.EndEditing();
                    }
                    return;
                case "show" when name == null:
                    foreach (PropertyInfo property in Outlets(controller.GetType()))
                    {
                        Console.WriteLine(property.Name + ": " + (property.GetValue(controller) as NSObject)?.Describe());
                    }
                    Console.WriteLine("actions: " + string.Join(", ", controller.Scene.Actions.Values));
                    return;
                case "show" when outlet != null:
                    Console.WriteLine(name + ": " + outlet.Describe());
                    return;
            }
            Console.WriteLine("not understood: " + line + " (commands: click NAME, set NAME VALUE, select NAME ROWS, edit NAME ROW COLUMN TEXT, show [NAME], quit)");
        }

        /// <summary>NAME is an outlet or an action selector. A check box toggles, a radio button turns on, then the action runs.</summary>
        private static void Click(NSViewController controller, string name, NSObject outlet)
        {
            NSObject control = outlet ?? controller.Scene.Actions.FirstOrDefault(a => a.Value == name).Key;
            string selector = outlet == null ? name : controller.Scene.Actions.GetValueOrDefault(outlet);
            MethodInfo action = selector == null ? null : ActionMethod(controller, selector);
            if (control == null && action == null)
            {
                Console.WriteLine("no control or action named " + name);
                return;
            }
            (control as NSButton)?.Press();
            action?.Invoke(controller, BindingFlags.DoNotWrapExceptions, null, new object[] { control ?? controller }, null);
        }
    }
}
