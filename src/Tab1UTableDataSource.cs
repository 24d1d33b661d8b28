/*
 * Backs a table view with an in-memory list of Tab1UTable rows, whose Title and Description
 * strings feed the delegate's two columns. The row count is the list size. Edits reach the list
 * through Tab1UTableDelegate instead, so SetObjectValue does nothing.
 */
using System;
using Foundation;
using AppKit;
using ObjCRuntime;
using System.Collections.Generic;

namespace MacMBoxExport
{
    public class Tab1UTableDataSource : NSTableViewDataSource
    {
        public List<Tab1UTable> Tab1UTableList = new List<Tab1UTable>();

        public Tab1UTableDataSource()
        {
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            return Tab1UTableList.Count;
        }

        public override void SetObjectValue(NSTableView tableView, NSObject theObject, NSTableColumn tableColumn, nint row)
        {
        }
    }

    public class Tab1UTable
    {
        public string Title
        {
            get;
            set;
        } = "";
        public string Description
        {
            get;
            set;
        } = "";

        public Tab1UTable()
        {
        }

        public Tab1UTable(string title, string description)
        {
            Title = title;
            Description = description;
        }
    }
}
