/*
 * An item of a text log monitor that adds nothing to its base; its constructors pass a name, a
 * source item to copy or a stream straight to the base.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TextLogMonitorItemModel : TextLogMonitorBaseItemModel
    {
        #region Constructors
        public TextLogMonitorItemModel(string name) : base(name)
        {
        }

        public TextLogMonitorItemModel(TextLogMonitorItemModel model) : base(model)
        {
        }

        public TextLogMonitorItemModel(BinaryReader br) : base(br)
        {

        }
        #endregion
    }
}
