using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// The action properties dialog. Given an action it edits a copy of it; given a group id it
    /// makes a new action in that group, whose type is picked at the top. OK validates the action
    /// and stores it in the ActionsDat; Value is then the stored action.
    /// </summary>
    public class ActionCfgForm : Form
    {
        private readonly Dats dats;
        private readonly uint groupId;
        private readonly bool isNew;
        private readonly ComboBox cbxType = new ComboBox();
        private readonly ActionCtrl actionCtrl = new ActionCtrl();
        private ActionCfg cfg;

        /// <summary>Edits the action; a null action makes a new one in the root group.</summary>
        public ActionCfgForm(Dats dats, ActionCfg actionCfg)
            : this(dats, actionCfg, 0)
        {
        }

        /// <summary>Makes a new action in the group (0: the root group).</summary>
        public ActionCfgForm(Dats dats, uint groupId)
            : this(dats, null, groupId)
        {
        }

        private ActionCfgForm(Dats dats, ActionCfg actionCfg, uint groupId)
        {
            this.dats = dats;
            this.groupId = groupId;
            this.isNew = actionCfg == null;

            Text = isNew ? "New Action" : "Action Properties";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(472, 452);

            Label lblType = new Label { Text = "&Type:", Location = new Point(12, 16), AutoSize = true };
            cbxType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxType.SetBounds(76, 12, 384, 21);
            cbxType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            foreach (ActionTypes type in Enum.GetValues(typeof(ActionTypes)))
                cbxType.Items.Add(type);
            cbxType.Enabled = isNew;

            actionCtrl.SetBounds(12, 44, 448, 360);
            actionCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            actionCtrl.Initialize(dats);

            Button btnOK = new Button { Text = "OK", Size = new Size(75, 23), Location = new Point(304, 418), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Location = new Point(385, 418), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblType, cbxType, actionCtrl, btnOK, btnCancel });

            if (isNew)
            {
                cbxType.SelectedIndexChanged += cbxType_SelectedIndexChanged;
                cbxType.SelectedItem = ActionTypes.Email;
            }
            else
            {
                cfg = new ActionCfg(dats, actionCfg, false);
                cbxType.SelectedItem = cfg.Type;
                actionCtrl.Value = cfg;
            }
        }

        /// <summary>The stored action once the dialog returned OK.</summary>
        public ActionCfg Value
        {
            get { return cfg; }
        }

        /// <summary>A new action of the chosen type, with that type's default name (made unique) and settings.</summary>
        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbxType.SelectedItem == null)
                    return;
                cfg = new ActionCfg(dats, (ActionTypes)cbxType.SelectedItem, groupId);
                if (dats.ActionsDat.Contains(cfg.Name))
                    cfg.Name = dats.ActionsDat.GetNextAvailableName(cfg.Name);
                actionCtrl.Value = cfg;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                actionCtrl.ValidateConfiguration();
                if (String.IsNullOrEmpty(cfg.Name))
                    throw new Exception("Please enter a name for the action.");
                // A new action never takes the place of a stored one of the same name.
                if (isNew && dats.ActionsDat.Contains(cfg.Name))
                    throw new Exception(String.Format(Properties.Resources.STR_ACTION_NAME_INUSE_ERROR, cfg.Name));
                dats.ActionsDat.SetItem(cfg, true);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
