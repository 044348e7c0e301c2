/*
 * Hosts a startup wizard whose pages sit in a SortedDictionary keyed by position and are shown one
 * at a time inside pnlPage. Callers set WelcomePage (key 0) and then Append further pages before
 * the form loads. Next hands the leaving page's GetUserData result to the following page's
 * SetUserData, and Back hands it to the previous page with a flag saying it came from Back.
 * Subclasses may override the navigation methods and set startPageCtrlType to open on a later
 * page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    #region  BaseStartupWizardForm

    public class BaseStartupWizardForm : CBForm
    {
        /// <summary>
        /// Key in pages of the page currently shown, kept in step with currentPageCtrl.
        /// </summary>
        private int currentPageIndex;
        private SortedDictionary<int, CBWizardBasePageCtrl> pages = new SortedDictionary<int, CBWizardBasePageCtrl>();
        private CBWizardBasePageCtrl currentPageCtrl;
        /// <summary>
        /// When set, loading skips forward until a page of exactly this type is current;
        /// startPageCtrlUserData, if not null, is then handed to that page.
        /// </summary>
        protected Type startPageCtrlType;
        protected Object[] startPageCtrlUserData;

        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private LineControl line;
        private Button btnBack;
        private Button btnNext;
        private Panel pnlPage;
        private Button btnClose;

        public BaseStartupWizardForm()
        {
            this.InitializeComponent();
        }

        private void BaseStartupWizardForm_Load(object sender,
                                                EventArgs e)
        {
            try
            {
                if (this.pages.Count > 0)
                {
                    this.currentPageIndex = 0;
                    this.DiplayCurrentPage(null);

                    // Jump to specific page if required.
                    if (this.startPageCtrlType != null)
                    {
                        // SkipNextPage changes the current page without displaying it, so pages
                        // passed over never get SetUserData; the type must match exactly, and a
                        // subclass does not count.
                        while (this.currentPageCtrl.GetType() != this.startPageCtrlType)
                        {
                            this.SkipNextPage();
                        }

                        if (this.startPageCtrlUserData != null)
                        {
                            this.DiplayCurrentPage(this.startPageCtrlUserData);
                        }
                        else
                        {
                            this.DiplayCurrentPage(this.currentPageCtrl.GetUserData());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void BaseStartupWizardForm_FormClosing(object sender,
                                                       FormClosingEventArgs e)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public CBWizardBasePageCtrl CurrentPageCtrl
        {
            get
            {
                return this.currentPageCtrl;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public CBWizardWelcomePageCtrl WelcomePage
        {
            get
            {
                if (this.pages.Count > 0)
                {
                    return this.pages[0] as CBWizardWelcomePageCtrl;
                }
                return null;
            }

            set
            {
                // SortedDictionary.Add throws on an existing key, so this must be set once and
                // before any Append, which would otherwise have taken key 0.
                this.pages.Add(0,
                               value);
            }
        }

        public void Append(CBWizardBasePageCtrl ctrl)
        {
            // Keys by Count, so pages get 0, 1, 2 in the order appended as long as the keys have
            // no gaps.
            this.pages.Add(this.pages.Count,
                           ctrl);
        }

        private void btnNext_Click(object sender,
                                   EventArgs e)
        {
            try
            {
                this.SetWaitCursor();
                this.OnNextClick();
            }
            catch (Exception ex)
            {
                // An exception with an empty message ends the step without a message box, so a
                // page can refuse to advance that way; the cursor is reset either way.
                if (!String.IsNullOrEmpty(ex.Message))
                {
                    CBMessageBox.Show(ex);
                }
            }
            this.SetDefaultCursor();
        }

        protected virtual void OnNextClick()
        {
            // On the last page the base class does nothing, even though the button then reads
            // Finished.
            if (this.currentPageIndex < this.pages.Count - 1)
            {
                Object[] userData = this.currentPageCtrl.GetUserData();
                this.currentPageIndex++;
                this.DiplayCurrentPage(userData);
            }
        }

        protected virtual void SkipNextPage()
        {
            if (this.currentPageIndex < this.pages.Count)
            {
                this.currentPageIndex++;
                this.currentPageCtrl = this.pages[this.currentPageIndex];
            }
        }

        private void btnBack_Click(object sender,
                                   EventArgs e)
        {
            try
            {
                this.SetWaitCursor();
                this.OnBackClick();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            this.SetDefaultCursor();
        }

        protected virtual void OnBackClick()
        {
            if (this.currentPageIndex > 0)
            {
                Object[] userData = this.currentPageCtrl.GetUserData();
                // The page being left is removed from pages, so going forward again needs it
                // re-added at the same key; Append reuses that key only when it was the highest
                // one.
                this.pages.Remove(this.currentPageIndex);
                this.currentPageIndex--;
                this.DiplayCurrentPage(userData,
                                       true);
            }
        }

        private void DiplayCurrentPage(Object[] userData)
        {
            this.DiplayCurrentPage(userData,
                                   false);
        }

        private void DiplayCurrentPage(Object[] userData,
                                       Boolean backButtonClicked)
        {
            // The panel holds only the current page; user data is set after the page is docked and
            // focused, and Back is disabled on page 0.
            this.pnlPage.Controls.Clear();
            this.currentPageCtrl = this.pages[this.currentPageIndex];
            this.currentPageCtrl.Dock = DockStyle.Fill;
            this.pnlPage.Controls.Add(this.currentPageCtrl);
            this.currentPageCtrl.Focus();
            this.currentPageCtrl.SetInitialFocus();
            this.currentPageCtrl.SetUserData(userData, backButtonClicked);
            this.btnBack.Enabled = (this.currentPageIndex != 0);
            this.LastPageChanged();
        }

        public void LastPageChanged()
        {
            // Reads IsLastPage of the current page, so a page must already be shown; calling it
            // again after that flag changes updates the label.
            if (this.currentPageCtrl.IsLastPage)
            {
                this.btnNext.Text = "&Finished";
            }
            else
            {
                this.btnNext.Text = "Next &>";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel and Close carry DialogResult Cancel and OK, so clicking either closes a modal
        /// wizard with that result.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.line = new LineControl();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.pnlPage = new Panel();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(730, 545);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(56, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // line
            // 
            this.line.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.line.Location = new Point(0, 537);
            this.line.Name = "line";
            this.line.Size = new Size(794, 2);
            this.line.TabIndex = 24;
            // 
            // btnBack
            // 
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnBack.Enabled = false;
            this.btnBack.Location = new Point(538, 545);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(56, 24);
            this.btnBack.TabIndex = 4;
            this.btnBack.Text = "&< Back";
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new Point(602, 545);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(56, 24);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Next &>";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // pnlPage
            // 
            this.pnlPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlPage.Location = new Point(0, 0);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Size = new Size(794, 537);
            this.pnlPage.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(666, 545);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(56, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            // 
            // BaseStartupWizardForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(794, 574);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.line);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseStartupWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "EvriVio Wizard";
            this.FormClosing += new FormClosingEventHandler(this.BaseStartupWizardForm_FormClosing);
            this.Load += new EventHandler(this.BaseStartupWizardForm_Load);
            this.ResumeLayout(false);
        }
    }

    #endregion
}
