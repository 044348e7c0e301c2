/*
 * Document view that fills itself with a TextLogConsolidatedLogCtrl. It shows a 32-pixel icon
 * chosen by the repository role, a title built from the log name and a detail line naming the
 * database. Initialize must be called after construction, with a log id whose DataProviderCfg is
 * non-null.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;
using ServerManager.Lib.LogRepository;


namespace ServerManager.Lib.LogRepository
{
  public class TextLogDocumentViewCtrl : BaseDocumentViewCtrl
  {
    private IContainer components;
    private TextLogConsolidatedLogCtrl consolidatedLogCtrl;
    
    public TextLogDocumentViewCtrl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The base initialization runs first. The role switch matches the 16-pixel choice in
    /// RepositoryTextLogId.ViewProperties, and any role other than archive or auxiliary gets the
    /// standard icon. For log app.log in database Main, the title reads app.log (Consolidated Log)
    /// and the detail reads Database: Main.
    /// </summary>
    public void Initialize(Dats dats,RepositoryTextLogId repLog)
    {
      base.Initialize(dats);
      switch (repLog.DataProviderCfg.Role)
      {
        case DataProviderRoles.ArchiveLogRepository:
          this.Image = Resources.log_repository_archive_alpha_32;
          break;
        case DataProviderRoles.AuxilaryLogRepository:
          this.Image = Resources.log_repository_aux_alpha_32;
          break;
        default:
          this.Image = Resources.log_repository_alpha_32;
          break;
      }
      this.Title = string.Format("{0} (Consolidated Log)", repLog.Log);
      this.Detail = string.Format("Database: {0}", repLog.DataProviderCfg.Name);
      consolidatedLogCtrl.Initialize(dats,repLog);
		}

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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.consolidatedLogCtrl = new TextLogConsolidatedLogCtrl();
      this.SuspendLayout();
      // 
      // syslogConsolidatedLogCtrl
      // 
      this.consolidatedLogCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.consolidatedLogCtrl.Location = new System.Drawing.Point(0, 64);
      this.consolidatedLogCtrl.Name = "syslogConsolidatedLogCtrl";
      this.consolidatedLogCtrl.Size = new System.Drawing.Size(640, 416);
      this.consolidatedLogCtrl.TabIndex = 5;
      // 
      // TextLogDocumentViewCtrl
      // 
      this.Controls.Add(this.consolidatedLogCtrl);
      this.Name = "TextLogDocumentViewCtrl";
      this.TitleCtrlAlignTexts = true;
      this.Controls.SetChildIndex(this.consolidatedLogCtrl, 0);
      this.ResumeLayout(false);

    }
    #endregion Component Designer generated code

  }
}
