using System.Diagnostics;
using System.Drawing;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.EventLogs
{
    /// <summary>
    /// Cell of the "level" column: the entry's level drawn as the icon the filter forms use for it.
    /// </summary>
    public class LevelCellSection : CellSection
    {
        public LevelCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item)
        {
        }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Image image = null;
            switch (((MyListItem)this.Item).Entry.Level)
            {
                case EventLogEntryType.Error: image = Resources.critical_alpha; break;
                case EventLogEntryType.Warning: image = Resources.warning_alpha; break;
                case EventLogEntryType.Information: image = Resources.information_alpha; break;
                case EventLogEntryType.SuccessAudit: image = Resources.audit_success; break;
                case EventLogEntryType.FailureAudit: image = Resources.audit_failure; break;
            }

            if (image != null)
            {
                gs.Graphics.DrawImage(image, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y, 16, 16);
            }
        }
    }
}
