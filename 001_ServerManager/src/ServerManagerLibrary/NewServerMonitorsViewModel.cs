/*
 * Category node that groups seventeen server-side template types, covering account and logon
 * watching, resource usage, disks, processes, services, counters, scripts, the registry, directory
 * users and a few function types; selecting it only expands it. The constructor wraps each model
 * in a template definition child. It passes every child the same sender, so a template created
 * from any entry can be assigned to that sender when it is a host.
 */
namespace ServerManagerLibrary
{
    public class NewServerMonitorsViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_SERVER_MONITORS; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_SERVER_MONITORS_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "ServerMonitorImageLargeStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewServerMonitorsViewModel(object sender)
        {
            // The order of these calls sets the display order under this category, and each entry
            // gets its own new model instance.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new AccountLockoutMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new LogonMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new CpuMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new MemoryMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DiskSpaceMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DiskSpaceSharesMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new SmartMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new ProcessMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new ServiceMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new PerformanceCounterMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new PowerShellMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new RegistryMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new ADUserMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new ADUserIntegrityMonitorModel()), false);
            // Function models sit in the same list as the monitor models and are wrapped in
            // exactly the same way.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new TaskFunctionModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new NtpFunctionModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DefragMonitorModel()), false);
        }
    }
}
