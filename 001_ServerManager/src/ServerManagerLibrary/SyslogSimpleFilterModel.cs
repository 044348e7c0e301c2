/*
 * Simple filter whose criteria are syslog criteria. All construction, including reading from a
 * stream or copying under a new parent, goes to the generic base. Its only own behavior is a fixed
 * default name taken from the NEW_SYSLOG_FILTER resource.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SyslogSimpleFilterModel : BaseSimpleFilterModel<SyslogFilterCriteriaModel>
    {
        #region Constructors

        public SyslogSimpleFilterModel() : base() { }

        public SyslogSimpleFilterModel(FilterModel parent) : base(parent) { }

        public SyslogSimpleFilterModel(FilterModel parent, BinaryReader br) : base(parent, br) { }

        public SyslogSimpleFilterModel(FilterModel parent, SyslogSimpleFilterModel model) : base(parent, model) { }

        #endregion

        #region Methods

        public override string GenerateNameFromValues()
        {
            return Resources.NEW_SYSLOG_FILTER;
        }

        #endregion
    }
}
