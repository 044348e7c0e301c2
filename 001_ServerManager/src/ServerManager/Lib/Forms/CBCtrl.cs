/*
 * A UserControl base class that gives derived panels a set of shared helpers. It sets the wait or
 * default cursor on the top-level window and finds the deepest focused descendant. It saves and
 * loads named settings sections as XML attribute lists in the user application data folder, with
 * file names taken from the control's Name or from a caller key. Each save rewrites the whole file
 * with one section, so a load finds only the section most recently saved to that file. Close walks
 * the child tree and hands each nested CBCtrl's subtree to that control's own, possibly
 * overridden, Close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.IO;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;

namespace ServerManager.Lib.Forms
{
    public class CBCtrl : UserControl
    {
        public CBCtrl()
        {
        }

        #region SystemMethods

        /// <summary>
        /// Walks up to the outermost parent so the cursor covers the whole window. Returns true
        /// only when it switched the cursor from Default, so a caller that gets false knows the
        /// wait cursor was already set. Refresh repaints at once so the cursor shows before the
        /// work starts.
        /// </summary>
        public bool SetWaitCursor()
        {
            Control top = this;
            while (top.Parent != null) top = top.Parent;
            bool b = top.Cursor == Cursors.Default;
            if (b) top.Cursor = Cursors.WaitCursor;
            top.Refresh();
            return b;
        }

        public void SetDefaultCursor()
        {
            Control top = this;
            while (top.Parent != null) top = top.Parent;
            if (top.Cursor != Cursors.Default) top.Cursor = Cursors.Default;
        }

        public Dictionary<string, string> LoadSettings(string section)
        {
            return _LoadSettings(SerializeFileName, section);
        }

        public Dictionary<string, string> LoadSettings(string key, string section)
        {
            return _LoadSettings(GetSerializeFileName(key), section);
        }

        /// <summary>
        /// Returns null when the section is missing or any step throws. Returns an empty dictionary
        /// when the section exists but has no attributes.
        /// </summary>
        private Dictionary<string, string> _LoadSettings(string fileName, string section)
        {
            try
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>();

                FileInfo info = new FileInfo(fileName);
                if (!info.Directory.Exists)
                    info.Directory.Create();

                // A missing file throws here and ends in the catch, which gives null; the folder
                // created above still remains.
                using (TextReader reader = File.OpenText(fileName))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external references in the file are not fetched while
                    // loading.
                    doc.XmlResolver = null;
                    doc.Load(reader);

                    // The section is spliced into an XPath, so it has to be a valid element name.
                    XmlNode n = doc.SelectSingleNode("/SerializationState/" + section);
                    if (n == null) return null;

                    foreach (XmlAttribute a in n.Attributes)
                        attributes.Add(a.Name, a.Value);

                    return attributes;
                }
            }
            catch (Exception) { return null; }
        }

        public void SaveSettings(string section, Dictionary<string, string> attributes)
        {
            _SaveSettings(SerializeFileName, section, attributes);
        }

        public void SaveSettings(string key, string section, Dictionary<string, string> attributes)
        {
            _SaveSettings(GetSerializeFileName(key), section, attributes);
        }

        /// <summary>
        /// File.CreateText truncates the file, so saving section "Grid" and then "Tree" to the same
        /// file leaves only "Tree". The folder is not created here, and any failure writes nothing
        /// and raises no error.
        /// </summary>
        private void _SaveSettings(string fileName, string section, Dictionary<string, string> attributes)
        {
            try
            {
                using (XmlTextWriter writer = new XmlTextWriter(File.CreateText(fileName)))
                {
                    writer.Formatting = System.Xml.Formatting.Indented;
                    writer.WriteStartElement("SerializationState");
                    writer.WriteStartElement(section);
                    foreach (KeyValuePair<string, string> p in attributes)
                        writer.WriteAttributeString(p.Key, p.Value);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
            catch (Exception) { }
        }

        public void ClearSettings(string key)
        {
            CBFile.Delete(GetSerializeFileName(key));
        }

        /// <summary>
        /// Built from the control's Name: Name "Servers" gives Servers.xml in the user data folder.
        /// The key overloads pick the file name directly.
        /// </summary>
        private string SerializeFileName
        {
            get
            {
                return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, Name);
            }
        }

        protected string DockManagerStateFileName
        {
            get
            {
                return string.Format("{0}\\{1}Dock.xml", FileSystemHelper.UserApplicationDataPath, Name);
            }
        }


        private string GetSerializeFileName(string key)
        {
            return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, key);
        }


        public void SetDpi()
        {
            // Scaling is relative to a 96 DPI design baseline. The control also fills its parent
            // and scrolls when its content overflows.
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScroll = true;
            Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public virtual void Close()
        {
            foreach (Control c in Controls)
            {
                Close(c);
            }
        }
        /// <summary>
        /// Stops at the first CBCtrl on each branch and calls its Close, which then walks that
        /// control's own children. Other controls are only passed through.
        /// </summary>
        private void Close(Control ctrl)
        {
            CBCtrl c = ctrl as CBCtrl;
            if (null != c)
            {
                c.Close();
                return;
            }

            foreach (Control c2 in ctrl.Controls)
            {
                Close(c2);
            }
        }
        #endregion

        /// <summary>The deepest child control that has the focus; null when none of them has it.</summary>
        public Control GetFocusedControl()
        {
            Control focused = null;
            Control parent = this;
            // Descends one level at a time into the child that contains focus. focused keeps the
            // last match, so the loop ends on the deepest one.
            while (parent != null)
            {
                Control next = null;
                foreach (Control c in parent.Controls)
                {
                    if (c.ContainsFocus) { next = c; break; }
                }
                focused = next ?? focused;
                parent = next;
            }
            return focused;
        }
    }
}
