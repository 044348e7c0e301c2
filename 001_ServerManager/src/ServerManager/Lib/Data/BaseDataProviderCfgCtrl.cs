/*
 * Base user control for editing one provider type's settings, hosted in the panel of
 * DataProviderCfgCtrl. The host calls Initialize with the shared Dats, subscribes to ValueChanged
 * and then assigns Value; subclasses override PopulateControls to show Value and can call
 * OnValueChanged to report edits.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Data
{
    public class BaseDataProviderCfgCtrl : CBCtrl
    {
        #region Fields

        BaseDataProviderCfg baseDataProviderCfg;

        protected Dats dats;
        protected bool initialized;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Construction

        public BaseDataProviderCfgCtrl()
        {
            InitializeComponent();
        }
        #endregion
        #region Events

        public event System.EventHandler ValueChanged;
        #endregion

        #region Methods

        public virtual void Initialize(Dats dats)
        {
            this.dats = dats;
        }
        #endregion
        #region Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual BaseDataProviderCfg Value
        {
            get => baseDataProviderCfg;
            set => baseDataProviderCfg = value;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called by DataProviderCfgCtrl after the role combo changes, after the config's own
        /// OnRoleUpdated has run.
        /// </summary>
        public virtual void OnRoleChanged()
        {
        }

        /// <summary>
        /// Resets the config to defaults, redraws the controls, and raises ValueChanged only if the
        /// config then reports itself dirty. Any exception, including one from a null Value, is
        /// shown in a message box instead of being thrown.
        /// </summary>
        public void SetDefaultValues()
        {
            try
            {
                baseDataProviderCfg.SetDefaultValues();
                PopulateControls();
                if (baseDataProviderCfg.IsDirty)
                {
                    this.OnValueChanged();
                }
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion
        #region Event Handling


        protected virtual void PopulateControls()
        {
        }

        /// <summary>
        /// Raised with empty EventArgs; with no subscribers the call does nothing.
        /// </summary>
        protected void OnValueChanged()
        {
            if(ValueChanged != null)
            {
                ValueChanged(this, new System.EventArgs());
            }
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }

}
