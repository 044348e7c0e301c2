/*
 * Publishes monitoring status as static HTML. Execute(dats) makes sure the output folder exists,
 * copies the style, script and image files into it, and writes index.html, whose tree is built
 * from tvw.add script calls. Host groups are walked depth first from the root. Each group and host
 * gets a node linking to its own summary page, written by the Html exporter. Each host's templates
 * become leaf nodes with a state icon. The node counter and the StringBuilder are instance state
 * shared by these methods and reset at the start of each run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Web
{
  public class WebServerOutput : IStatus
  {
    private Dats dats;
    int nextNodeIndex = 0;
    StringBuilder strBldr = new StringBuilder();

    /// <summary>
    /// All the work happens in the constructor. The instance is then discarded, and any failure
    /// comes back as an exception from this call.
    /// </summary>
    public static void Execute( Dats dats )
    {
      new WebServerOutput( dats );
    }

    private WebServerOutput( Dats dats )
    {
      try
      {
        this.dats = dats;

        DirectoryInfo dir = new DirectoryInfo( dats.WebServerOutputDat.Path );
        if ( !dir.Exists )
        {
          try
          {
            dir.Create();
          }
          catch ( Exception ex )
          {
            throw new Exception( String.Format( "Unable to create output directory '{0}'.  {1}", dats.WebServerOutputDat.Path, ex.Message ) );
          }
        }

        CopyFiles( "*.css", FileSystemHelper.HtmlStylesPath );
        CopyFiles( "*.js", FileSystemHelper.HtmlStylesPath );
        CopyFiles( "*.gif", FileSystemHelper.HtmlImagePath );

        Execute();
      }
      catch ( Exception ex )
      {
        // Wraps every failure in one message that keeps only the inner text, so the caller sees
        // why publishing failed but not the inner exception's type.
        throw new Exception( String.Format( "Unable to save system status to web server.  {0}", ex.Message ) );
      }
    }

    private void CopyFiles( string filter, string source )
    {
      DirectoryInfo dir = new DirectoryInfo( dats.WebServerOutputDat.Path );
      if ( !dir.Exists ) dir.Create();

      DirectoryInfo src = new DirectoryInfo( source );
      FileInfo[] files = src.GetFiles( filter );
      foreach ( FileInfo file in files )
      {
        // Each file is copied on its own, and a failure is ignored so one bad asset does not stop
        // the rest or the page build.
        try
        {
          string destFile = dir.FullName + @"\" + file.Name;
          FileInfo df = new FileInfo( destFile );
          // A read-only file already in the output folder would make the overwriting copy fail, so
          // the flag is cleared first.
          if ( df.Exists && ( df.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly )
            File.SetAttributes( df.FullName, ( df.Attributes & ~FileAttributes.ReadOnly ) );
          File.Copy( file.FullName, destFile, true );
        }
        catch ( Exception ) { }
      }
    }

    private void Execute()
    {
      // Resetting the counter and the buffer makes node ids start at 0 for every run.
      nextNodeIndex = 0;
      strBldr = new StringBuilder();

      DateTime now = DateTime.Now;
      strBldr.AppendLine( String.Format( Resources.HTML_INDEX_HEAD, now.ToString(), String.Format( "{0:zzz}", now ) ) );

      strBldr.AppendLine( Resources.HTML_JAVA_SCRIPT_TREE_HDR );

      int index = AddTreeNode( -1, "Server Manager", null, "server_manager.gif", true );
      BaseGroupCfg hostGroupTree = dats.HostGroupsDat.CreateRootGroupCfg();
      WriteHostGroup( hostGroupTree, index );

      strBldr.AppendLine( Resources.HTML_JAVA_SCRIPT_TREE_FTR );

      strBldr.Append( "</body></html>" );

      if ( !Directory.Exists( dats.WebServerOutputDat.Path ) ) Directory.CreateDirectory( dats.WebServerOutputDat.Path );
      // The page is written last, after every summary page has been written into the same folder.
      CBFile.StringToFile(strBldr.ToString(), dats.WebServerOutputDat.Path + @"\index.html");
    }

    public void Status( Priority pri, string msg )
    {
      Logger.Log( pri, "WebServerOutput: " + msg );
    }

    private void WriteHostGroup( BaseGroupCfg cfg, int parentIndex ) 
    {
      string result = String.Empty;
      // The group's summary page is written before its node is added, because the node needs the
      // page's file name as its link.
      result = WriteHostGroupDetail( ( HostGroupCfg ) cfg );
      int nodeIndex = AddTreeNode( parentIndex, cfg.Name, result, "host_group.gif", false );

      List<HostCfg> hostsCol = dats.HostsDat.GetHostGroupItems( cfg.Id );
      // Child groups are visited before the group's own hosts, so subgroup nodes are added before
      // host nodes at each level.
      if ( cfg.Children.Count > 0 || hostsCol.Count > 0 )
      {
        foreach ( BaseGroupCfg _cfg in cfg.Children )
        {
          WriteHostGroup( _cfg, nodeIndex );
        }

        foreach ( HostCfg host in hostsCol )
        {
          WriteHost( host, nodeIndex );
        }
      }
    }

    private void WriteHost( HostCfg hostCfg, int parentIndex )
    {
      string result = WriteHostDetail( hostCfg );

      string nodeImg = ImageIndexHelper.GetHostGif( hostCfg.GetMonitorState().MonitorState );
      int nodeIndex = AddTreeNode( parentIndex, hostCfg.ToString(), result, nodeImg, false );

      List<TemplateCfg> templateTree = hostCfg.GetAssignedTemplateTree();
      if ( templateTree.Count > 0 )
      {
        foreach ( TemplateCfg templateCfg in templateTree.OrderBy( i => i.Name ) )
        {
          // A template that is not enabled, or is flagged disabled, gets the disabled icon
          // whatever its state.
          if ( !templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled )
            nodeImg = ImageIndexHelper.GetMonitorGif( MonitorStates.Disabled );
          else
            nodeImg = ImageIndexHelper.GetMonitorGif( TemplateFactory.GetState( hostCfg, templateCfg ).MonitorState );
          
          AddTreeNode( nodeIndex, templateCfg.Name, null, nodeImg, false );
        }
      }
    }
    
    private int AddTreeNode( int pid, string text, string link, string img, bool open )
    {
      // Pre-increment minus one returns the counter's old value. The first call returns 0 and
      // leaves nextNodeIndex at 1, so ids are sequential within a run.
      int id = ++nextNodeIndex - 1;
      // The text and the link (a page named after a group or host) are escaped. A line looks like:
      // tvw.add(3,1,'Web','web.html','','','host.gif','host.gif', false);
      strBldr.AppendLine( String.Format( "tvw.add({0},{1},'{2}','{3}','','','{4}','{4}', {5});", id, pid, Escape( text ), Escape( link ?? "" ), img, open ? "true" : "false" ) );
      return id;
    }

    private string Escape( string val )
    {
      // Backslashes are doubled before quotes are escaped, because the other order would double
      // the backslash just added for a quote. For example, it's becomes it\'s.
      val = val.Replace( "\\", "\\\\" ).Replace( "'", "\\'" );
      return val;
    }

    private string WriteHostGroupDetail( HostGroupCfg hostGroupCfg )
    {
      ReportCfg summaryReportCfg = new ReportCfg( this.dats );
      SummaryReportActionData summaryReportActionData = new SummaryReportActionData( this.dats );
      summaryReportCfg.BaseCfg = summaryReportActionData.SummaryReportCfg = new SummaryReportCfg( summaryReportCfg );
      summaryReportCfg.Name = string.Format( "{0} Summary Report", hostGroupCfg.Name );
      summaryReportCfg.AssignHostGroup( hostGroupCfg );

      summaryReportActionData.SummaryReportCfg.GroupBy = dats.WebServerOutputDat.GroupBy;
      summaryReportActionData.Items = summaryReportActionData.SummaryReportCfg.GetCachedResults();
      // The group Id follows the cleaned name, so two groups with the same name still get
      // different files when their Ids differ.
      string outFile = string.Format( @"{0}\{1}_{2}.html", dats.WebServerOutputDat.Path, CBFile.ReplaceReservedCharacters( hostGroupCfg.Name ), hostGroupCfg.Id );
      Html export = new Html( dats, outFile, this );
      
      export.ExportSummaryToWebServer( summaryReportActionData );

      // Only the file name is returned, so the links in index.html are relative to the output
      // folder.
      return new FileInfo( outFile ).Name;
    }

    private string WriteHostDetail( HostCfg hostCfg )
    {
      ReportCfg summaryReportCfg = new ReportCfg( this.dats );
      SummaryReportActionData summaryReportActionData = new SummaryReportActionData( this.dats );
      summaryReportCfg.BaseCfg = summaryReportActionData.SummaryReportCfg = new SummaryReportCfg( summaryReportCfg );
      summaryReportCfg.Name = string.Format( "{0} Summary Report", hostCfg.LongDisplay );
      summaryReportCfg.AssignHost( hostCfg );

      summaryReportActionData.SummaryReportCfg.GroupBy = dats.WebServerOutputDat.GroupBy;
      summaryReportActionData.Items = summaryReportActionData.SummaryReportCfg.GetCachedResults();
      string outFile = string.Format( @"{0}\{1}.html", dats.WebServerOutputDat.Path, CBFile.ReplaceReservedCharacters( hostCfg.Name ) );
      Html export = new Html( dats, outFile, this );

      export.ExportSummaryToWebServer( summaryReportActionData );

      return new FileInfo( outFile ).Name;
    }
  }

  public class CBWebProxy
  {
    public static void Initialize( WebProxyDat dat )
    {
      try
      {
        // support for NTLM authentication - https://gotdotnet.com/team/BCLTeamBlog/archive/2004/07/06/174234.aspx
        string host = dat.Host;
        if ( !String.IsNullOrEmpty( host ) ) 
        {
          ushort port = dat.Port;
          string user = dat.User;
          string pass = dat.Password;
          string domain = dat.Domain;

          WebProxy proxy = new WebProxy( host, port );
          proxy.BypassProxyOnLocal = true;
          // Without a user name, the credentials of the current security context are sent.
          // Otherwise the stored user, password and domain are used.
          if ( String.IsNullOrEmpty( user ) )
            proxy.Credentials = CredentialCache.DefaultCredentials;
          else
            proxy.Credentials = new NetworkCredential( user, pass, domain );
          WebRequest.DefaultWebProxy = proxy;
          Logger.Log(Priority.Info, String.Format("Proxying all web requests through '{0}:{1}'.", host, port));
        }
        else 
        {
          WebRequest.DefaultWebProxy = null; // avoids HTTP error 407 - proxy authentication required
        }
      }
      catch ( Exception ex )
      {
        // Failures are logged, not thrown, so the caller goes on with whatever default proxy was
        // already set.
        Logger.Log( Priority.Error, String.Format( "Unable to initialize web proxy.  {0} ", ex.Message ) );
      }
    }
  }
}
