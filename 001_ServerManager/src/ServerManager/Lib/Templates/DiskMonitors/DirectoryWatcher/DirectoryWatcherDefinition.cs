/*
 * Supplies the fixed display name, description text and template type that identify the directory
 * watcher template. Each property returns a constant, so any instance is interchangeable with
 * another, and callers can create one whenever they need it.
 */
using System;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher
{
    public class DirectoryWatcherDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Directory Watcher"; }
        }

        public string Description
        {
            get { return "Monitor, log and trigger alerts when a directory or file is created, modified, renamed or deleted.  For example, monitor all changes made to a secure directory."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.DirectoryWatcher; }
        }
    }
}
