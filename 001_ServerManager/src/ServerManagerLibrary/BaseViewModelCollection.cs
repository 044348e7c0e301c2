/*
 * Wraps a list of models of one type and presents them as one edit target. IsDirty, Name and the
 * validation indexer each combine the per-model values, and Model gives the first model.
 */
using CoreLibraryConstants;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary 
{
    public abstract class BaseViewModelCollection<T> : BaseViewModel, IDataErrorInfo where T : BaseModel
    {
        public List<T> Models { get; protected set; }

        public T Model
        {
            get
            {
                if (Models != null && Models.Count > 0)
                {
                    return Models[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Leaves Models null, so a derived class must assign it before IsDirty, Name or the
        /// initialized indexer is read, since each of these iterates it.
        /// </summary>
        protected BaseViewModelCollection() : base()
        {
        }

        protected BaseViewModelCollection(T model): base()
        {
            Models = new List<T> { model };
        }

        protected BaseViewModelCollection(List<T> models) : base()
        {
            Models = models;
        }

        public override bool IsDirty
        {
            get
            {
                foreach (var model in Models)
                {
                    if (model.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string Name
        {
            get
            {
                // Collects the distinct names of models that implement INameItemModel. Two or more
                // distinct names give Resources.PARENTHESIS_ALL, and exactly one gives that name;
                // for example, names A and A give A. With no names, First throws
                // InvalidOperationException.
                var names = new HashSet<string>();
                foreach (var model in Models)
                {
                    if (model is INameItemModel m && !names.Contains(m.Name))
                    {
                        names.Add(m.Name);
                    }
                }

                if (names.Count > 1)
                {
                    return Resources.PARENTHESIS_ALL;
                }
                return System.Linq.Enumerable.First(names);
            }
        }

        public virtual string this[string columnName]
        {
            get
            {
                // No validation messages are reported before initialization completes.
                if (!Initialized) return null;

                // Returns the first non-empty message among the models in list order, or null when
                // none has one.
                foreach (var model in Models)
                {
                    var w = model[columnName];
                    if (!string.IsNullOrEmpty(w))
                    {
                        return w;
                    }
                }
                return null;
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            // Always a one-element list, whose element is null when there is no message.
            return new List<string> { this[propertyName] };
        }

        public override string ToString()
        {
            // ToString, and with it the inherited Copy, yields the combined name.
            return Name;
        }
    }
}
