namespace ServerManager.Lib.Forms
{
    partial class ColumnChartCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // CBColumnChartCtrl
            // 
            this.Name = "CBColumnChartCtrl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CBColumnChartCtrl_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CBColumnChartCtrl_MouseMove);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
    }
}
