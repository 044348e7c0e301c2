/*
 * Describes the clock-synchronization template to the template system: a fixed display name, a
 * user-facing description and the Ntp template type, all returned as constants with no
 * per-instance state.
 */
namespace ServerManager.Lib.Templates.Ntp
{
    /// <summary>
    /// <para>Summary description for NtpDefinition.</para>
    /// </summary>
    public class NtpDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        #region Members
        /// <summary>
        /// Name returns this constant, so the display name can also be read without creating an
        /// instance.
        /// </summary>
        public const string NAME = "Synchronize Clock";

        #endregion

        #region Constructors

        public NtpDefinition()
        {
        }

        #endregion

        #region Public Properties

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return "Synchronize system clocks with a Network Time Protocal server.  For example, every day retrieve the current date and time from a public NTP server then set the date and time on the target Windows computer."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Ntp; }
        }

        #endregion
    }
}
