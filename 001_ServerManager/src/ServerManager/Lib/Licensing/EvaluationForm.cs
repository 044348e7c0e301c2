/*
 * Shows a borderless dialog with rounded top corners that says how many evaluation days remain, or
 * that the evaluation has ended. It offers three actions: register, see pricing and continue. Each
 * action has a bold link, a description line and an image, all wired to one shared handler. The
 * constructor builds the controls, clips the window to a polygon region, places a drawn close spot
 * and fills the HTML viewer from a resource text chosen by dats.
 */
using ServerManager.Lib.Forms;

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace ServerManager.Lib.Licensing {
	public class EvaluationForm : System.Windows.Forms.Form {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private ServerManager.Lib.Dat.Dats dats;
		private ServerManager.Lib.TreeNodes.IpcServerTreeNode ipcTN;
		/// <summary>
		/// Hover state written by the MouseMove handler and read by OnPaint to decide whether to
		/// draw the close highlight.
		/// </summary>
		private bool mouseOverSystemCloseRect;
		/// <summary>
		/// Acts as the close button because FormBorderStyle is None; it holds client coordinates
		/// set in the constructor.
		/// </summary>
		private System.Drawing.Rectangle systemCloseRect;

        private System.Windows.Forms.Label lnkRegister2;        
        private System.Windows.Forms.Label lnkBuy2;
        private System.Windows.Forms.Label lnkEval2;
        private System.Windows.Forms.PictureBox picRegister;
        private System.Windows.Forms.PictureBox picBuy;
        private System.Windows.Forms.PictureBox picEval;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lnkSales;
        private System.Windows.Forms.Label lnkWebSite;
        private Label lnkRegister;
        private Label lnkBuy;
        private Label lnkEval;
        private CBWebBrowserCtrl htmlViewer;
        
        public EvaluationForm(ServerManager.Lib.Dat.Dats dats, ServerManager.Lib.TreeNodes.IpcServerTreeNode ipcTN) {
            this.dats = dats;
            this.ipcTN = ipcTN;
			InitializeComponent();
			// Create a rounded rectangle.
			Point[] points = {
				new Point(0, 7),
				new Point(1, 5),
				new Point(2, 4),
				new Point(3, 3),
				new Point(4, 2),
				new Point(5, 1),
				new Point(7, 0),
				new Point(this.Width - 1 - 7, 0),
				new Point(this.Width - 1 - 5, 1),
				new Point(this.Width - 1 - 4, 2),
				new Point(this.Width - 1 - 3, 3),
				new Point(this.Width - 1 - 2, 4),
				new Point(this.Width - 1 - 1, 5),
				new Point(this.Width - 1, 7),
				new Point(this.Width , this.Height),
				new Point(0, this.Height)
			};
			// The region is built after InitializeComponent so that Width and Height hold the
			// designed size. The points cut the top corners in steps across seven pixels and leave
			// the bottom corners square; fill mode 1 is ALTERNATE.
			IntPtr ptrRgn = CreatePolygonRgn(points, points.Length, 1);
			// Reading Handle creates the window handle if needed; once SetWindowRgn succeeds, the
			// system owns the region.
			SetWindowRgn(this.Handle, ptrRgn, true);

			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			// With the 530-pixel width, this spans x 501 to 509 and y 10 to 18, the same 9 by 9
			// area that OnPaint fills.
			systemCloseRect = new Rectangle(this.Width - 29, 10, 9, 9);

            //
            // Show the evaluation notice.
            //
            string evalText;
            // A running trial swaps the placeholder tag for the number of days left; the expired
            // notice is shown as it is.
            if(!dats.IsDemoExpired) {
                evalText = Properties.Resources.evaluation_notice.Replace("<eval_days />", dats.DemoDaysRemaining.ToString());
            } else {
                evalText = Properties.Resources.evaluation_expired_notice;
            }

            htmlViewer.SetDocumentText(evalText);
		}

		[DllImport("gdi32.dll")]
		static extern IntPtr CreatePolygonRgn([In] Point[] lppt, int cPoints, int fnPolyFillMode);
		[DllImport("user32.dll")]
		static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);

        private void Register_Click(object sender, System.EventArgs e) {
            try {
                // Only an OK result refreshes the licenses on ipcTN and closes this form; any
                // other result leaves it open, and the using block disposes the dialog either way.
                using (RegisterForm rf = new RegisterForm(dats, null))
                if (rf.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                    ipcTN.RefreshLicenses();
                    Close();
                }
            } catch (Exception x) {
                // Errors from the dialog or the refresh are shown in a message box instead of
                // escaping the click handler.
                CBMessageBox.Show(x);
            }
        }
        private void Buy_Click(object sender, System.EventArgs e) {
            ProcessExtentions.StartAsych("https://www.vendor-site.example/Store/Pricing?Code=SM");
        }
        private void Eval_Click(object sender, System.EventArgs e) {
			try {
				Close();
            } catch (Exception x) {
                CBMessageBox.Show(x);
			}
		}

		void lnkSales_Clicked(object sender, EventArgs e) {
			ProcessExtentions.StartAsych("mailto://" + "info@vendor-site.example");
		}
		void lnkWebSite_Clicked(object sender, EventArgs e) {
			ProcessExtentions.StartAsych("https://" + "www.vendor-site.example");
		}
		private void EvaluationForm_MouseClick(object sender, MouseEventArgs e) {
			// Clicks outside the close spot do nothing.
			if(systemCloseRect.Contains(e.Location)) {
				Close();
			}
		}
		private void EvaluationForm_MouseMove(object sender, MouseEventArgs e) {
			// Inside the spot, every move repaints; outside it, a repaint happens only once, to
			// clear the highlight.
			if(systemCloseRect.Contains(e.Location)) {
				mouseOverSystemCloseRect = true;
				Invalidate(mouseOverSystemCloseRect);
			} else if(mouseOverSystemCloseRect) {
				mouseOverSystemCloseRect = false;
				Invalidate(mouseOverSystemCloseRect);
			}
		}
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e); 
			if(mouseOverSystemCloseRect) {
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				// Drawn after the base paint so the light ellipse sits on top of the background
				// image.
				e.Graphics.FillEllipse(new SolidBrush(Color.FromArgb(249,249,249)), this.systemCloseRect);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		override protected void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvaluationForm));
            this.lnkRegister = new System.Windows.Forms.Label();
            this.lnkBuy = new System.Windows.Forms.Label();
            this.lnkEval = new System.Windows.Forms.Label();
            this.lnkRegister2 = new System.Windows.Forms.Label();
            this.lnkBuy2 = new System.Windows.Forms.Label();
            this.lnkEval2 = new System.Windows.Forms.Label();
            this.picRegister = new System.Windows.Forms.PictureBox();
            this.picBuy = new System.Windows.Forms.PictureBox();
            this.picEval = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lnkSales = new System.Windows.Forms.Label();
            this.lnkWebSite = new System.Windows.Forms.Label();
            this.htmlViewer = new ServerManager.Lib.Forms.CBWebBrowserCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.picRegister)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBuy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEval)).BeginInit();
            this.SuspendLayout();
            // 
            // lnkRegister
            // 
            this.lnkRegister.AutoSize = true;
            this.lnkRegister.BackColor = System.Drawing.Color.Transparent;
            this.lnkRegister.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkRegister.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkRegister.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(144)))), ((int)(((byte)(226)))));
            this.lnkRegister.Location = new System.Drawing.Point(105, 176);
            this.lnkRegister.Name = "lnkRegister";
            this.lnkRegister.Size = new System.Drawing.Size(133, 18);
            this.lnkRegister.TabIndex = 1;
            this.lnkRegister.TabStop = true;
            this.lnkRegister.Text = "Register License";
            this.lnkRegister.Click += new System.EventHandler(this.Register_Click);
            // 
            // lnkBuy
            // 
            this.lnkBuy.AutoSize = true;
            this.lnkBuy.BackColor = System.Drawing.Color.Transparent;
            this.lnkBuy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkBuy.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkBuy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(144)))), ((int)(((byte)(226)))));
            this.lnkBuy.Location = new System.Drawing.Point(105, 277);
            this.lnkBuy.Name = "lnkBuy";
            this.lnkBuy.Size = new System.Drawing.Size(123, 18);
            this.lnkBuy.TabIndex = 7;
            this.lnkBuy.TabStop = true;
            this.lnkBuy.Text = "Pricing Options";
            this.lnkBuy.Click += new System.EventHandler(this.Buy_Click);
            // 
            // lnkEval
            // 
            this.lnkEval.AutoSize = true;
            this.lnkEval.BackColor = System.Drawing.Color.Transparent;
            this.lnkEval.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkEval.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkEval.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(144)))), ((int)(((byte)(226)))));
            this.lnkEval.Location = new System.Drawing.Point(105, 378);
            this.lnkEval.Name = "lnkEval";
            this.lnkEval.Size = new System.Drawing.Size(157, 18);
            this.lnkEval.TabIndex = 9;
            this.lnkEval.TabStop = true;
            this.lnkEval.Text = "Continue Evaluation";
            this.lnkEval.Click += new System.EventHandler(this.Eval_Click);
            // 
            // lnkRegister2
            // 
            this.lnkRegister2.AutoSize = true;
            this.lnkRegister2.BackColor = System.Drawing.Color.Transparent;
            this.lnkRegister2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkRegister2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkRegister2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lnkRegister2.Location = new System.Drawing.Point(105, 200);
            this.lnkRegister2.Name = "lnkRegister2";
            this.lnkRegister2.Size = new System.Drawing.Size(197, 18);
            this.lnkRegister2.TabIndex = 2;
            this.lnkRegister2.Text = "Register a purchased license.";
            this.lnkRegister2.Click += new System.EventHandler(this.Register_Click);
            // 
            // lnkBuy2
            // 
            this.lnkBuy2.AutoSize = true;
            this.lnkBuy2.BackColor = System.Drawing.Color.Transparent;
            this.lnkBuy2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkBuy2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkBuy2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lnkBuy2.Location = new System.Drawing.Point(105, 301);
            this.lnkBuy2.Name = "lnkBuy2";
            this.lnkBuy2.Size = new System.Drawing.Size(247, 18);
            this.lnkBuy2.TabIndex = 8;
            this.lnkBuy2.Text = "Review pricing options and purchase.";
            this.lnkBuy2.Click += new System.EventHandler(this.Buy_Click);
            // 
            // lnkEval2
            // 
            this.lnkEval2.AutoSize = true;
            this.lnkEval2.BackColor = System.Drawing.Color.Transparent;
            this.lnkEval2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkEval2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkEval2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lnkEval2.Location = new System.Drawing.Point(105, 402);
            this.lnkEval2.Name = "lnkEval2";
            this.lnkEval2.Size = new System.Drawing.Size(277, 18);
            this.lnkEval2.TabIndex = 10;
            this.lnkEval2.Text = "Continue your Server Manager evaluation";
            this.lnkEval2.Click += new System.EventHandler(this.Eval_Click);
            // 
            // picRegister
            // 
            this.picRegister.BackColor = System.Drawing.Color.Transparent;
            this.picRegister.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRegister.Image = ((System.Drawing.Image)(resources.GetObject("picRegister.Image")));
            this.picRegister.Location = new System.Drawing.Point(32, 168);
            this.picRegister.Name = "picRegister";
            this.picRegister.Size = new System.Drawing.Size(64, 64);
            this.picRegister.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picRegister.TabIndex = 11;
            this.picRegister.TabStop = false;
            this.picRegister.Click += new System.EventHandler(this.Register_Click);
            // 
            // picBuy
            // 
            this.picBuy.BackColor = System.Drawing.Color.Transparent;
            this.picBuy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBuy.Image = ((System.Drawing.Image)(resources.GetObject("picBuy.Image")));
            this.picBuy.Location = new System.Drawing.Point(32, 267);
            this.picBuy.Name = "picBuy";
            this.picBuy.Size = new System.Drawing.Size(64, 64);
            this.picBuy.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picBuy.TabIndex = 14;
            this.picBuy.TabStop = false;
            this.picBuy.Click += new System.EventHandler(this.Buy_Click);
            // 
            // picEval
            // 
            this.picEval.BackColor = System.Drawing.Color.Transparent;
            this.picEval.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picEval.Image = ((System.Drawing.Image)(resources.GetObject("picEval.Image")));
            this.picEval.Location = new System.Drawing.Point(32, 366);
            this.picEval.Name = "picEval";
            this.picEval.Size = new System.Drawing.Size(64, 64);
            this.picEval.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEval.TabIndex = 15;
            this.picEval.TabStop = false;
            this.picEval.Click += new System.EventHandler(this.Eval_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label6.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(144)))), ((int)(((byte)(155)))));
            this.label6.Location = new System.Drawing.Point(113, 468);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 16);
            this.label6.TabIndex = 11;
            this.label6.Text = "(555) 010-0142";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.label12.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label12.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(144)))), ((int)(((byte)(155)))));
            this.label12.Location = new System.Drawing.Point(213, 468);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(14, 16);
            this.label12.TabIndex = 12;
            this.label12.Text = "|";
            // 
            // lnkSales
            // 
            this.lnkSales.AutoSize = true;
            this.lnkSales.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.lnkSales.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkSales.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lnkSales.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkSales.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(144)))), ((int)(((byte)(155)))));
            this.lnkSales.Location = new System.Drawing.Point(230, 468);
            this.lnkSales.Name = "lnkSales";
            this.lnkSales.Size = new System.Drawing.Size(187, 16);
            this.lnkSales.TabIndex = 13;
            this.lnkSales.TabStop = true;
            this.lnkSales.Text = "info@vendor-site.example";
            this.lnkSales.Click += new System.EventHandler(this.lnkSales_Clicked);
            // 
            // lnkWebSite
            // 
            this.lnkWebSite.AutoSize = true;
            this.lnkWebSite.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.lnkWebSite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkWebSite.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lnkWebSite.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkWebSite.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(144)))), ((int)(((byte)(155)))));
            this.lnkWebSite.Location = new System.Drawing.Point(161, 491);
            this.lnkWebSite.Name = "lnkWebSite";
            this.lnkWebSite.Size = new System.Drawing.Size(209, 16);
            this.lnkWebSite.TabIndex = 17;
            this.lnkWebSite.TabStop = true;
            this.lnkWebSite.Text = "www.vendor-site.example";
            this.lnkWebSite.Click += new System.EventHandler(this.lnkWebSite_Clicked);
            // 
            // htmlViewer
            // 
            this.htmlViewer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.htmlViewer.Location = new System.Drawing.Point(1, 30);
            this.htmlViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.ScrollBarsEnabled = false;
            this.htmlViewer.Size = new System.Drawing.Size(526, 130);
            this.htmlViewer.TabIndex = 20;
            this.htmlViewer.TabStop = false;
            // 
            // EvaluationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ServerManager.Lib.Properties.Resources.evaluation_form;
            this.ClientSize = new System.Drawing.Size(530, 514);
            this.Controls.Add(this.htmlViewer);
            this.Controls.Add(this.lnkWebSite);
            this.Controls.Add(this.lnkSales);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.picEval);
            this.Controls.Add(this.picBuy);
            this.Controls.Add(this.picRegister);
            this.Controls.Add(this.lnkEval2);
            this.Controls.Add(this.lnkBuy2);
            this.Controls.Add(this.lnkRegister2);
            this.Controls.Add(this.lnkEval);
            this.Controls.Add(this.lnkBuy);
            this.Controls.Add(this.lnkRegister);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EvaluationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DemoForm2";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EvaluationForm_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EvaluationForm_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.picRegister)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBuy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
