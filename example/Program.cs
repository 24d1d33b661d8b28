/*
 * Runs the dialogs and table classes from the command line without a screen. Main picks a command
 * from the first argument. Each command builds a controller from the Main storyboard, or builds a
 * data source by hand. It then fills fields or cells as a user would, clicks buttons by title and
 * prints the outcome. Host presents every dialog and becomes its Presentor. Files keeps
 * Constants.inputListUPass at one entry per table row before it edits any cell.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using MacMBoxExport;

namespace Example
{
    // The host's part: opens the dialogs from the Main storyboard and drives the tables, on the stand-in for AppKit.
    class Program
    {
        static readonly NSViewController Host = new NSViewController();

        static void Main(string[] args)
        {
            // A missing first argument becomes "", which matches no command and prints the usage
            // line. Activate needs exactly an email and a key, and tree needs at least one path.
            // Files with no arguments just prints an empty table.
            string command = args.Length > 0 ? args[0] : "";
            if (command == "about")
                About();
            else if (command == "activate" && args.Length == 3)
                Activate(args[1], args[2]);
            else if (command == "files")
                Files(args.Skip(1).ToArray());
            else if (command == "tree" && args.Length > 1)
                Tree(args.Skip(1).ToArray());
            else
                Console.WriteLine("usage: Example.exe about | activate EMAIL KEY | files FILE=PASSWORD ... | tree PATH ...");
        }

        static NSObject Load(string identifier)
        {
            return NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier(identifier);
        }

        static NSTextField Field(NSObject dialog, string outlet)
        {
            // ValueForKey gives null for an unknown outlet name, so a wrong name fails later with
            // a NullReferenceException on StringValue, not here.
            return (NSTextField)dialog.ValueForKey((NSString)outlet);
        }

        static void Click(NSViewController dialog, string title)
        {
            Console.WriteLine("click " + title);
            // Single throws unless exactly one button in the dialog's view has this title, so
            // titles must be unique within a scene. The dialog itself is passed as the sender.
            dialog.View.Subviews.OfType<NSButton>().Single(b => b.Title == title).PerformClick(dialog);
        }

        static void About()
        {
            AboutUsDlg about = (AboutUsDlg)Load("AboutUsDlg");
            about.Presentor = Host;
            Host.PresentViewControllerAsModalWindow(about);
            foreach (string outlet in new[] { "ProdNameLabelText", "Text1", "Text2", "Text3" })
                Console.WriteLine(outlet + ": " + Field(about, outlet).StringValue);
            foreach (string title in new[] { "Website", "Support", "Buy Now", "OK" })
                Click(about, title);
            Console.WriteLine("closed: " + (about.View.Window == null));
        }

        static void Activate(string email, string key)
        {
            ActivateLicDlg activate = (ActivateLicDlg)Load("ActivateLicDlg");
            activate.Presentor = Host;
            activate.HideActButton += (sender, e) => Console.WriteLine("HideActButton raised");
            Host.PresentViewControllerAsModalWindow(activate);
            Field(activate, "EmailText").StringValue = email;
            Field(activate, "LicText").StringValue = key;
            Click(activate, "Apply");
            Console.WriteLine("closed: " + (activate.View.Window == null));
            // If Apply left the window open, as it does for refused details, OK is clicked to
            // close it.
            if (activate.View.Window != null)
            {
                Click(activate, "OK");
                Console.WriteLine("closed: " + (activate.View.Window == null));
            }
        }

        static void Files(string[] files)
        {
            Tab1UTableDataSource dataSource = new Tab1UTableDataSource();
            // A split count of 2 keeps any later '=' in the password, so "a.pst=x=y" gives
            // ["a.pst", "x=y"]. An entry with no '=' has one element and gets an empty password
            // below.
            string[][] pairs = files.Select(file => file.Split(new[] { '=' }, 2)).ToArray();
            foreach (string[] pair in pairs)
            {
                dataSource.Tab1UTableList.Add(new Tab1UTable(pair[0], ""));
                // Rows and inputListUPass grow together so their indexes line up; the static list
                // is appended to, not reset.
                Constants.inputListUPass.Add("");
            }
            NSTableView table = new NSTableView();
            table.AddColumn(new NSTableColumn { Title = "PST Files/ Folders" });
            table.AddColumn(new NSTableColumn { Title = "Password" });
            Tab1UTableDelegate tableDelegate = new Tab1UTableDelegate(dataSource);
            PrintRows(table, dataSource, tableDelegate);

            for (int row = 0; row < pairs.Length; row++)
            {
                NSTextField cell = (NSTextField)tableDelegate.GetViewForItem(table, table.TableColumns()[1], row);
                cell.StringValue = pairs[row].Length > 1 ? pairs[row][1] : "";
                // Raises EditingEnded as AppKit does when the user leaves the field. TableTests
                // expects this to copy the text into the row's Description and into inputListUPass
                // at the same row.
                cell.DidEndEditing(new NSNotification());
            }
            PrintRows(table, dataSource, tableDelegate);
            Console.WriteLine("inputListUPass: " + string.Join(", ", Constants.inputListUPass));
        }

        static void PrintRows(NSTableView table, Tab1UTableDataSource dataSource, Tab1UTableDelegate tableDelegate)
        {
            for (int row = 0; row < dataSource.GetRowCount(table); row++)
            {
                Console.WriteLine(string.Join(" | ", table.TableColumns().Select(column =>
                {
                    NSTextField cell = (NSTextField)tableDelegate.GetViewForItem(table, column, row);
                    return column.Title + ": " + cell.StringValue + (cell.Editable ? " (editable)" : "");
                })));
            }
        }

        static void Tree(string[] paths)
        {
            // The root takes its name from the first path's first segment, and every path's first
            // segment is then skipped. So "M/Inbox/Work" and "N/Sent" both land under root M.
            NodeU root = new NodeU { Name = paths[0].Split('/')[0] };
            foreach (string path in paths)
            {
                NodeU node = root;
                foreach (string name in path.Split('/').Skip(1))
                {
                    // An existing child of the same name is reused, so shared prefixes merge and a
                    // repeated path adds nothing. "M/Inbox/Work" then "M/Inbox/Home" gives one
                    // Inbox with two children.
                    NodeU child = node.NodeList.FirstOrDefault(n => n.Name == name);
                    if (child == null)
                    {
                        child = new NodeU { Name = name, Parent = node };
                        node.NodeList.Add(child);
                    }
                    node = child;
                }
            }
            PrintItems(new Tab2UTableDataSource(root), new NSOutlineView(), null, 0);
        }

        // Asks the data source as an outline view does; "+" marks an expandable item.
        static void PrintItems(Tab2UTableDataSource dataSource, NSOutlineView outline, NSObject item, int depth)
        {
            for (int index = 0; index < dataSource.GetChildrenCount(outline, item); index++)
            {
                NSObject child = dataSource.GetChild(outline, index, item);
                string mark = dataSource.ItemExpandable(outline, child) ? "+ " : "  ";
                Console.WriteLine(new string(' ', depth * 2) + mark + dataSource.GetObjectValue(outline, null, child));
                PrintItems(dataSource, outline, child, depth + 1);
            }
        }
    }
}
