namespace ServerManager.Lib.Templates.DiskMonitors.Defrag
{
  /// <summary>
  /// Describes the disk defragmentation template.
  /// </summary>
  public class DefragDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    public const string NAME = "Defragment Disk";

    public override string Name
    {
      get { return NAME; }
    }

    public string Description
    {
      get { return "Defragment disks on a schedule.  For example, defragment every disk of a server each Sunday night."; }
    }

    public override TemplateTypes Type
    {
      get { return TemplateTypes.Defrag; }
    }
  }
}
