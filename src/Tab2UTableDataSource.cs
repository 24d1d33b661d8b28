/*
 * Supplies an outline view with a tree of NodeU items whose top level is the single root node
 * given to the constructor. A null item stands for the top level: it has one child, the root
 * itself, which is expandable when the root has children. Any other item is cast to NodeU and
 * answered from its NodeList or Name. Each method logs exceptions and returns a fallback: zero
 * children, not expandable, the root's name, or the root itself.
 */
using System;
using Foundation;
using AppKit;

namespace MacMBoxExport
{
    public class Tab2UTableDataSource : NSOutlineViewDataSource
    {
        /// <summary>
        /// Root node shown as the only top-level item; only the one-argument constructor sets it.
        /// </summary>
        protected NodeU tdsNode; // Root.

        public Tab2UTableDataSource()
        {
        }

        public Tab2UTableDataSource(NodeU tmpNode)
        {
            this.tdsNode = tmpNode;
        }

        public override nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
        {
            try
            {
                if (item == null)
                {
                    // The top level always holds exactly one entry, the root, however many
                    // children the root has.
                    return 1;
                }
                else
                {
                    NodeU node = item as NodeU;

                    if (node != null)
                    {
                        return node.NodeList.Count;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in T2TDS.GetChildrenCount");
                return 0;
            }
        }

        public override bool ItemExpandable(NSOutlineView outlineView, NSObject item)
        {
            try
            {
                if (item != null)
                {
                    NodeU node = item as NodeU;

                    if (node != null)
                    {
                        return node.HasChildren;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A null item is treated as the root, so the root's own children decide
                    // whether it expands.
                    return this.tdsNode.HasChildren;
                }
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in T2TDS.ItemExpandable");
                return false;
            }
        }

        public override NSObject GetObjectValue(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
        {
            NSObject objValue;
            try
            {
                if (item == null)
                {
                    // Every column shows the node's Name, since tableColumn is never consulted; an
                    // item that is not a NodeU shows an empty string.
                    objValue = (NSString)this.tdsNode.Name;
                }
                else
                {
                    NodeU node = item as NodeU;

                    if (node != null)
                    {
                        objValue = (NSString)node.Name;
                    }
                    else
                    {
                        objValue = new NSString();
                    }
                }
                return objValue;
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in T2TDS.GetObjectValue");
                objValue = (NSString)this.tdsNode.Name;
                return objValue;
            }
        }

        public override NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
        {
            try
            {
                if (item == null)
                {
                    // childIndex is ignored at the top level because the root is the only entry
                    // there.
                    return this.tdsNode;
                }
                else
                {
                    NodeU node = item as NodeU;

                    // The as cast yields null for an item that is not a NodeU, and an index beyond
                    // NodeList throws; both cases land in the catch, which returns the root.
                    return node.NodeList[(int)childIndex];
                }
            }
            catch (Exception ex)
            {
                String strExp = string.Format("{0} exception caught", ex);
                Log.WriteErrorLog(" " + strExp + " in T2TDS.GetChild");
                return this.tdsNode;
            }
        }


    }
}
