/*
 * Edits one set of entry-pattern settings across a whole list of EntryPatternCfg objects at once:
 * each user change in a control is written into every item of the list, and then ValueChanged is
 * raised. Values loads the list and calls PopulateControls with the initialized flag off, so the
 * change handlers that this loading sets off only adjust the UI and write nothing back. The combo
 * box's pattern type decides which field the delimiter text box shows and edits: Delimiter for
 * starts-with, EndDelimiter for both ends-with types. Initialize hands the Dats to the host
 * selector, and that selector's Test button is passed on through TestClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


using EvriVio.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using System.Linq;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    public partial class EntryPatternCfgCtrl : CBCtrl
    {
        private Dats dats;
        /// <summary>
        /// The setter stores the caller's list itself, not a copy, so every handler changes the
        /// caller's EntryPatternCfg objects in place.
        /// </summary>
        private List<EntryPatternCfg> cfgs;
        /// <summary>
        /// False while PopulateControls fills the controls, and also before Values is first set;
        /// handlers return early then, so loading writes nothing back and an edit made before cfgs
        /// exists doesn't touch it.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Raised after an edit has already been copied into every item of cfgs.
        /// </summary>
        public event EventHandler ValueChanged;
        public event SelectHostCtrl2.TestClickedDelegate TestClicked;

        public EntryPatternCfgCtrl()
        {
            InitializeComponent();

            hlpDelimiter.TitleText = Resources.TT_TEXT_LOG_DELIMITER_TITLE;
            hlpDelimiter.MessageText = Resources.TT_TEXT_LOG_DELIMITER;

            // PopulateControls passes CBControl.SetComboBox the same display texts these items
            // produce, one per cfg.
            cbxPatternType.Items.Add(new DelimiterTypeItem(DelimiterTypes.STARTS_WITH));
            cbxPatternType.Items.Add(new DelimiterTypeItem(DelimiterTypes.ENDS_WITH));
            cbxPatternType.Items.Add(new DelimiterTypeItem(DelimiterTypes.ENDS_WITH_NO_CRLF));
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;

            selectHostCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<EntryPatternCfg> Values
        {
            get
            {
                return cfgs;
            }
            set
            {
                // A null list becomes an empty one so handlers can loop without a null check; with
                // no items, an edit changes nothing but still raises ValueChanged.
                if (value == null)
                {
                    cfgs = new List<EntryPatternCfg>();
                }
                else
                {
                    cfgs = value;
                }

                // Setting the controls fires their change handlers; with the flag off, those
                // handlers only update enabled and visible states.
                initialized = false;

                PopulateControls();

                initialized = true;
            }
        }

        public void SetTemplateValues(List<TemplateCfg> templateCfgs)
        {
            selectHostCtrl.SetValue(templateCfgs);
        }

        public HostCfg SelectedTestHostCfg
        {
            get { return selectHostCtrl.Value; }
            set { selectHostCtrl.Value = value; }
        }

        private void OnValueChanged()
        {
            // raise event
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        private void chkDelimiter_CheckStateChanged(object sender, EventArgs e)
        {
            // Done before the initialized check so that loading also enables or disables the
            // panel; any state other than Unchecked enables it.
            pnlDelimiter.Enabled = (chkDelimiter.CheckState != CheckState.Unchecked);

            if (!initialized)
                return;

            try
            {
                // set delimiter to enabled for all columns
                foreach (EntryPatternCfg cfg in cfgs)
                {
                    // Only Checked and Unchecked set the flag; any other state leaves each cfg's
                    // DelimitLines as it was, though ValueChanged is still raised.
                    switch (chkDelimiter.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.DelimitLines = false;
                            break;
                        case CheckState.Checked:
                            cfg.DelimitLines = true;
                            break;
                    }
                }

                // make the event happen...
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxPatternType_SelectedIndexChanged(object sender, EventArgs ea)
        {
            try
            {
                DelimiterTypeItem item = cbxPatternType.SelectedItem as DelimiterTypeItem;

                if (item != null)
                {
                    // Set before the initialized check so the regex option follows the type during
                    // loading too; the no-CR/LF type hides it.
                    chkUseRegEx.Enabled = true;
                    txtDelimiter.Enabled = true;

                    switch (item.DelimiterType)
                    {
                        case (DelimiterTypes.STARTS_WITH):
                            chkUseRegEx.Visible = true;
                            break;

                        case (DelimiterTypes.ENDS_WITH):
                            chkUseRegEx.Visible = true;
                            break;

                        case (DelimiterTypes.ENDS_WITH_NO_CRLF):
                            chkUseRegEx.Visible = false;
                            break;
                    }

                    if (!initialized)
                        return;

                    // set delimiter type for all columns
                    foreach (EntryPatternCfg cfg in cfgs)
                    {
                        // The type is written before the text box is reloaded, so the text shown
                        // next comes from the field this type uses.
                        cfg.DelimiterType = item.DelimiterType;
                    }

                    // make the event happen...
                    OnValueChanged();

                    // Reads Delimiter for starts-with and EndDelimiter for both ends-with types,
                    // the same fields txtDelimiter_TextChanged writes to.
                    List<string> delimiters = new List<string>();

                    switch (item.DelimiterType)
                    {
                        case (DelimiterTypes.STARTS_WITH):
                            foreach (EntryPatternCfg cfg in cfgs)
                            {
                                delimiters.Add(cfg.Delimiter);
                            }
                            break;

                        case (DelimiterTypes.ENDS_WITH):
                            foreach (EntryPatternCfg cfg in cfgs)
                            {
                                delimiters.Add(cfg.EndDelimiter);
                            }
                            break;

                        case (DelimiterTypes.ENDS_WITH_NO_CRLF):
                            foreach (EntryPatternCfg cfg in cfgs)
                            {
                                delimiters.Add(cfg.EndDelimiter);
                            }
                            break;
                    }

                    CBControl.SetTextBox(delimiters, txtDelimiter);
                }
                else
                {
                    chkUseRegEx.Enabled = false;
                    txtDelimiter.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtDelimiter_TextChanged(object sender, EventArgs ea)
        {
            if (!initialized)
                return;

            try
            {
                DelimiterTypeItem item = cbxPatternType.SelectedItem as DelimiterTypeItem;

                // With no type selected there is no target field, so the text is dropped and no
                // event is raised.
                if (item == null)
                    return;

                // Example: with ENDS_WITH selected and text "END", every cfg gets EndDelimiter =
                // "END", and its Delimiter is left unchanged.
                switch (item.DelimiterType)
                {
                    case (DelimiterTypes.STARTS_WITH):
                        // set delimiter for all columns
                        foreach (EntryPatternCfg cfg in cfgs)
                        {
                            cfg.Delimiter = txtDelimiter.Text;
                        }

                        break;

                    case (DelimiterTypes.ENDS_WITH):
                    case (DelimiterTypes.ENDS_WITH_NO_CRLF):
                        // set delimiter for all columns
                        foreach (EntryPatternCfg cfg in cfgs)
                        {
                            cfg.EndDelimiter = txtDelimiter.Text;
                        }
                        break;
                }

                // make the event happen...
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkUseRegEx_CheckStateChanged(object sender, EventArgs ea)
        {
            if (!initialized)
                return;

            try
            {
                // As with the delimiter check box, any state other than Checked or Unchecked
                // changes no cfg but still raises ValueChanged.
                switch (chkUseRegEx.CheckState)
                {
                    case CheckState.Unchecked:
                        // set regex flag for all columns
                        foreach (EntryPatternCfg cfg in cfgs)
                        {
                            cfg.UseRegEx = false;
                        }
                        break;

                    case CheckState.Checked:
                        // Puts a pattern into an empty box before regex mode is turned on.
                        if (String.IsNullOrEmpty(txtDelimiter.Text))
                        {
                            txtDelimiter.Text = "^";  // caret = matches start of line
                        }

                        // set regex flag for all columns
                        foreach (EntryPatternCfg cfg in cfgs)
                        {
                            cfg.UseRegEx = true;
                        }
                        break;
                }

                // make the event happen...
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // The host is passed on with this control as sender; an exception from a
                // subscriber is shown in a message box instead of propagating.
                if (TestClicked != null)
                    TestClicked(this, hostCfg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }


        #region UpdateControls...

        /// <summary>
        /// Order matters: the type combo is set before the text box, because its selected item
        /// decides whether Delimiter or EndDelimiter values are loaded; with no selection the text
        /// box gets an empty list.
        /// </summary>
        private void PopulateControls()
        {
            CBControl.SetCheckBox((from i in cfgs select i.DelimitLines).ToList<bool>(), chkDelimiter);
            // A type outside the three listed cases gets the starts-with text through the default
            // branch of DelimiterTypeItem.ToString.
            CBControl.SetComboBox((from i in cfgs select DelimiterTypeItem.ToString(i.DelimiterType)).ToList<string>(), cbxPatternType);

            List<string> delimiters = new List<string>();

            DelimiterTypeItem item = cbxPatternType.SelectedItem as DelimiterTypeItem;

            if (item != null)
            {
                switch (item.DelimiterType)
                {
                    case (DelimiterTypes.STARTS_WITH):
                        foreach (EntryPatternCfg cfg in cfgs)
                        {
                            delimiters.Add(cfg.Delimiter);
                        }
                        break;

                    case (DelimiterTypes.ENDS_WITH):
                    case (DelimiterTypes.ENDS_WITH_NO_CRLF):
                        foreach (EntryPatternCfg cfg in cfgs)
                        {
                            delimiters.Add(cfg.EndDelimiter);
                        }
                        break;
                }
            }

            CBControl.SetTextBox(delimiters, txtDelimiter);
            CBControl.SetCheckBox((from i in cfgs select i.UseRegEx).ToList<bool>(), chkUseRegEx);
        }

        #endregion
    }
}
