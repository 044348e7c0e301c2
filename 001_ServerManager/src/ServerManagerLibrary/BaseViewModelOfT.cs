/*
 * Base for view models backed by a single model, forwarding dirty state and per-column validation
 * messages to it.
 */
using CoreLibraryConstants;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary 
{
    public abstract class BaseViewModel<T> : BaseViewModel, IDataErrorInfo where T: BaseModel
    {
        public T Model { get; protected set; }

        protected BaseViewModel() : base()
        {
        }

        protected BaseViewModel(T model): base()
        {
            Model = model;
        }

        /// <summary>
        /// Reads Model directly, so Model must be set before IsDirty is read. The indexer below
        /// tolerates a null Model and returns null.
        /// </summary>
        public override bool IsDirty => Model.IsDirty;

        public virtual string this[string columnName] => Model?[columnName];

        public override IEnumerable GetErrors(string propertyName)
        {
            // Always a one-element list, holding null when the model reports no message.
            return new List<string> { this[propertyName] };
        }
    }
}
