/*
 * Wraps one SSH command model, or a group of them, so that one edit reaches them all. The setters
 * write to every model in the list and ignore null.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SshCommandViewModel : BaseViewModel<SshCommandModel>
    {
        /// <summary>
        /// Holds every model that an edit applies to; the single-model constructor puts just its
        /// own model here.
        /// </summary>
        private List<SshCommandModel> models;

        public SshCommandViewModel(SshCommandModel model) : base(model)
        {
            models = new List<SshCommandModel>();
            models.Add(model);
        }
        /// <summary>
        /// models[0] becomes the base model, so an empty list throws ArgumentOutOfRangeException
        /// before anything is assigned.
        /// </summary>
        public SshCommandViewModel(List<SshCommandModel> models, bool displayCheckBox) : base(models[0])
        {
            this.models = models;
            this.DisplayCheckBox = displayCheckBox;
        }

        public string Command { set { if (value == null) return; foreach (var model in models) model.Command = value; OnPropertyChanged(nameof(Command)); } }
        public string Response { set { if (value == null) return; foreach (var model in models) model.Response = value; OnPropertyChanged(nameof(Response)); } }
        /// <summary>
        /// A null timeout, which can mean the models differ, leaves them all unchanged.
        /// </summary>
        public int? Timeout { set { if (value == null) return; foreach (var model in models) model.Timeout = (int)value; OnPropertyChanged(nameof(Timeout)); } }
    }
}
