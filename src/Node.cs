/*
 * Represents one item in a tree of folders or files. Children are linked through the leaf list,
 * and Parent can point upward. Node derives from NSObject so Cocoa views can take it as an item.
 * The eight-argument constructor fills the identity fields, while Parent and children are attached
 * separately.
 */
using System;
using System.Collections.Generic;
using Foundation;
using AppKit;

namespace MacMBoxExport
{
    public class Node : NSObject
    {
        public Node Parent;
        public String root;

        public String Name { get; set; }

        public IList<Node> leaf = new List<Node>();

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

        public Node()
        {
        }

        public IList<Node> NodeList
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

        /// <summary>
        /// True once leaf holds at least one child; it reads whichever list NodeList was last set
        /// to.
        /// </summary>
        public bool HasChildren
        {
            get { return this.leaf.Count > 0; }
        }

        public Node(String fldname, String FullAddr, String rootName, long fldid, long fldpid, int flag, int index, int count)
        {
            this.Name = fldname;
            this.Fid = fldid;
            this.Pid = fldpid;
            this.FullName = FullAddr;
            this.itemFlag = flag;
            this.FileIndex = index;
            this.root = rootName;
            this.fileCount = count;
        }

        public override string ToString()
        {
            return this.Name.ToString();
        }
    }
}
