using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates
{
    partial class AdvancedCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkAutoOpen = new System.Windows.Forms.CheckBox();
            this.chkHistory = new System.Windows.Forms.CheckBox();
            this.txtHistoryDays = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHistoryDays = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // chkAutoOpen
            this.chkAutoOpen.AutoSize = true;
            this.chkAutoOpen.Location = new System.Drawing.Point(0, 25);
            this.chkAutoOpen.Name = "chkAutoOpen";
            this.chkAutoOpen.Size = new System.Drawing.Size(217, 17);
            this.chkAutoOpen.TabIndex = 9;
            this.chkAutoOpen.Text = "&Automatically open all monitors at startup";
            this.chkAutoOpen.UseVisualStyleBackColor = true;
            this.chkAutoOpen.CheckStateChanged += new System.EventHandler(this.chkAutoOpen_CheckStateChanged);

            // chkHistory
            this.chkHistory.AutoSize = true;
            this.chkHistory.Location = new System.Drawing.Point(0, 1);
            this.chkHistory.Name = "chkHistory";
            this.chkHistory.Size = new System.Drawing.Size(105, 17);
            this.chkHistory.TabIndex = 6;
            this.chkHistory.Text = "Retain &history for";
            this.chkHistory.UseVisualStyleBackColor = true;
            this.chkHistory.CheckStateChanged += new System.EventHandler(this.chkHistory_CheckStateChanged);

            // txtHistoryDays
            this.txtHistoryDays.Location = new System.Drawing.Point(112, 0);
            this.txtHistoryDays.Name = "txtHistoryDays";
            this.txtHistoryDays.Size = new System.Drawing.Size(48, 20);
            this.txtHistoryDays.TabIndex = 7;
            this.txtHistoryDays.TextChanged += new System.EventHandler(this.txtHistoryDays_TextChanged);

            // lblHistoryDays
            this.lblHistoryDays.AutoSize = true;
            this.lblHistoryDays.BackColor = System.Drawing.Color.Transparent;
            this.lblHistoryDays.Location = new System.Drawing.Point(168, 3);
            this.lblHistoryDays.Name = "lblHistoryDays";
            this.lblHistoryDays.Size = new System.Drawing.Size(29, 13);
            this.lblHistoryDays.TabIndex = 8;
            this.lblHistoryDays.Text = "days";

            // AdvancedCtrl
            this.Controls.Add(this.chkAutoOpen);
            this.Controls.Add(this.chkHistory);
            this.Controls.Add(this.txtHistoryDays);
            this.Controls.Add(this.lblHistoryDays);
            this.Name = "AdvancedCtrl";
            this.Size = new System.Drawing.Size(507, 260);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chkAutoOpen;
        private System.Windows.Forms.CheckBox chkHistory;
        private CBTextBox txtHistoryDays;
        private System.Windows.Forms.Label lblHistoryDays;
    }
}
