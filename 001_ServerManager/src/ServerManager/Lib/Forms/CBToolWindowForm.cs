/*
 * Saves and restores a tool window's screen position, plus optional named settings, in a per-form
 * XML file under the user's application data folder. The Load event restores the saved position,
 * or centres the window on its owner when no file exists yet, and the FormClosing event writes the
 * position back. SaveWindowState creates the file, so the setting methods only work once it
 * exists. Every file operation is wrapped in a catch-all, so unreadable or missing files leave the
 * window where it is or make getters return null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using ServerManager.Lib.IO;
using System.IO;

namespace ServerManager.Lib.Forms
{
    public class CBToolWindowForm : Form
    {
        public CBToolWindowForm()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "CBToolWindowForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.CBForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CBForm_FormClosing);
            this.ResumeLayout(false);
        }

        private void CBForm_Load(object sender, System.EventArgs e)
        {
            this.LoadWindowState();
        }

        private void CBForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            this.SaveWindowState();
        }

        #region Serialization

        /// <summary>
        /// Builds the file path from the user data folder and the form's Name. Forms with different
        /// Names get separate files; forms sharing a Name share one.
        /// </summary>
        private string SerializeFileName
        {
            get
            {
                return String.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, this.Name);
            }
        }

        /// <summary>
        /// Holds the Form element's Left and Top read back from the file; l is null when either
        /// attribute is absent.
        /// </summary>
        class SerializationState
        {
            public MyLocation l;

            private SerializationState(MyLocation l)
            {
                this.l = l;
            }

            /// <summary>
            /// Returns null when the root or the Form element is missing. Returns a state with a
            /// null location when the Form element lacks either coordinate.
            /// </summary>
            public static SerializationState CreateInstance(TextReader tr)
            {
                MyLocation l = null;

                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs or entities named in the file are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.Load(tr);

                if (doc.SelectSingleNode("/SerializationState") == null)
                {
                    return null;
                }

                XmlNode node = doc.SelectSingleNode("/SerializationState/Form");
                if (node == null)
                {
                    return null;
                }

                //get left and top properties
                if (node.Attributes["Left"] != null && node.Attributes["Top"] != null)
                {
                    // Convert.ToInt32 throws on non-numeric text; the exception reaches the
                    // caller, whose catch swallows it.
                    l = new MyLocation(Convert.ToInt32(node.Attributes["Left"].Value), Convert.ToInt32(node.Attributes["Top"].Value));
                }
                return new SerializationState(l);
            }
        }

        private class MyLocation
        {
            public int Left;
            public int Top;

            public MyLocation() { }
            public MyLocation(int left, int top)
            {
                this.Left = left;
                this.Top = top;
            }
        }

        /// <summary>
        /// Rewrites the file with only the root and a Form element holding the current position.
        /// Existing coordinates are read first so they can stand in when the current position is
        /// 0,0.
        /// </summary>
        private void SaveWindowState()
        {
            try
            {
                // A 0,0 position with no file yet means there is nothing worth storing, so no file
                // is created.
                if (this.Left == 0 && this.Top == 0 && !File.Exists(this.SerializeFileName))
                {
                    return;
                }

                SerializationState state = null;
                // A file that cannot be read or parsed leaves state null and the write still goes
                // ahead.
                try
                {
                    if (File.Exists(this.SerializeFileName))
                    {
                        using (TextReader r = File.OpenText(this.SerializeFileName))
                        {
                            state = SerializationState.CreateInstance(r);
                        }
                    }
                }
                catch (Exception) { }

                // CreateText replaces any existing file, so elements added by SaveSetting or
                // SaveSettings are not carried into the new file.
                using (XmlTextWriter tw = new XmlTextWriter(File.CreateText(this.SerializeFileName)))
                {
                    tw.Formatting = System.Xml.Formatting.Indented;

                    #region Add Preference Section

                    //begin root
                    tw.WriteStartElement("SerializationState");

                    //begin form
                    tw.WriteStartElement("Form");
                    int left = this.Left;
                    int top = this.Top;
                    // A position of exactly 0,0 is treated as unset, and the coordinates already
                    // stored in the file are written back instead.
                    if (this.Left == 0 && this.Top == 0)
                    {
                        left = state.l.Left;
                        top = state.l.Top;
                    }
                    tw.WriteAttributeString("Left", left.ToString());
                    tw.WriteAttributeString("Top", top.ToString());
                    tw.WriteEndElement();

                    #endregion
                    
                    //end root
                    tw.WriteEndElement();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Applies the stored location on load. Without a file, the form is centred on its owner.
        /// For example, an owner at Left 100 and Width 800 with a 292-wide form gives left = 100 +
        /// (800 - 292) / 2 = 354.
        /// </summary>
        private void LoadWindowState()
        {
            try
            {
                if (!File.Exists(this.SerializeFileName))
                {
                    int left = this.Owner.Left + ((this.Owner.Width - this.Width) / 2);
                    int top = this.Owner.Top + ((this.Owner.Height - this.Height) / 2);
                    this.Location = new Point(left, top);
                    return;
                }

                using (TextReader r = File.OpenText(this.SerializeFileName))
                {
                    SerializationState state = SerializationState.CreateInstance(r);
                    // A file without the expected root or Form element leaves the position
                    // unchanged.
                    if (state == null) { return; }

                    #region manipulate application after reading

                    //manipulate the properties
                    if (state.l != null)
                    {
                        this.Location = new Point(state.l.Left, state.l.Top);
                    }
                    #endregion
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the inner text of the named child of the root. It returns null when the file or
        /// element is missing or reading fails.
        /// </summary>
        public string LoadSetting(string name)
        {
            try
            {
                using (TextReader tr = File.OpenText(this.SerializeFileName))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(tr);
                    XmlNode node = doc.SelectSingleNode("/SerializationState/" + name);
                    if (node == null) { return null; }
                    return node.InnerText;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Updates or appends a child element under the root and saves the document. It does
        /// nothing when the file does not exist yet or has no SerializationState root, because
        /// OpenText throws and the catch swallows it.
        /// </summary>
        public void SaveSetting(string name, string value)
        {
            try
            {
                using (TextReader tr = File.OpenText(this.SerializeFileName))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(tr);
                    XmlNode root = doc.SelectSingleNode("/SerializationState");
                    if (root == null) { return; }
                    XmlNode node = doc.SelectSingleNode("/SerializationState/" + name);
                    if (node != null)
                    {
                        node.InnerText = value;
                    }
                    else
                    {
                        node = doc.CreateNode(XmlNodeType.Element, name, String.Empty);
                        node.InnerText = value;
                        root.AppendChild(node);
                    }
                    // The reader is closed before Save so the file is no longer held open when it
                    // is overwritten by path.
                    tr.Close();
                    doc.Save(this.SerializeFileName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the named element's attributes as name/value pairs. It returns null when the
        /// file or element is missing or reading fails, and an empty dictionary when the element
        /// has no attributes.
        /// </summary>
        public Dictionary<string, string> LoadSettings(string name)
        {
            try
            {
                Dictionary<string, string> attrs = new Dictionary<string, string>();
                using (TextReader tr = File.OpenText(this.SerializeFileName))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(tr);
                    XmlNode node = doc.SelectSingleNode("/SerializationState/" + name);
                    if (node == null) { return null; }
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        attrs.Add(attr.Name, attr.Value);
                    }
                    return attrs;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces the named element's attributes with the given pairs, creating the element under
        /// the root if needed. Like SaveSetting, it requires the file to exist already.
        /// </summary>
        public void SaveSettings(string name, Dictionary<string, string> attributes) 
        {
            try
            {
                using (TextReader tr = File.OpenText(this.SerializeFileName))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(tr);
                    XmlNode root = doc.SelectSingleNode("/SerializationState");
                    if (root == null) { return; }
                    XmlNode node = doc.SelectSingleNode("/SerializationState/" + name);
                    if (node != null)
                    {
                        // Old attributes are dropped, so keys absent from the new dictionary do
                        // not survive.
                        node.Attributes.RemoveAll();
                    }
                    else
                    {
                        node = doc.CreateNode(XmlNodeType.Element, name, String.Empty);
                        root.AppendChild(node);
                    }
                    foreach (KeyValuePair<string, string> pair in attributes)
                    {
                        XmlAttribute attr = doc.CreateAttribute(pair.Key);
                        attr.Value = pair.Value;
                        node.Attributes.Append(attr);
                    }
                    // Closed before Save for the same reason as in SaveSetting.
                    tr.Close();
                    doc.Save(this.SerializeFileName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes one element of the form &lt;key&gt;val&lt;/key&gt; at the writer's current
        /// position.
        /// </summary>
        private void WriteXmlElement(XmlTextWriter tw, string key, string val)
        {
            tw.WriteStartElement(key);
            tw.WriteString(val);
            tw.WriteEndElement();
        }

        #endregion

        #region Focus

        /// <summary>
        /// True when the form itself is focused or IsFocused returns true for any of its direct
        /// child controls.
        /// </summary>
        public bool IsFocused()
        {
            if (this.Focused) { return true; }
            foreach (object obj in this.Controls)
            {
                if (((Control)obj).IsFocused()) { return true; }
            }
            return false;
        }

        #endregion

        #region Wait Cursor

        /// <summary>
        /// Refresh repaints at once, so the wait cursor is drawn before the caller goes on with its
        /// work.
        /// </summary>
        public void SetWaitCursor()
        {
            this.Cursor = Cursors.WaitCursor;
            this.Refresh();
        }

        #endregion
    }

}
