/*
 * An abstract base for a properties tab that edits several models at once and reports validation
 * errors through IDataErrorInfo by asking each model in Models in turn.
 */
using System.Collections;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "<Pending>")]
    abstract public class BaseObjectTypeProperitesTabItemViewModel<VM, M, IM> : TabItemViewModel, IHelpTopic, System.ComponentModel.IDataErrorInfo
        where VM : PropertiesDocViewModel
        where M : BaseGroupAssignmentModel
        where IM : BaseModel
    {
        /// <summary>
        /// The group-assigned models the tab edits, kept apart from Models, which supplies the
        /// error messages.
        /// </summary>
        protected List<M> ObjectModels;
        protected List<IM> Models { get; private set; }
        protected VM ParentVM { get; private set; }
        public BaseObjectTypeProperitesTabItemViewModel(string tabCaption, VM parentVM, List<M> reportModels, List<IM> models)
            : base(tabCaption)
        {
            ParentVM = parentVM;
            ObjectModels = reportModels;
            Models = models;
        }

        public override void Dispose()
        {
            // The parent reference is cleared before the base dispose runs.
            ParentVM = default(VM);
            base.Dispose();
        }

        public virtual string this[string columnName]
        {
            get
            {
                // Models are checked in list order, and the first non-null message wins; null
                // means no model reports an error for that column.
                foreach (IM model in Models)
                {
                    string error = model[columnName];
                    if (error != null)
                    {
                        return error;
                    }
                }
                return null;
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            // Always returns a one-element list, and that element is null when there is no error.
            return new List<string> { this[propertyName] };
        }

        public abstract string HelpTopic { get; }
    }
}
