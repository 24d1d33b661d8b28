// Stand-in for Xamarin.Mac's AppKit where there is no macOS: only the members that src/ calls,
// with plain behaviour; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSViewController : NSObject
    {
        private NSView view;

        public NSViewController()
        {
        }

        public NSViewController(IntPtr handle) : base(handle)
        {
        }

        public NSView View
        {
            get
            {
                if (view == null)
                    LoadView();
                return view;
            }
            set { view = value; }
        }

        public virtual void LoadView()
        {
            if (view == null)
                view = new NSView();
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewWillDisappear()
        {
        }

        /// <summary>
        /// Here presenting only gives the view a new NSWindow and calls ViewWillAppear. Nothing is
        /// shown or run modally, unlike AppKit, which opens the window in a modal session.
        /// </summary>
        public void PresentViewControllerAsModalWindow(NSViewController controller)
        {
            controller.View.Window = new NSWindow();
            controller.ViewWillAppear();
        }

        /// <summary>
        /// Here dismissing only calls ViewWillDisappear and clears Window, where AppKit closes the
        /// window and ends its modal session.
        /// </summary>
        public void DismissViewController(NSViewController controller)
        {
            controller.ViewWillDisappear();
            controller.View.Window = null;
        }
    }

    public class NSWindow : NSObject
    {
        private readonly Dictionary<NSWindowButton, NSButton> buttons = new Dictionary<NSWindowButton, NSButton>();

        public NSButton StandardWindowButton(NSWindowButton kind)
        {
            if (!buttons.ContainsKey(kind))
                buttons[kind] = new NSButton();
            return buttons[kind];
        }
    }

    public enum NSWindowButton
    {
        ZoomButton
    }

    public class NSView : NSObject
    {
        internal readonly List<NSView> subviews = new List<NSView>();

        public NSView[] Subviews
        {
            get { return subviews.ToArray(); }
        }

        public NSWindow Window { get; internal set; }
        public bool Hidden { get; set; }
        public string Identifier { get; set; }
        public string ToolTip { get; set; }
    }

    public class NSTextField : NSView
    {
        public string StringValue { get; set; } = "";
        public nint Tag { get; set; }
        public bool Editable { get; set; }
        public bool Selectable { get; set; }
        public bool Bordered { get; set; }
        public NSColor BackgroundColor { get; set; }
        public NSTextFieldCell Cell { get; } = new NSTextFieldCell();

        public event EventHandler EditingEnded;

        // AppKit calls this when the user leaves a field that was edited.
        public void DidEndEditing(NSNotification notification)
        {
            EditingEnded?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NSTextFieldCell : NSObject
    {
        public NSLineBreakMode LineBreakMode { get; set; }
    }

    public enum NSLineBreakMode
    {
        TruncatingTail
    }

    public class NSColor : NSObject
    {
        public static NSColor White { get; } = new NSColor();
    }

    public class NSButton : NSView
    {
        public string Title { get; set; } = "";
        public Selector Action { get; set; }
        public NSObject Target { get; set; }

        // Sends the button's action: calls the target's method whose [Action] names the selector.
        public void PerformClick(NSObject sender)
        {
            // The sender given here is passed to the action method, whereas AppKit sends the
            // button itself. A null Target throws here, while AppKit sends the action up the
            // responder chain.
            foreach (MethodInfo method in Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ActionAttribute action = method.GetCustomAttribute<ActionAttribute>();
                if (action != null && action.Selector == Action.Name)
                    method.Invoke(Target, new object[] { sender });
            }
        }
    }

    public class NSAlert : NSObject
    {
        public NSAlertStyle AlertStyle { get; set; }
        public NSImage Icon { get; set; }
        public string MessageText { get; set; } = "";
        public string InformativeText { get; set; } = "";

        // Prints the alert as one line in place of showing it; the first button answers.
        public nint RunModal()
        {
            Console.WriteLine(MessageText + ": " + InformativeText);
            return 1000;
        }
    }

    public enum NSAlertStyle
    {
        Warning,
        Informational
    }

    public class NSImage : NSObject
    {
        public static NSImage ImageNamed(NSImageName name)
        {
            return new NSImage();
        }
    }

    public enum NSImageName
    {
        Caution,
        InfoTemplate
    }

    public class NSTableColumn : NSObject
    {
        public string Title { get; set; } = "";
    }

    public class NSTableView : NSView
    {
        private readonly List<NSTableColumn> columns = new List<NSTableColumn>();

        public void AddColumn(NSTableColumn column)
        {
            columns.Add(column);
        }

        public NSTableColumn[] TableColumns()
        {
            return columns.ToArray();
        }

        // No reusable cells are kept: the delegate makes each one.
        public NSView MakeView(string identifier, NSObject owner)
        {
            return null;
        }
    }

    public class NSOutlineView : NSTableView
    {
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView)
        {
            return 0;
        }

        public virtual void SetObjectValue(NSTableView tableView, NSObject theObject, NSTableColumn tableColumn, nint row)
        {
        }
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            return false;
        }

        public virtual bool ShouldEditTableColumn(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            return false;
        }

        public virtual void DidClickTableColumn(NSTableView tableView, NSTableColumn tableColumn)
        {
        }

        public virtual void ObjectDidEndEditing(NSObject editor)
        {
        }

        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            return null;
        }
    }

    public class NSOutlineViewDataSource : NSObject
    {
        public virtual nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            return 0;
        }

        public virtual bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            return false;
        }

        public virtual NSObject GetObjectValue(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            return null;
        }

        public virtual NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            return null;
        }
    }
}
