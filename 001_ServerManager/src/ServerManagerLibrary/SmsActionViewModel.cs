/*
 * Edits an SMS action: the provider to send through, its credentials, the message and the
 * recipient phone numbers. The provider chosen through TypeId decides which of three input lines
 * show and what labels they carry, so changing it raises all six label and visibility properties.
 * The phone list is a SelectStringListModelViewModel2 over the model's PhoneNumbers, with
 * callbacks that check entries and suggest numbers used by other actions. Its changes are
 * forwarded so the PhoneNumberListVM validation runs again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ServerManagerLibrary
{
	public class SmsActionViewModel : BaseActionViewModel<SmsActionModel>
	{
		#region Fields

		#endregion

		#region Properties
		public override string HelpTopic => "Action Sms Properties";

		#region Collections

		/// <summary>
		/// Four providers, each labeled with its enum name.
		/// </summary>
		public PolymorphicType<SmsTypes>[] AvailableTypes
		{
			get
			{
				return new PolymorphicType<SmsTypes>[]
				{
					new PolymorphicType<SmsTypes>((byte)SmsTypes.Twilio, SmsTypes.Twilio.ToString()),
					new PolymorphicType<SmsTypes>((byte)SmsTypes.CDYNE, SmsTypes.CDYNE.ToString()),
					new PolymorphicType<SmsTypes>((byte)SmsTypes.Clickatell, SmsTypes.Clickatell.ToString()),
					new PolymorphicType<SmsTypes>((byte)SmsTypes.ISMSNetAU, SmsTypes.ISMSNetAU.ToString()),
				};
			}
		}
		public SelectStringListModelViewModel2 PhoneNumberListVM { get; private set; }
		#endregion

		#endregion

		#region Constructor

		public SmsActionViewModel(ActionModel actionModel, SmsActionModel model)
			: base(actionModel, model)
		{ }
		#endregion
		#region Methods

		public override void InitializationComplete()
		{
			// The Initialized guard keeps a second call from creating another list or
			// subscription.
			if (!this.Initialized)
			{
				base.InitializationComplete();
				PhoneNumberListVM = new SelectStringListModelViewModel2(Model.PhoneNumbers)
				{
					LabelContent = Resources.ACTION_SMS_PHONE_NUMBERS,
					QueryItemValid = IsItemValid,
					QueryAvailableItems = AvailableItems
				};
				this.NotifyPropertyChanged("PhoneNumberListVM");
				// Any change in the list is re-raised as a change of PhoneNumberListVM, so the
				// indexer's phone-number check is queried again.
				PhoneNumberListVM.PropertyChanged += PhoneNumberListVM_PropertyChanged;
			}
		}

		private void PhoneNumberListVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.NotifyPropertyChanged("PhoneNumberListVM");
		}

		/// <summary>
		/// Accepts any non-empty string; no number format is checked here.
		/// </summary>
		private bool IsItemValid(string phoneNumber)
		{
			return !string.IsNullOrEmpty(phoneNumber);
		}

		/// <summary>
		/// Suggestions come from the distinct phone numbers of all loaded actions.
		/// </summary>
		private ObservableCollection<string> AvailableItems()
		{
			return new ObservableCollection<string>(MainViewModel.Instance.ActionVMs.GetDistinctPhoneNumbers());
		}


		#region Accessors

		#region AO

		/// <summary>
		/// Only a real change of the low byte is stored. TypeId's own change is not raised, only
		/// the six line properties.
		/// </summary>
		public int TypeId
		{
			get { return (int)Model.SmsType; }
			set
			{
				if ((byte)Model.SmsType != (byte)value)
				{
					Model.SmsType = (SmsTypes)(byte)value;
					this.NotifyPropertyChanged("Line1Label");
					this.NotifyPropertyChanged("DisplayLine1");
					this.NotifyPropertyChanged("Line2Label");
					this.NotifyPropertyChanged("DisplayLine2");
					this.NotifyPropertyChanged("Line3Label");
					this.NotifyPropertyChanged("DisplayLine3");
				}
			}
		}

		public string UserName
		{
			get { return Model.UserName; }
			set
			{
				if (Model.UserName != value)
				{
					Model.UserName = value;
					this.NotifyPropertyChanged("UserName");
				}
			}
		}

		public string Pswd
		{
			get { return Model.Pswd; }
			set
			{
				if (Model.Pswd != value)
				{
					Model.Pswd = value;
					this.NotifyPropertyChanged("Pswd");
				}
			}
		}
		public string ApiId
		{
			get { return Model.ApiId; }
			set
			{
				if (Model.ApiId != value)
				{
					Model.ApiId = value;
					this.NotifyPropertyChanged("ApiId");
				}
			}
		}
		public string Message
		{
			get { return Model.Message; }
			set
			{
				if (Model.Message != value)
				{
					Model.Message = value;
					this.NotifyPropertyChanged("Message");
				}
			}
		}



		#endregion

		public string Line1Label
		{
			get
			{
				switch (Model.SmsType)
				{
					case SmsTypes.ISMSNetAU:
						return Resources.USERNAME;
					case SmsTypes.CDYNE:
						return Resources.LICENSE;
					case SmsTypes.Twilio:
						return Resources.TWILIO_ACCOUNT_SID;
					default:
						return null;
				}
			}
		}

		public bool DisplayLine1
		{
			get
			{
				switch (Model.SmsType)
				{
					case SmsTypes.Clickatell:
						return false;
					default:
						return true;
				}
			}
		}

		public string Line2Label
		{
			get
			{
				switch (Model.SmsType)
				{
					case SmsTypes.ISMSNetAU:
						return Resources.PASSWORD;
					case SmsTypes.Twilio:
						return Resources.AUTHENTICATION_TOKEN_LABEL;
					default:
						return null;
				}
			}
		}

		public bool DisplayLine2
		{
			get
			{
				switch (Model.SmsType)
				{
					case SmsTypes.ISMSNetAU:
					case SmsTypes.Twilio:
						return true;
					default:
						return false;
				}
			}
		}

		public string Line3Label
		{
			get
			{
				switch (Model.SmsType)
				{
					case SmsTypes.Clickatell:
						return Resources.API_KEY_LABEL;
					case SmsTypes.ISMSNetAU:
						return Resources.ISMSNETAU_ORIGINATOR;
					case SmsTypes.Twilio:
						return Resources.TWILIO_FROM_PHONE_LABEL;
					default:
						return null;
				}
			}
		}

		public bool DisplayLine3
		{
			get
			{
				switch (Model.SmsType)
				{
					case SmsTypes.Clickatell:
					case SmsTypes.ISMSNetAU:
					case SmsTypes.Twilio:
						return true;
					default:
						return false;
				}
			}
		}
		#endregion

		#region Helpers

		/// <summary>
		/// PhoneNumberListVM gets the list check; every other name goes straight to the model's
		/// indexer, not the base.
		/// </summary>
		public override String this[String columnName]
		{
			get
			{
				if (columnName == "PhoneNumberListVM")
					return this.ValidatePhoneNumbers();
				return Model[columnName];
			}
		}

		/// <summary>
		/// Runs the model's field checks in order and stops at the first failure; the base Validate
		/// is not called.
		/// </summary>
		public override Boolean Validate()
		{
			if (!Model.IsUserNameValid()) return false;
			if (!Model.IsPswdValid()) return false;
			if (!Model.IsApiIdValid()) return false;
			if (!Model.IsPhoneNumbersValid()) return false;
			if (!Model.IsMessageValid()) return false;
			return true;
		}

		/// <summary>
		/// Returns the error text when the list fails its check, or null when it passes.
		/// </summary>
		private String ValidatePhoneNumbers()
		{
			if (!Model.IsPhoneNumbersValid()) return Resources.ACTION_SMS_VALIDATION_ERROR_PHONE_NUMBERS;
			return null;
		}

		#endregion

		#endregion
	}
}
