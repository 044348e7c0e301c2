/*
 * Pairs a FileSystemTreeNode with an optional list of MyFileInfo entries, and keeps the counters
 * of recursed directories in step when a file or the node itself is removed. Each Decrement
 * overload walks Parent links upward. The walk stops at the first ancestor that is not recursed or
 * is not a FileSystemTreeNode.
 */
using System.Collections.Generic;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer
{
    public class MyPointerObject
    {
        public FileSystemTreeNode FileSystemTreeNode;
        /// <summary>
        /// Stays null until the first Add or the two-argument constructor sets it.
        /// </summary>
        public List<MyFileInfo> MyFileInfos = null;

        public MyPointerObject(FileSystemTreeNode fileSystemTreeNode) {
            this.FileSystemTreeNode = fileSystemTreeNode;
        }

        public MyPointerObject(FileSystemTreeNode fileSystemTreeNode, List<MyFileInfo> myFileInfos) {
            this.FileSystemTreeNode = fileSystemTreeNode;
            this.MyFileInfos = myFileInfos;
        }

        public void Add(MyFileInfo myFileInfo) {
            // The list is created on demand, so callers need not check for null before adding.
            if (this.MyFileInfos == null) this.MyFileInfos = new List<MyFileInfo>();
            MyFileInfos.Add(myFileInfo);
        }

        public bool ContainsFileInfos {
            get {
                // This tests only for null, so an empty list passed to the constructor still
                // reports true.
                if (MyFileInfos != null) {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Lowers this node and its recursed ancestors, up to the first one not recursed, by one
        /// file of this size. The size must not exceed any of their Size totals, or the ulong
        /// wraps round.
        /// </summary>
        public void Decrement(ulong size) {
            if (FileSystemTreeNode.Recursed) {
                FileSystemTreeNode.MyDirectoryInfo.FileCount--;
                FileSystemTreeNode.MyDirectoryInfo.Size -= size;

                FileSystemTreeNode tempNode = FileSystemTreeNode.Parent as FileSystemTreeNode;
                while (tempNode != null && tempNode.Recursed) {
                    tempNode.MyDirectoryInfo.FileCount--;
                    tempNode.MyDirectoryInfo.Size -= size;
                    tempNode = tempNode.Parent as FileSystemTreeNode;
                }
            }
        }
        public void Decrement() {
            // The parent is read before Remove, so the walk starts from the node's former parent.
            // Only SubDirectoryCount changes, and the removed node's own Recursed flag is not
            // checked.
            FileSystemTreeNode tempNode = FileSystemTreeNode.Parent as FileSystemTreeNode;
            FileSystemTreeNode.Remove();
            while (tempNode != null && tempNode.Recursed) {
                tempNode.MyDirectoryInfo.SubDirectoryCount--;
                tempNode = tempNode.Parent as FileSystemTreeNode;
            }
            
        }

        public void Decrement(MyFileInfo myFileInfo) {
            // This removes from the tree node's list, not this object's MyFileInfos. It happens
            // even when the node is not recursed. For example, with a 100-byte file in recursed C,
            // under recursed B, under unrecursed A, C and B each lose one file and 100 bytes, and
            // A is left unchanged.
            FileSystemTreeNode.MyFileInfos.Remove(myFileInfo);
            if (FileSystemTreeNode.Recursed) {
                FileSystemTreeNode.MyDirectoryInfo.FileCount--;
                FileSystemTreeNode.MyDirectoryInfo.Size -= myFileInfo.length;

                FileSystemTreeNode tempNode = FileSystemTreeNode.Parent as FileSystemTreeNode;
                while (tempNode != null && tempNode.Recursed) {
                    tempNode.MyDirectoryInfo.FileCount--;
                    tempNode.MyDirectoryInfo.Size -= myFileInfo.length;
                    tempNode = tempNode.Parent as FileSystemTreeNode;
                }
            }
        }
    }
}
