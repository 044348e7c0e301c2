using System;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Forms
{
    /// <summary>
    /// Document view that edits one configuration with Apply, Cancel and Close, as the schedule and
    /// auto configurator views do: Apply saves and keeps the view open, Close asks to save when
    /// there are changes, Cancel closes without saving.
    /// </summary>
    public abstract class BasePropertiesDocumentViewCtrl : BaseDocumentViewCtrl
    {
        /// <summary>
        /// Set just before dw.Close() from the buttons, so the close that follows does not ask to
        /// save a second time.
        /// </summary>
        private bool ignoreNextCloseEventHandler;

        protected Button btnApply;
        protected Button btnCancel;
        protected Button btnClose;

        protected BasePropertiesDocumentViewCtrl()
        {
            InitializeComponent();
        }

        /// <summary>True when the edited value has unsaved changes.</summary>
        protected abstract bool IsDirty { get; }

        /// <summary>Validates the edited value and stores it.</summary>
        protected abstract void Store();

        /// <summary>Binds the editor again to a fresh copy of the stored value.</summary>
        protected abstract void Reload();

        /// <summary>
        /// Adds the editor between the title and the buttons.
        /// </summary>
        protected void SetEditor(Control editor)
        {
            editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            editor.Location = new System.Drawing.Point(16, 72);
            editor.Size = new System.Drawing.Size(Width - 32, Height - 112);
            Controls.Add(editor);
            Controls.SetChildIndex(editor, 0);
        }

        /// <summary>
        /// The tab shows the name; the title adds the kind unless the name already names it.
        /// </summary>
        protected void SetTitle(string name, string kind)
        {
            if (dw != null && dw.Text != name)
            {
                dw.Text = name;
            }
            Title = name;
            if (!name.Contains(kind))
            {
                Title += " (" + kind + ")";
            }
        }

        /// <summary>Enables Apply and Cancel; the editor's ValueChanged comes here.</summary>
        protected void OnValueChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
            btnCancel.Enabled = true;
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            if (e == null)
            {
                base.Close(e);
                return;
            }
            switch (e.Reason)
            {
                case TabbedMdiWindowCloseReason.EnvironmentClosing:
                case TabbedMdiWindowCloseReason.ApplicationClosing:
                    base.Close(e);
                    return;
            }
            if (ignoreNextCloseEventHandler)
            {
                return;
            }
            try
            {
                e.Cancel = !Save(true);
                if (!e.Cancel)
                {
                    base.Close(e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Without prompt it stores at once. With prompt it asks only when there are changes; "No"
        /// keeps them out of the store and Cancel returns false.
        /// </summary>
        private bool Save(bool prompt)
        {
            try
            {
                SetWaitCursor();
                if (!prompt)
                {
                    Store();
                    return true;
                }
                if (IsDirty)
                {
                    switch (CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES))
                    {
                        case DialogResult.Cancel:
                            return false;
                        case DialogResult.Yes:
                            Store();
                            return true;
                    }
                }
            }
            finally
            {
                SetDefaultCursor();
            }
            return true;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                btnApply.Enabled = !Save(false);
                btnCancel.Enabled = btnApply.Enabled;
                if (!btnApply.Enabled)
                {
                    Reload();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (Save(true))
                {
                    ignoreNextCloseEventHandler = true;
                    dw.Close();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                ignoreNextCloseEventHandler = true;
                dw.Close();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void InitializeComponent()
        {
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApply.Enabled = false;
            this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
            this.btnApply.Location = new System.Drawing.Point(16, 560);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(72, 24);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(96, 560);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.Location = new System.Drawing.Point(176, 560);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // BasePropertiesDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Size = new System.Drawing.Size(800, 600);
            this.Controls.SetChildIndex(this.btnApply, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.ResumeLayout(false);
        }
    }
}
