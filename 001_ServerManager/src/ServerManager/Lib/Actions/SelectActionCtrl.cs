/*
 * Combines the action drop-down with add, edit, unassign and delete buttons, so a form can pick
 * one action and manage it in place. Initialize passes the data set to the drop-down and keeps it
 * for the dialogs and the delete helper, so it must run before any button is used. The button
 * handlers change the selection through Value and then raise ValueChanged; a selection made in the
 * drop-down raises it from cbx_ValueChanged. The edit, unassign and delete buttons are enabled
 * while an action is selected, and every handler shows its errors in a message box instead of
 * throwing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions
{
    public partial class SelectActionCtrl : CBCtrl
    {
        public event EventHandler ValueChanged;

        private Dats dats;
		private bool showUnassign = true;

        public SelectActionCtrl()
        {
            InitializeComponent();

            cbx.ValueType = typeof(ActionCfg);
        }

        public void Initialize(Dats dats)
        {
			this.dats = dats;
            cbx.Initialize(dats);
        }

        #region Properties
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ActionCfg Value
        {
            get
            {
                return cbx.Value as ActionCfg;
            }
            set
            {
                // A non-null value is stored as a new ActionCfg built from it and its Dats, not as
                // the instance passed in. Setting Value does not itself raise ValueChanged.
                if (value != null)
                {
					cbx.Value = new ActionCfg(value.Dats, value); // Always clone..just to be safe
                    btnProperties.Enabled = true;
					btnUnassign.Enabled = true;
					btnDelete.Enabled = true;
                }
                else
                {
                    cbx.Value = value;
                    btnProperties.Enabled = false;
					btnUnassign.Enabled = false;
					btnDelete.Enabled = false;
                }
            }
        }

        [DefaultValue(64)]
        public int TextBoxLeft
        {
            get { return cbx.Left; }
            set
            {
                // Moves the left edge while the right edge stays put: with Left 64 and Width 200,
                // setting 80 gives a delta of 16 and a Width of 184.
                int delta = value - cbx.Left;
                cbx.Left = value;
                cbx.Width = cbx.Width - delta;
            }
        }

		[DefaultValue(true)]
		public bool ShowUnassign
		{
			get { return showUnassign; }
			// The unassign button is hidden or shown at once.
			set { showUnassign = value; btnUnassign.Visible = showUnassign; }
		}
        #endregion Properties

		#region Validation
		public void ValidateConfiguration()
		{
			// A selection is required, and an empty one throws with a message meant for the user.
			if (this.Value == null)
				throw new Exception("Please select an action.");
		}
		#endregion Validation

		#region Controls
        private void cbx_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                ActionCfg actionCfg = cbx.Value as ActionCfg;
                // A drop-down value that is not an ActionCfg, including null, resets the selection
                // to null and returns without raising ValueChanged.
                if (actionCfg == null)
                {
                    cbx.Value = null;
                    return;
                }

                if (actionCfg != null)
                {
                    btnProperties.Enabled = true;
                    btnUnassign.Enabled = true;
					btnDelete.Enabled = true;
                }
                else
                {
                    btnProperties.Enabled = false;
					btnUnassign.Enabled = false;
					btnDelete.Enabled = false;
                }

                if (ValueChanged != null)
                    ValueChanged(this, e);
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing no action opens the dialog to create a new one. The result becomes the
                // selection only when the user confirms with OK.
                ActionCfgForm actionCfgForm = new ActionCfgForm(dats, null);
                if (DialogResult.OK == actionCfgForm.ShowDialog(this))
                {
                    Value = actionCfgForm.Value;

                    if (ValueChanged != null)
                        ValueChanged(this, e);
                }
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            try
            {
                ActionCfg actionCfg = cbx.Value as ActionCfg;
                if (actionCfg == null)
                    throw new Exception("Please select the action to view.");

                // The current selection is opened for editing, and the dialog's result replaces it
                // only on OK.
                ActionCfgForm actionCfgForm = new ActionCfgForm(dats, actionCfg);
                if (DialogResult.OK == actionCfgForm.ShowDialog(this))
                {
                    Value = actionCfgForm.Value;

                    if (ValueChanged != null)
                        ValueChanged(this, e);
                }
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

		private void btnUnassign_Click(object sender, EventArgs e)
		{
			try
			{
				// Only the selection is cleared; the action stays in the data.
				Value = null;

				if (ValueChanged != null)
					ValueChanged(this, e);
			}
			catch (Exception ex) { CBMessageBox.Show(ex); }
		}
	
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                ActionCfg actionCfg = cbx.Value as ActionCfg;
                if (actionCfg == null)
                    throw new Exception("Please select the action to delete.");

                // The helper performs the deletion and reports whether it happened. The selection
                // is cleared and ValueChanged is raised only when it returns true.
                DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(dats);
                if (deleteObjectHelper.DeleteAction(null, actionCfg))
                {
                    Value = null;

                    if (ValueChanged != null)
                        ValueChanged(this, e);
                }
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }
        #endregion Controls
	}
}
