/*
 * Result record for a text log monitor run, tagged with ResultTypes.TextLogMonitor. It adds no
 * data of its own. CreateCopy clones through the copy constructor, and DisplayMessage falls back
 * to the file-not-found resource text when the base has no message.
 */
using SELTANIA.Properties;
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class TextLogMonitorResultModel : BaseListCollectionResultModel
    {
        public override ResultTypes ResultType
        {
            get { return ResultTypes.TextLogMonitor; }
        }

        public TextLogMonitorResultModel()
        {
        }

        public TextLogMonitorResultModel(DateTime startTime)
            : base(startTime)
        {
        }

        public TextLogMonitorResultModel(BinaryReader br)
            : base(br)
        {
        }

        public TextLogMonitorResultModel(TextLogMonitorResultModel model)
            : base(model)
        {
        }

        public override ResultModel CreateCopy()
        {
            return new TextLogMonitorResultModel(this);
        }

        public override string DisplayMessage
        {
            get
            {
                // A null or empty base message is shown as file not found, so any run that set no
                // message reports that text.
                if (string.IsNullOrEmpty(base.DisplayMessage))
                    return Resources.ERROR_FILE_NOT_FOUND;
                return base.DisplayMessage;
            }
        }
    }
}
