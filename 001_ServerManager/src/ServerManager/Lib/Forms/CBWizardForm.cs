/*
 * Wizard dialog that hosts one page control at a time in pnlPage. Pages live in a sorted
 * dictionary keyed by step number: WelcomePage takes key 0 and Append uses the current count as
 * the key. Next reads the current page's user data and passes it to the following page through
 * SetUserData. Back passes it to the previous page, removes the page being left and marks the move
 * as backwards. On load, a subclass can make the wizard open on the page whose type is
 * startPageCtrlType.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace ServerManager.Lib.Forms
{
	#region CBWizardForm class
	
	public class CBWizardForm : CBForm
	{
		#region Constructor
		
		public CBWizardForm()
		{
			InitializeComponent();
		}

		#endregion

		#region Windows event handlers
		
		private void CBWizardForm_Load(object sender, EventArgs e)
		{
			try
			{
				if (pages.Count > 0)
				{
                    currentPageIndex = 0;
                    DiplayCurrentPage(null);

                    // Walks forward with SkipNextPage until the current page has exactly this
                    // type, and the pages passed over are never shown or given data. The target
                    // page then receives startPageCtrlUserData, or its own GetUserData result when
                    // that is null.
                    if (startPageCtrlType != null)
                    {
                        while (currentPageCtrl.GetType() != startPageCtrlType)
                            SkipNextPage();

                        if (startPageCtrlUserData != null)
                            DiplayCurrentPage(startPageCtrlUserData);
                        else
                            DiplayCurrentPage(currentPageCtrl.GetUserData());
                    }
                }
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void CBWizardForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

        #endregion

        #region Properties

        [Browsable(false)]
        public CBWizardBasePageCtrl CurrentPageCtrl
        {
            get { return currentPageCtrl; }
        }

        [Browsable(false)]
        public CBWizardWelcomePageCtrl WelcomePage
        {
            get { return pages.Count > 0 ? pages[0] as CBWizardWelcomePageCtrl : null; }
            // Must be set before any Append, because Append's first key is also 0 and
            // SortedDictionary.Add throws on a duplicate key.
            set { pages.Add(0, value); }
        }

        #endregion

        #region Public members

        public void Append(CBWizardBasePageCtrl ctrl)
        {
            pages.Add(pages.Count, ctrl);
        }

        #endregion

        #region Next button handlers

        private void btnNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				SetWaitCursor();
				OnNextClick();
			}
			catch (Exception ex)
			{
                // An exception with an empty message ends the step quietly, without a message box.
                // The cursor is reset either way.
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    CBMessageBox.Show(ex);
                }
			}
			SetDefaultCursor();
		}
		
		protected virtual void OnNextClick()
		{
			// Does nothing on the last page. The outgoing page's data is read before the index
			// moves.
			if (currentPageIndex < (pages.Count - 1))
			{
                object[] userData = currentPageCtrl.GetUserData();

                currentPageIndex++;
                DiplayCurrentPage(userData);
			}
		}

		protected virtual void SkipNextPage()
		{
			// Moves to the next page without displaying it or passing data. In this class, only
			// the Load handler's start-page search calls it.
			if (currentPageIndex < (pages.Count))
			{
				currentPageIndex++;
				currentPageCtrl = pages[currentPageIndex];
			}
		}
		
		#endregion

        #region Back button handlers

        private void btnBack_Click(object sender, EventArgs e)
		{
			try
			{
				SetWaitCursor();
				OnBackClick();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

        protected virtual void OnBackClick()
        {
            if (currentPageIndex > 0)
            {
                object[] userData = currentPageCtrl.GetUserData();
                pages.Remove(currentPageIndex);
                currentPageIndex--;
                DiplayCurrentPage(userData, true);
            }
        }

        #endregion

        #region Private helper methods

        private void DiplayCurrentPage(object[] userData)
        {
            DiplayCurrentPage(userData, false);
        }

        private void DiplayCurrentPage(object[] userData, bool backButtonClicked)
        {
            // The panel is emptied first so only the page at currentPageIndex is hosted. Back is
            // enabled on every step except step 0.
            pnlPage.Controls.Clear();

            currentPageCtrl = pages[currentPageIndex];
            currentPageCtrl.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(currentPageCtrl);

            currentPageCtrl.Focus();
            currentPageCtrl.SetInitialFocus();
            currentPageCtrl.SetUserData(userData, backButtonClicked);

            btnBack.Enabled = (currentPageIndex != 0);

            LastPageChanged();
        }

        public void LastPageChanged()
        {
            // The caption only refreshes when this is called, so call it again if the current
            // page's IsLastPage changes while the page is shown.
            btnNext.Text = currentPageCtrl.IsLastPage ? "&Finished" : "Next &>";
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the form editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.btnCancel = new System.Windows.Forms.Button();
            this.line = new ServerManager.Lib.Forms.LineControl();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.pnlPage = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(570, 425);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // line
            // 
            this.line.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line.Location = new System.Drawing.Point(0, 417);
            this.line.Name = "line";
            this.line.Size = new System.Drawing.Size(634, 2);
            this.line.TabIndex = 24;
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Enabled = false;
            this.btnBack.Location = new System.Drawing.Point(378, 425);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(56, 24);
            this.btnBack.TabIndex = 4;
            this.btnBack.Text = "&< Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(442, 425);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(56, 24);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Next &>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlPage
            // 
            this.pnlPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPage.Location = new System.Drawing.Point(0, 0);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Size = new System.Drawing.Size(634, 417);
            this.pnlPage.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(506, 425);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(56, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            // 
            // CBWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.line);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CBWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zentrix Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CBWizardForm_FormClosing);
            this.Load += new System.EventHandler(this.CBWizardForm_Load);
            this.ResumeLayout(false);

		}
		#endregion

        private int currentPageIndex;

        private SortedDictionary<int, CBWizardBasePageCtrl> pages =
            new SortedDictionary<int, CBWizardBasePageCtrl>();
        private CBWizardBasePageCtrl currentPageCtrl;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private LineControl line;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Panel pnlPage;
        private System.Windows.Forms.Button btnClose;
        protected Type startPageCtrlType;
        protected object[] startPageCtrlUserData;
    }

	#endregion
}
