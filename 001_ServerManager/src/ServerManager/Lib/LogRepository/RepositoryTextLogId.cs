/*
 * Identifies one text log in a log repository by data provider, host and log name, and carries the
 * UI actions for that log. It is built directly or read back from a binary stream that stores only
 * the provider id, which is resolved through the Dats provider list. FullHost, FullName and
 * DataProviderName leave the provider out when it is the primary one. The template actions look up
 * the host configuration, find the text-log consolidation template whose masks match the log name,
 * and open that template's properties or monitor detail. ViewProperties reuses or opens a document
 * view keyed by PropertiesDocumentKey.
 */
using System;
using System.IO;
using System.Drawing;


using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.LogRepository
{
	[Serializable]
  public class RepositoryTextLogId
  {
		/// <summary>
		/// Excluded from runtime serialization of this [Serializable] type, so a deserialized copy
		/// has it null; the stream constructor takes it as a parameter instead.
		/// </summary>
		[NonSerialized]
		public ServerManager.Lib.Dat.Dats Dats;

    public DataProviderCfg DataProviderCfg;
    public string Host;
    public string Log;
   
    #region Construction 
    
    /// <summary>
    /// Dats is taken from dpCfg, so dpCfg must be non-null here even though later members tolerate
    /// a null DataProviderCfg.
    /// </summary>
    public RepositoryTextLogId(DataProviderCfg dpCfg,string host,string log)
    {
      this.Dats = dpCfg.Dats;
      this.DataProviderCfg = dpCfg;
      this.Host = host;
      this.Log = log;
    }

    /// <summary>
    /// Expects the fields in SerializeOut order: the provider id as a UInt32, then host, then log;
    /// the id is resolved through DataProvidersDat.GetItem.
    /// </summary>
    public RepositoryTextLogId(Dats dats,BinaryReader br)
    {
      this.Dats = dats;
      this.DataProviderCfg = dats.DataProvidersDat.GetItem(br.ReadUInt32());
      this.Host = br.ReadString();
      this.Log = br.ReadString();
    }
    
    public void SerializeOut(BinaryWriter bw)
    {
      // Only the provider id is written, so reading it back needs a Dats that knows that provider;
      // DataProviderCfg must be non-null.
      bw.Write(this.DataProviderCfg.Id);
      bw.Write(this.Host);
      bw.Write(this.Log);
    }
    
    #endregion Construction

    /// <summary>
    /// Prefixes the host with the provider name and a backslash unless the provider is null or
    /// primary; provider Archive with host srv1 gives Archive\srv1, while the primary provider
    /// gives just srv1.
    /// </summary>
    public string FullHost
    {
      get
      {
        if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
        {
          return Host;
        }
        return this.DataProviderCfg.Name + "\\" + this.Host;
      }
    }

    public string FullName
    {
      get
      {
        if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
        {
          return Log;
        }
        return this.DataProviderCfg.Name + "\\" + this.Log;
      }
    }

    /// <summary>
    /// Built from provider id, host and log; provider 3, host srv1 and log app.log give
    /// PRL3_srv1_app.log. DataProviderCfg must be non-null.
    /// </summary>
    public string PropertiesDocumentKey
    {
      get
      {
        return string.Format("PRL{0}_{1}_{2}", DataProviderCfg.Id, Host, Log);
      }
    }

    /// <summary>
    /// Uses the same primary-provider test as FullHost, but any exception during it, such as a
    /// missing Dats or primary config, yields null instead of escaping.
    /// </summary>
    public string DataProviderName
    {
      get
      {
        try 
        {
          if (this.DataProviderCfg == null || this.DataProviderCfg.Id == this.Dats.DataProvidersDat.PrimaryDataProviderCfg.Id)
            return null;
          else
            return this.DataProviderCfg.Name;
        }
        catch(Exception)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Throws with a resource message when the host is not configured or no consolidation template
    /// matches this log.
    /// </summary>
    public void ViewTemplateProperties()
    {
      HostCfg hcfg = this.Dats.HostsDat.GetItem(this.Host);
      if (hcfg == null)
      {
        throw new Exception(Resources.STR_HOST_NOT_CONFIGURED);
      }
      TemplateCfg tcfg = this.GetTemplateCfg(hcfg);
      if (tcfg == null)
      {
        throw new Exception(Resources.STR_TEMPLATE_NOT_CONFIGURED);
      }
      tcfg.ViewProperties();
    }

    public void ViewMonitorDetail()
    {
      HostCfg hcfg = this.Dats.HostsDat.GetItem(this.Host);
      if (hcfg == null)
      {
        throw new Exception(Resources.STR_HOST_NOT_CONFIGURED);
      }
      TemplateCfg tcfg = this.GetTemplateCfg(hcfg);
      if (tcfg == null)
      {
        throw new Exception(Resources.STR_TEMPLATE_NOT_CONFIGURED);
      }
      TemplateFactory.ViewMonitorDetail(hcfg,tcfg);
    }

    #region private Worker methods

    /// <summary>
    /// Returns the first TextLogConsolidation template assigned to the host whose base config
    /// implements IMasksCfg and has a mask matching this log's file name, or null. Templates
    /// without masks are skipped.
    /// </summary>
    private TemplateCfg GetTemplateCfg(HostCfg hostCfg)
    {
      foreach (TemplateCfg tcfg in hostCfg.GetAssignedTemplateCfgs(TemplateTypes.TextLogConsolidation))
      {
        IMasksCfg masksCfg = tcfg.BaseCfg as IMasksCfg;
        if (masksCfg != null)
        {
          if(masksCfg.GetMaskFromFileName(hostCfg,this.Log) != null)
          return tcfg;
        }
      }
      return null;
    }
    #endregion private Worker methods

    #region Overrides

    /// <summary>
    /// Ids are equal when their provider ids match or both providers are null, and host and log are
    /// equal by ordinal, case-sensitive string comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (this == obj)
        return true;
      RepositoryTextLogId id = obj as RepositoryTextLogId;
      if (id == null)
        return false;

      if (this.DataProviderCfg != null && id.DataProviderCfg!=null)
      {
        if (this.DataProviderCfg.Id != id.DataProviderCfg.Id)
          return false;
      }
      else if (this.DataProviderCfg == null && id.DataProviderCfg != null)
        return false;
      else if (this.DataProviderCfg != null && id.DataProviderCfg == null)
        return false;

      if (this.Host != id.Host)
        return false;

      if (this.Log != id.Log)
        return false;

      return true;
    }

    /// <summary>
    /// Hashes the same three parts Equals compares, treating nulls as 0, so equal ids hash alike;
    /// unchecked keeps the multiply-by-31 overflow wrapping in any compile setting.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = this.DataProviderCfg == null ? 0 : this.DataProviderCfg.Id.GetHashCode();
        hash = hash * 31 + (this.Host == null ? 0 : this.Host.GetHashCode());
        return hash * 31 + (this.Log == null ? 0 : this.Log.GetHashCode());
      }
    }
    #endregion Overrides

    #region Host properties viewing methods

    /// <summary>
    /// A new view is created only when the main form returns none for this key or returns another
    /// control type. The new view gets a 16-pixel icon by provider role and the caption host\log,
    /// and it is initialized after being added.
    /// </summary>
    public void ViewProperties()
    {
      string key = this.PropertiesDocumentKey;
      TextLogDocumentViewCtrl ctrl = MainFormHelper.IMainForm.GetDocumentView(key,true) as TextLogDocumentViewCtrl;
      if (ctrl == null)
      {
        ctrl = new TextLogDocumentViewCtrl();
        Image image;
        switch (this.DataProviderCfg.Role)
        {
          case DataProviderRoles.ArchiveLogRepository:
            image= Resources.log_repository_archive_alpha_16;
            break;
          case DataProviderRoles.AuxilaryLogRepository:
            image = Resources.log_repository_aux_alpha_16;
            break;
          default:
            image = Resources.log_repository_alpha_16;
            break;
        }
        MainFormHelper.IMainForm.AddDocumentView(key, Host + @"\" + Log, image, ctrl);
        ctrl.Initialize(Dats, this);
      }
    }

    #endregion Host properties viewing methods

  }
}
