/*
 * Represents a tree node like Node, with an added password string; Tab2UTableDataSource uses these
 * nodes as items of an outline view. NodeList exposes the leaf child list, HasChildren reports
 * whether that list is non-empty, and ToString returns Name. Derivation from NSObject lets Cocoa
 * views hold the node as an item.
 */
using System;
using System.Collections.Generic;
using Foundation;
using AppKit;

namespace MacMBoxExport
{
    public class NodeU : NSObject
    {
        public NodeU Parent;
        public String root;

        public String Name { get; set; }

        public IList<NodeU> leaf = new List<NodeU>();

        public String FullName { get; set; }

        public int itemFlag { get; set; }

        public long Fid { get; set; }

        public long Pid { get; set; }

        public int State { get; set; }

        //File Index for Preview or Export
        public int FileIndex { get; set; }

        /// <summary>
        /// This is a get-only auto property, so only a constructor can set it; the parameterless
        /// constructor leaves it 0.
        /// </summary>
        public int fileCount { get; }

        /// <summary>
        /// Password carried with this node, set by the nine-argument constructor or assigned
        /// directly afterwards.
        /// </summary>
        public string pass { get; set; }
        

        public NodeU()
        {
        }

        public IList<NodeU> NodeList
        {
            get
            {
                return this.leaf;
            }
            set
            {
                this.leaf = value;
            }
        }

        public bool HasChildren
        {
            get { return this.leaf.Count > 0; }
        }

        public NodeU(String fldname, String FullAddr, String rootName, long fldid, long fldpid, int flag, int index, int count, string strPass)
        {
            this.Name = fldname;
            this.Fid = fldid;
            this.Pid = fldpid;
            this.FullName = FullAddr;
            this.itemFlag = flag;
            this.FileIndex = index;
            this.root = rootName;
            this.fileCount = count;
            this.pass = strPass;
        }

        public override string ToString()
        {
            return this.Name.ToString();
        }
    }    
}
