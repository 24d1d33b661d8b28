/*
 * Builds the text field for each cell of a two-column table and keeps the data source, and
 * Constants.inputListUPass for passwords, in step with edits. GetViewForItem reuses a view
 * registered under ProdCell or creates one named after the column title. It then tags the view
 * with the row number and fills it from that row's Title or Description. Each field's EditingEnded
 * handler writes the edited text back to the row given by its tag.
 */
using System;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace MacMBoxExport
{
    public class Tab1UTableDelegate : NSTableViewDelegate
    {
        private const string CellIdentifier = "ProdCell";

        private Tab1UTableDataSource DataSource;

        public Tab1UTableDelegate()
        {
        }

        public Tab1UTableDelegate(Tab1UTableDataSource datasource)
        {
            DataSource = datasource;
        }

        public override bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            return true;
        }

        public override bool ShouldEditTableColumn(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            return base.ShouldEditTableColumn(tableView, tableColumn, row);
        }

        public override void DidClickTableColumn(NSTableView tableView, NSTableColumn tableColumn)
        {
            base.DidClickTableColumn(tableView, tableColumn);
        }

        public override void ObjectDidEndEditing(NSObject editor)
        {
            base.ObjectDidEndEditing(editor);
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // MakeView returns null when no view is registered under the identifier, and a new
            // field is then built; only fields in the Password column are made editable.
            NSTextField view = (NSTextField)tableView.MakeView(CellIdentifier, this);
            if (view == null)
            {
                view = new NSTextField();
                view.Identifier = tableColumn.Title;
                view.BackgroundColor = NSColor.White;
                view.Bordered = false;
                view.Selectable = false;

                if (tableColumn.Title == "Password")
                {
                    view.Editable = true;
                }
                view.Cell.LineBreakMode = NSLineBreakMode.TruncatingTail;
            }

            view.EditingEnded += (object sender, EventArgs e) =>
            {
                // The identifier is the column title given when the field was created, so only the
                // file column and the Password column write edits back.
                switch (view.Identifier)
                {
                    case "PST Files/ Folders":
                        DataSource.Tab1UTableList[(int)view.Tag].Title = view.StringValue;
                        break;
                    case "Password":
                        DataSource.Tab1UTableList[(int)view.Tag].Description = view.StringValue;
                        // The password is stored twice, in the row and at the same index of the
                        // shared list; that list must already hold an entry at this index, or the
                        // assignment throws ArgumentOutOfRangeException.
                        Constants.inputListUPass[(int)view.Tag] = view.StringValue;
                        break;
                    default:
                        break;
                }
            };

            // Setup view based on the column selected
            view.Tag = row;
            // The row number was just stored in Tag; the EditingEnded handler reads it later to
            // decide which row receives the edited text.
            switch (tableColumn.Title)
            {
                case "PST Files/ Folders":
                    view.StringValue = DataSource.Tab1UTableList[(int)row].Title;
                    // The tooltip repeats the full text, so values cut short with an ellipsis by
                    // the truncating line-break mode stay readable.
                    view.ToolTip = DataSource.Tab1UTableList[(int)row].Title;
                    break;
                case "Password":
                    view.StringValue = DataSource.Tab1UTableList[(int)row].Description;
                    view.ToolTip = DataSource.Tab1UTableList[(int)row].Description;
                    break;
                default:
                    break;
            }
            return view;
        }
    }
}
