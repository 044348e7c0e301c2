/*
 * Holds the run result of the digital signature monitor. It reports the matching result type, and
 * CreateCopy goes through the copy constructor so copies keep this type. DisplayMessage uses the
 * base message when one is set and otherwise falls back to the file-not-found resource text.
 */
using System;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class DigitalSignatureMonitorResultModel : BaseListCollectionResultModel
    {
        #region Properties

        public override ResultTypes ResultType
        { get { return ResultTypes.DigitalSignatureMonitor; } }

        #endregion Properties

        #region Constructors

        public DigitalSignatureMonitorResultModel()
            : base()
        { }

        public DigitalSignatureMonitorResultModel(DateTime startTime) :
            base(startTime)
        { }

        public DigitalSignatureMonitorResultModel(BinaryReader br) : base(br)
        { }

        public DigitalSignatureMonitorResultModel(DigitalSignatureMonitorResultModel model) : base(model)
        { }

        #endregion

        #region Methods

        public override ResultModel CreateCopy()
        {
            return new DigitalSignatureMonitorResultModel(this);
        }

        #endregion Methods

        /// <summary>
        /// A null or empty base message is replaced by the file-not-found text.
        /// </summary>
        public override string DisplayMessage => string.IsNullOrEmpty(base.DisplayMessage) ? Resources.ERROR_FILE_NOT_FOUND : base.DisplayMessage;
    }
}
