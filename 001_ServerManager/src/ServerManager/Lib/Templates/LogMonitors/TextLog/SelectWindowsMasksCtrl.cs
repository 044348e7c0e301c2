/*
 * Lets a user browse a host's shares and pick log files or type date, time and wildcard masks,
 * handing each chosen path to whoever listens on MaskAdded. Initialize must run before
 * DiscoverShares, because the share tree needs the dats and takes this control as its IStatus
 * sink, and DiscoverShares then points the tree at one host. Paths arrive from a double-clicked
 * file, the checked files, the assign masks dialog or the text box, and every one goes through
 * AddItem. Typed masks pass ValidateMask first, where a test checks the file system under
 * impersonation built from the host entry for the share's server, while adding skips that check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    public partial class SelectWindowsMasksCtrl : CBCtrl, IStatus
    {
        public delegate void MaskAddedDelegate(object sender, string mask);

        /// <summary>
        /// Raised by AddItem once per path; with no subscriber the path is dropped without notice.
        /// </summary>
        public event MaskAddedDelegate MaskAdded;

        /// <summary>
        /// Set by Initialize; ValidateMask reads its HostsDat when testing, so Initialize must come
        /// first.
        /// </summary>
        private Dats dats;
        /// <summary>
        /// Set by DiscoverShares and passed to AssignMasksForm; null until a host has been given.
        /// </summary>
        private HostCfg hostCfg;

        public SelectWindowsMasksCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Passing this control as the tree's status sink routes its messages to Status and the
        /// error list.
        /// </summary>
        public void Initialize( Dats dats )
        {
            this.dats = dats;
            this.shareCtrl.Initialize( dats, this );
        }

        /// <summary>
        /// Forwards to the share tree, so it holds no value of its own.
        /// </summary>
        [ DefaultValue( true ) ]
        public bool ShowFiles
        {
            get { return this.shareCtrl.ShowFiles; }
            set { this.shareCtrl.ShowFiles = value; }
        }

        /// <summary>
        /// The finally block restores the cursor even when SetHost throws.
        /// </summary>
        public void DiscoverShares( HostCfg hostCfg )
        {
            try
            {
                this.SetWaitCursor();

                this.hostCfg = hostCfg;

                this.shareCtrl.SetHost( hostCfg );
            }
            finally
            {
                this.SetDefaultCursor();
            }
        }

        /// <summary>
        /// Copies the selected path into the text box, where it can be edited into a mask before
        /// testing or adding.
        /// </summary>
        private void shareCtrl_AfterSelect( object sender, string path )
        {
            try
            {
                this.txtPath.Text = path;
            }
            catch( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        /// <summary>
        /// A double-clicked file is added as it stands, without ValidateMask.
        /// </summary>
        private void shareCtrl_FileDoubleClicked( object sender, string fileName )
        {
            try
            {
                this.AddItem( fileName );
            }
            catch( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        /// <summary>
        /// An empty selection throws so the user sees the message; checks are cleared only after
        /// every file was added, so a failure partway leaves them set.
        /// </summary>
        private void btnAddFiles_Click( object sender, EventArgs e )
        {
            try
            {
                List<FileInfo> fileInfos = this.shareCtrl.SelectedFiles;
                if( fileInfos == null || fileInfos.Count == 0 )
                {
                    throw new Exception( Properties.Resources.STR_NO_FILES_SELECTED );
                }

                foreach( FileInfo fi in fileInfos )
                {
                    this.AddItem( fi.FullName );
                }

                this.shareCtrl.ClearCheckBoxes();
            }
            catch( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        private void btnSelectAll_Click( object sender, EventArgs e )
        {
            try
            {
                this.shareCtrl.SelectLevel1( true );
            }
            catch( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        private void btnDeSelectAll_Click( object sender, EventArgs e )
        {
            try
            {
                this.shareCtrl.SelectLevel1( false );
            }
            catch( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        /// <summary>
        /// A cancelled dialog adds nothing; each returned mask is turned into a generic UNC path
        /// before it is added.
        /// </summary>
        private void btnAddMasks_Click( object sender, EventArgs e )
        {
            try
            {
                AssignMasksForm form = new AssignMasksForm( this.hostCfg );
                if( DialogResult.OK == form.ShowDialog( this ) )
                {
                    foreach( string mask in form.Values )
                    {
                        string uncFullFileName = FileSystemHelper.GetGenericUncPath( mask );
                        this.AddItem( uncFullFileName );
                    }
                }
            }
            catch( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        /// <summary>
        /// On Enter, paths under the \\HOSTNAME\ placeholder are added at once, since they name no
        /// real host to look up; any other path is tested, and the test offers to add it.
        /// </summary>
        private void txtPath_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (txtPath.Text.StartsWith(@"\\HOSTNAME\"))
                    btnAddPath_Click(sender, e);
                else
                    btnTestMask_Click(sender, e);
            }
        }

        /// <summary>
        /// With showResults false ValidateMask only escapes the path, so any path that escapes to a
        /// non-empty string is added; the box is then cleared and refocused for the next entry.
        /// </summary>
        private void btnAddPath_Click(object sender, EventArgs e)
        {
            try
            {
                this.SetWaitCursor();

                if (this.ValidateMask(this.txtPath.Text, false))
                {
                    this.AddItem(this.txtPath.Text);
                    this.txtPath.Text = string.Empty;
                    this.txtPath.Focus();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        /// <summary>
        /// The test lists what it found and only adds the mask after the user confirms.
        /// </summary>
        private void btnTestMask_Click(object sender, EventArgs e)
        {
            try
            {
                this.SetWaitCursor();

                if (this.ValidateMask(this.txtPath.Text, true))
                {
                    if( DialogResult.Yes == CBMessageBox.AskYesQuestion( Properties.Resources.CONFIRM_ADD_MASK ) )
                    {
                        // The add path calls ValidateMask with showResults false, so the mask is
                        // not looked up or listed a second time.
                        this.btnAddPath_Click( sender, e );
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        private void AddItem(string mask)
        {
            if (this.MaskAdded != null)
            {
                this.MaskAdded(this, mask);
            }
        }

        /// <summary>
        /// Returns true to accept, false when the user declines a mask that matches no files, and
        /// throws for a path that does not escape or a missing fixed file.
        /// </summary>
        private bool ValidateMask( string mask, bool showResults )
        {
            string fileName = FileSystemHelper.EscapePath(mask);
            if (string.IsNullOrEmpty(fileName))
            {
                throw new Exception("Invalid directory or file.");
            }

            // Only a test (showResults true) checks the file system. Adding, and any path under
            // the \\HOSTNAME\ placeholder, passes without that check.
            if (!showResults || mask.StartsWith(@"\\HOSTNAME\"))
                return true;

            // It's a file mask
            if (CBFile.IsMask(fileName))
            {
                // A string that counts as a mask yet names an existing file is accepted without
                // listing.
                if (File.Exists(fileName))
                {
                    // It's a fixed file name
                    return true;
                }

                // Splits at the last backslash: for \\srv\logs\*.log the position is 10, the path
                // is \\srv\logs and the file mask is *.log.
                int pos = fileName.LastIndexOf('\\');
                if (pos == -1)
                {
                    throw new Exception("Invalid mask.");
                }
                else
                {
                    // The post-increment cuts the path before the separator and then moves pos
                    // past it for the file mask.
                    string path = fileName.Substring(0, pos++) ;
                    string fileMask = fileName.Substring(pos, fileName.Length - pos);

                    Share share = new Share( fileName );
                    using (new Impersonation(dats.HostsDat.GetItem(share.Server)))
                    {
                        DirectoryInfo di = new DirectoryInfo(path);
                        FileInfo[] files = di.GetFiles(fileMask);
                        // When nothing matches the user may still add the mask; a yes falls
                        // through to the listing below.
                        if (files.Length == 0 && DialogResult.Yes != CBMessageBox.AskYesQuestion( string.Format( Properties.Resources.CONFIRM_ADD_EMPTY_DIRECTORY, fileName ) ) )
                        {
                            return false;
                        }
                        else if (showResults)
                        {
                            CBMessageBox.ShowInformation(string.Format("Discovered:\r\n\r\n{0}", StringHelper.ToListString(files)));
                        }
                    }
                }
            }
            else
            {
                // Without a mask the path has to name an existing file, checked through the
                // share's access path.
                Share share = new Share( fileName );
                using (new Impersonation(dats.HostsDat.GetItem(share.Server)))
                {
                    if (!File.Exists(share.AccessPath))
                    {
                        throw new Exception(string.Format("File '{0}' not found.", fileName));
                    }
                    if (showResults)
                    {
                        CBMessageBox.ShowInformation(string.Format("Discovered:\r\n\r\n{0}", fileName));
                    }
                }
            }

            return true;
        }

        #region IStatus Members

        /// <summary>
        /// Receives messages from the share tree and shows each in the error list with its
        /// priority.
        /// </summary>
        public void Status(Priority pri, string msg)
        {
            this.lstErrors.AddItem(new LogMessage(pri, msg), true);
        }

        #endregion
    }
}
