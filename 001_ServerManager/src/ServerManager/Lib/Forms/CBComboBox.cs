using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// ComboBox with the ability to remember history.
    /// </summary>
    public class CBComboBox : ComboBox
    {
        private const string SERIALIZATIONSTATE = "SerializationState";
        private const string ITEMS = "Items";
        private const string ITEM = "Item";

        /// <summary>
        /// Constructor.
        /// </summary>
        public CBComboBox()
            : base()
        {
            // Sorting is always on. The Sorted setter ignores its value, so the list is shown
            // alphabetically, not in history order.
            base.Sorted = true;
        }

        /// <summary>
        /// Gets or sets whether the items are sorted.
        /// </summary>
        [DefaultValueAttribute(true)]
        [Browsable(false)]
        new public bool Sorted
        {
            get
            {
                return base.Sorted;
            }
            set
            {
            }
        }

        /// <summary>
        /// Saves the state to the file specified.
        /// </summary>
        /// <param name="fileName">The file to save history to.</param>
        public void SaveState(string fileName)
        {
            // If text length is zero, don't save the state...
            if (this.Text.Length == 0)
                return;

            // Always add the latest text state first...
            List<string> newItems = new List<string>();
            // The current text goes first, so the saved file keeps the most recent entry at the
            // top.
            newItems.Add(this.Text);

            // Then fetch the old items, or if there aren't any items,
            // the combobox item's state...
            List<string> oldItems = LoadList(fileName);
            if (oldItems == null)
                oldItems = new List<string>();

            // Falls back to the items now in the box when the file is missing, empty, unreadable
            // or has no Items node.
            if (oldItems.Count == 0)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    oldItems.Add(this.Items[i].ToString());
                }
            }

            // By pass duplicates in case the state was imported from multiple sources.
            foreach (string i in oldItems)
            {
                // Duplicates are matched by exact, case-sensitive string equality, so "Srv1" and
                // "srv1" are both kept.
                if (!newItems.Contains(i))
                    newItems.Add(i);
            }

            // Limit the history to 10 items.
            while (newItems.Count > 10)
            {
                // Trimming from the end drops the oldest entries. Example: the current text plus
                // 12 old items keeps the current text and the first 9 old ones.
                newItems.RemoveAt(newItems.Count - 1);
            }

            SaveList(fileName, newItems);
        }

        /// <summary>
        /// Loads the state from the file specified.
        /// </summary>
        /// <param name="fileName">The file to load history from.</param>
        public void LoadState(string fileName)
        {
            List<string> items = LoadList(fileName);
            // Null means the file could not be read or had no Items node, and the current items
            // stay. A missing file gives an empty list and clears the box.
            if (items != null)
            {
                this.Items.Clear();
                this.Items.AddRange(items.ToArray());
            }
        }

        private List<string> LoadList(string fileName)
        {
            try
            {
                List<string> retList = new List<string>();
                if (File.Exists(fileName))
                    using (TextReader tr = File.OpenText(fileName))
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, external entities and DTDs referenced by the file are
                        // not fetched.
                        doc.XmlResolver = null;
                        doc.Load(tr);

                        XmlNode nd = doc.SelectSingleNode(string.Format("/{0}/{1}", SERIALIZATIONSTATE, ITEMS));
                        if (nd == null)
                            return null;

                        foreach (XmlNode childNode in nd.ChildNodes)
                        {
                            // Only Item elements are read. Any other child of Items is ignored.
                            if (childNode.Name == ITEM)
                                retList.Add(childNode.InnerText);
                        }
                    }
                return retList;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void SaveList(string fileName, List<string> values)
        {
            TextReader tr = null;

            try
            {
                XmlDocument doc;
                if (!File.Exists(fileName))
                {
                    // A new file is created empty and the document is built from scratch. Load is
                    // not called, since an empty file is not valid XML.
                    tr = new StreamReader(File.Create(fileName));
                    doc = new XmlDocument();
                }
                else
                {
                    tr = File.OpenText(fileName);
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(tr);
                }

                XmlNode rootNode = doc.SelectSingleNode(string.Format("/{0}", SERIALIZATIONSTATE));
                if (rootNode == null)
                {
                    rootNode = doc.CreateNode(XmlNodeType.Element, SERIALIZATIONSTATE, string.Empty);
                    doc.AppendChild(rootNode);
                }

                XmlNode itemNode = doc.SelectSingleNode(string.Format("/{0}/{1}", SERIALIZATIONSTATE, ITEMS));
                if (itemNode != null)
                {
                    // Removes all children and attributes of Items. Other elements under the root
                    // are kept.
                    itemNode.RemoveAll();
                }
                else
                {
                    itemNode = doc.CreateNode(XmlNodeType.Element, ITEMS, string.Empty);
                    rootNode.AppendChild(itemNode);
                }

                // Insert the items...
                foreach (string s in values)
                {
                    XmlElement node = doc.CreateElement(ITEM);
                    node.InnerText = s;
                    itemNode.AppendChild(node);
                }

                // Close the text reader as soon as possible
                // to prevent file io errors.
                tr.Close();
                tr = null;

                // Save to the file.
                doc.Save(fileName);
            }
            catch (Exception) { }
            finally
            {
                if (tr != null)
                    tr.Close();
            }
        }
    }
}
