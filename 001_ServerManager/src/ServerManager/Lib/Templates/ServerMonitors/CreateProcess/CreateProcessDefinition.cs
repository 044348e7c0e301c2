namespace ServerManager.Lib.Templates.ServerMonitors.CreateProcess
{
  /// <summary>
  /// Describes the template that starts a program and checks its result.
  /// </summary>
  public class CreateProcessDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    public const string NAME = "Create Process Monitor";

    public override string Name
    {
      get { return NAME; }
    }

    public string Description
    {
      get { return "Start a program with its arguments and check that it runs.  For example, every hour run a script that tests a service."; }
    }

    public override TemplateTypes Type
    {
      get { return TemplateTypes.CreateProcess; }
    }
  }
}
