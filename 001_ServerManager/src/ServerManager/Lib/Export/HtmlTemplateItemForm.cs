/*
 * Dialog for editing an HTML template setting. It works on a new HtmlTemplateCfg built from the
 * one passed in and exposes the result through Value. The checkbox decides whether the default
 * template is overridden and enables the template selector to match. The checkbox and selector
 * handlers write their changes into cfg, and OK insists on a chosen template when overriding is
 * on. Open With finds the template file, locally or through the IPC client, and shows the shell's
 * Open With dialog for it.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using System.Management;
using ServerManager.Lib.Net;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Export {
    public partial class HtmlTemplateItemForm : Form {
        private Dats dats;

        HtmlTemplateCfg cfg;
        public HtmlTemplateCfg Value { get { return (cfg); } }

        /// <summary>
        /// Stays false while the constructor sets up the controls, so the change events raised
        /// during setup do not write back into cfg.
        /// </summary>
        bool initialized;

        public HtmlTemplateItemForm(Dats dats, HtmlTemplateCfg cfg) {
            this.dats = dats;
            this.cfg = new HtmlTemplateCfg(cfg);

            InitializeComponent();

            txtFileName.Text = cfg.DefaultValue;
            chkOverride.Checked = cfg.OverrideDefault;

            selectHtmlTemplateCtrl.Initialize(dats);
            selectHtmlTemplateCtrl.Value = cfg.OverriddenValue;

            initialized = true;
        }

        /// <summary>
        /// btnOK has no DialogResult of its own, so the dialog closes only when validation passes.
        /// A failure is shown to the user and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            try {
                if (cfg.OverrideDefault) {
                    if (string.IsNullOrEmpty(cfg.OverriddenValue))
                        throw new Exception("Please select an HTML Template.");
                }

                DialogResult = DialogResult.OK;
            } catch (Exception exc) {
                CBMessageBox.Show(exc);
            }
        }

        private void chkOverride_CheckedChanged(object sender, EventArgs e) {
            // Runs before the initialized check, so the selector's enabled state follows the
            // checkbox from the start.
            selectHtmlTemplateCtrl.Enabled = chkOverride.Checked;

            if (!initialized)
                return;

            try {
                cfg.OverrideDefault = chkOverride.Checked;
            } catch (Exception exc) {
                CBMessageBox.Show(exc);
            }
        }

        private void selectHtmlTemplateCtrl_ValueChanged(object sender, EventArgs e) {
            if (!initialized)
                return;

            try {
                cfg.OverriddenValue = selectHtmlTemplateCtrl.Value;
            } catch (Exception exc) {
                CBMessageBox.Show(exc);
            }
        }

        private void btnOpenWith_Click(object sender, EventArgs e) {
            try {
                string filePath;

                // When the client's host is local, the template is opened by its path; otherwise
                // the file is obtained through the IPC client.
                if (DnsHelper.IsHostNameOrIpLocal(dats.IpcClient.Cfg.Host)) {
                    filePath = cfg.FullPath;
                } else {
                    filePath = dats.IpcClient.GetHtmlTemplateFile(cfg);
                }

                ShowOpenWithDialog(filePath);
            } catch (Exception exc) {
                CBMessageBox.Show(exc);
            }
        }

        #region Show Open With Dialog

        /// <summary>
        /// Starts rundll32 with shell32's OpenAs_RunDLL entry point and the path as its argument.
        /// </summary>
        public static void ShowOpenWithDialog(string path) {
            string p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "shell32.dll");
            p += ",OpenAs_RunDLL " + path;

            Process.Start("rundll32.exe", p);
        }

        #endregion
    }
}
