/*
 * Edits an action that posts a message to a Microsoft Teams URL, wrapping a
 * MicrosoftTeamsActionModel. Setters write through to the model and notify only on change, and
 * Validate requires a valid URL and then a valid message.
 */
using System;

namespace ServerManagerLibrary
{
    public class MicrosoftTeamsActionViewModel : BaseActionViewModel<MicrosoftTeamsActionModel>
    {
        #region Constructors

        public MicrosoftTeamsActionViewModel(ActionModel actionModel, MicrosoftTeamsActionModel model)
            : base(actionModel, model)
        {
            // A null or empty message is replaced with the {TEXT_MESSAGE} placeholder; a
            // whitespace-only one is kept. The model is set directly, bypassing the Message
            // setter.
            if (String.IsNullOrEmpty(model.Message))
                model.Message = "{TEXT_MESSAGE}";
        }

        #endregion // Constructors

        #region Public Methods
        public override string HelpTopic
        {
            get { return "Action Teams Properties"; }
        }
 
        #region Properties
        public string Url
        {
            get { return Model.Url; }
            set
            {
                if (Model.Url == value)
                    return;

                Model.Url = value;
                OnPropertyChanged("Url");
            }
        }

        public string Message
        {
            get { return Model.Message; }
            set
            {
                if (Model.Message == value)
                    return;

                Model.Message = value;
                OnPropertyChanged("Message");
            }
        }
        #endregion // Properties
        #endregion // Public Methods

        #region Method Overrides
        public override bool Validate()
        {
            if (!Model.IsUrlValid())
                return false;

            if (!Model.IsMessageValid())
                return false;

            return true;
        }
        #endregion // Method Overrides
    }
}
