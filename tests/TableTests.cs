/*
 * Tests the two table data sources without any views on screen. The password table is checked
 * through Tab1UTableDelegate cells and an end-of-editing event. The folder outline is checked
 * through Tab2UTableDataSource queries on a hand-built NodeU tree.
 */
using System.Collections.Generic;
using AppKit;
using Foundation;
using MacMBoxExport;
using Xunit;

// The tests share Constants, the user's folder and standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MacMBoxExport.Tests
{
    public class TableTests
    {
        [Fact]
        public void PasswordTableShowsRowsAndStoresAnEditedPassword()
        {
            var dataSource = new Tab1UTableDataSource();
            dataSource.Tab1UTableList.Add(new Tab1UTable("a.pst", ""));
            dataSource.Tab1UTableList.Add(new Tab1UTable("b.pst", ""));
            // Reset to two empty entries to match the two rows, since the static list keeps
            // whatever earlier tests or runs left in it.
            Constants.inputListUPass = new List<string> { "", "" };
            var tableDelegate = new Tab1UTableDelegate(dataSource);
            var table = new NSTableView();
            var files = new NSTableColumn { Title = "PST Files/ Folders" };
            var password = new NSTableColumn { Title = "Password" };
            table.AddColumn(files);
            table.AddColumn(password);

            Assert.Equal(2, (int)dataSource.GetRowCount(table));
            var name = (NSTextField)tableDelegate.GetViewForItem(table, files, 1);
            Assert.Equal("b.pst", name.StringValue);
            // Column 0 shows the file name for row 1 and must stay read-only.
            Assert.False(name.Editable);

            var cell = (NSTextField)tableDelegate.GetViewForItem(table, password, 1);
            Assert.True(cell.Editable);
            cell.StringValue = "secret";
            // Stands for the user leaving the field. Only row 1 may change, both in its
            // Description and in inputListUPass[1], while row 0 stays empty.
            cell.DidEndEditing(new NSNotification());

            Assert.Equal("secret", dataSource.Tab1UTableList[1].Description);
            Assert.Equal(new List<string> { "", "secret" }, Constants.inputListUPass);
            Assert.Equal("", dataSource.Tab1UTableList[0].Description);
        }

        [Fact]
        public void FolderOutlineShowsTheTreeUnderOneRoot()
        {
            var root = new NodeU { Name = "Mailbox.pst" };
            var inbox = new NodeU { Name = "Inbox" };
            var sent = new NodeU { Name = "Sent" };
            inbox.NodeList.Add(new NodeU { Name = "Work" });
            root.NodeList.Add(inbox);
            root.NodeList.Add(sent);
            var dataSource = new Tab2UTableDataSource(root);
            var outline = new NSOutlineView();

            // A null item asks for the top level, which must be the root alone.
            Assert.Equal(1, (int)dataSource.GetChildrenCount(outline, null));
            Assert.Same(root, dataSource.GetChild(outline, 0, null));
            Assert.Equal(2, (int)dataSource.GetChildrenCount(outline, root));
            Assert.Equal(1, (int)dataSource.GetChildrenCount(outline, inbox));
            // Index 1 under the root is Sent, since children come back in NodeList order.
            Assert.Equal("Sent", dataSource.GetObjectValue(outline, null, dataSource.GetChild(outline, 1, root)).ToString());
            // Expandable follows having children: the root has two, Sent has none.
            Assert.True(dataSource.ItemExpandable(outline, root));
            Assert.False(dataSource.ItemExpandable(outline, sent));
        }
    }
}
