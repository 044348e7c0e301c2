/*
 * Supplies the fixed name, description text and TemplateTypes.TempFiles code for the
 * temporary-file cleanup template kind. It holds no per-instance state, so every instance reports
 * the same values.
 */
using System;

using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Templates.TempFiles
{
    public class TempFilesDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        #region "Fields"
        /// <summary>
        /// Name returns this constant, so code can refer to the name without creating an instance.
        /// </summary>
        public const string NAME = "Delete Temporary Files";
        #endregion
        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get
            {
                return "Delete old temporary files.  For example, once a week delete all the system and user temporary files older than 7 days.";
            }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.TempFiles; }
        }

        /// <summary>
        /// Constructor for the generic ( default ) definition
        /// </summary>
        public TempFilesDefinition()
            : base()
        {
        }
    }
}
