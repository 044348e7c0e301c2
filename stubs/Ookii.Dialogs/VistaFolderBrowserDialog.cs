// Stand-in for Ookii.Dialogs, which no package registry serves here: the folder browser this suite calls,
// shown through WinForms' own FolderBrowserDialog.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ookii.Dialogs
{
    /// <summary>Lets the user pick a folder; SelectedPath is both the starting folder and the choice.</summary>
    public class VistaFolderBrowserDialog : Component
    {
        public VistaFolderBrowserDialog()
        {
            this.ShowNewFolderButton = true;
            this.RootFolder = Environment.SpecialFolder.Desktop;
            this.SelectedPath = string.Empty;
        }

        public string SelectedPath { get; set; }
        public string Description { get; set; }
        public bool UseDescriptionForTitle { get; set; }
        public bool ShowNewFolderButton { get; set; }
        public Environment.SpecialFolder RootFolder { get; set; }

        public DialogResult ShowDialog() { return this.ShowDialog(null); }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (FolderBrowserDialog d = new FolderBrowserDialog())
            {
                d.Description = this.Description ?? string.Empty;
                d.ShowNewFolderButton = this.ShowNewFolderButton;
                d.RootFolder = this.RootFolder;
                d.SelectedPath = this.SelectedPath ?? string.Empty;
                DialogResult r = owner != null ? d.ShowDialog(owner) : d.ShowDialog();
                if (r == DialogResult.OK) this.SelectedPath = d.SelectedPath;
                return r;
            }
        }

        public void Reset()
        {
            this.SelectedPath = string.Empty;
            this.Description = null;
            this.ShowNewFolderButton = true;
            this.RootFolder = Environment.SpecialFolder.Desktop;
        }
    }
}
