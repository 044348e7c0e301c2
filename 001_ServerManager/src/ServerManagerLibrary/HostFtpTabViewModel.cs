/*
 * Edits the FTP client settings of one or more hosts. Boolean and numeric properties are nullable
 * so that a null from a mixed-state control is ignored, while any concrete value is written to
 * every host's FtpClientModel. Changing the port can also switch SSL and the encryption mode, so
 * those dependent properties are raised again. Validation requires a user and a password whenever
 * FTP is enabled or the hosts disagree, and TestAsync hands the single host to MainViewModel for
 * the actual FTP test.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public class HostFtpTabViewModel : BaseHostTabViewModel
	{
		#region IHelpTopic Overrides

		public override string HelpTopic
		{
			get
			{
				return "Host FTP Properties";
			}
		}

		#endregion

		/// <summary>
		/// A new four-entry array is built on each read, pairing each TREncryptionMode value with
		/// its display text for the selector.
		/// </summary>
		public PolymorphicType<TREncryptionMode>[] EncryptionModeTypes => new PolymorphicType<TREncryptionMode>[]
		{
			new PolymorphicType<TREncryptionMode>((int)TREncryptionMode.NONE,			Resources.NONE_TYPE),
			new PolymorphicType<TREncryptionMode>((int)TREncryptionMode.AUTO,			Resources.TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_AUTO),
			new PolymorphicType<TREncryptionMode>((int)TREncryptionMode.EXPLICIT,	    Resources.TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_EXPLICIT),
			new PolymorphicType<TREncryptionMode>((int)TREncryptionMode.IMPLICIT,	    Resources.TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_IMPLICIT)
		};

		public HostFtpTabViewModel(IIsWaitingForResultViewModel parentVM, HostModel hostModel)
			: base(Resources.TAB_FTP, parentVM, hostModel)
		{
		}

		public HostFtpTabViewModel(IIsWaitingForResultViewModel parentVM, List<HostModel> models)
			: base(Resources.TAB_FTP, parentVM, models)
		{
		}

		public override void InitializationComplete()
		{
			// Creates VerboseVM ahead of base initialization; the base call then finds it already
			// set and does not replace it.
			InitializeVerboseVM();

			base.InitializationComplete();
		}

		public string Title
		{
			get
			{
				return Resources.OPEN_PRIVATE_KEY_TITLE;
			}
		}

		public string Filter
		{
			get
			{
				return I18NResources.SELECT_FILENAME_FILTER_ALL;
			}
		}


		public bool? Enabled
		{
			// Null when the hosts differ, which a three-state check box shows as indeterminate.
			get { return Common(m => (bool?)m.FtpClientModel.Enabled); }
			set
			{
				// A null from the indeterminate state leaves every host unchanged and raises no
				// notification.
				if (value != null)
				{
					foreach (var m in models)
					{
						if (m.FtpClientModel.Enabled != value)
						{
							m.FtpClientModel.Enabled = (bool)value;
						}
					}

					NotifyPropertyChanged("Enabled");
					// Also raised for EnableControls so that bindings on it read again after the
					// switch.
					NotifyPropertyChanged("EnableControls");
				}
			}
		}

		public ushort? Port
		{
			set
			{
				if (value != null)
				{
					foreach (var m in models)
					{
						// Only hosts whose port actually changes get the SSL adjustment below; a
						// host already on the new value keeps its current SSL settings.
						if (m.FtpClientModel.Port != (ushort?)value)
						{
							m.FtpClientModel.Port = (ushort)value;

							// Landing on DEFAULT_SSL_PORT turns SSL on with EXPLICIT mode, and
							// landing on DEFAULT_PORT turns it off with NONE; any other port
							// leaves both settings as they were.
							if (m.FtpClientModel.Port == m.FtpClientModel.DEFAULT_SSL_PORT)
							{
								m.FtpClientModel.UseSsl = true;
								m.FtpClientModel.EncryptionMode = TREncryptionMode.EXPLICIT;
							}

							if (m.FtpClientModel.Port == m.FtpClientModel.DEFAULT_PORT)
							{
								m.FtpClientModel.UseSsl = false;
								m.FtpClientModel.EncryptionMode = TREncryptionMode.NONE;
							}
						}
					}

					NotifyPropertyChanged("Port");
					// UseSsl and EncryptionModeId are raised again because the loop above may have
					// changed them.
					OnPropertyChanged(nameof(UseSsl));
					OnPropertyChanged(nameof(EncryptionModeId));
				}
			}
		}

		public bool? UseSsl
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.FtpClientModel.UseSsl = (bool)value;
				}

				OnPropertyChanged(nameof(UseSsl));
			}
		}

		public bool? ValidateChain
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.FtpClientModel.ValidateChain = (bool)value;
				}

				OnPropertyChanged(nameof(ValidateChain));
			}
		}

		public string User
		{
			get { return Common(m => m.FtpClientModel.User); }
			set
			{
				foreach (var model in models)
				{
					model.FtpClientModel.User = value;
				}

				NotifyPropertyChanged("User");
			}
		}

		public string Pswd
		{
			get { return Common(m => m.FtpClientModel.Pswd); }
			set
			{
				foreach (var model in models)
				{
					model.FtpClientModel.Pswd = value;
				}

				NotifyPropertyChanged("Pswd");
			}
		}

		public string Path
		{
			set
			{
				foreach (var model in models)
				{
					// The chosen file path is stored as each host's ClientCertificate.
					model.FtpClientModel.ClientCertificate = value;
				}

				NotifyPropertyChanged("Path");
			}
		}

		public int? EncryptionModeId
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.FtpClientModel.EncryptionMode = (TREncryptionMode)value;
				}

				OnPropertyChanged(nameof(EncryptionModeId));
			}
		}

		public bool? IsDataConnectionEncryption
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.FtpClientModel.IsDataConnectionEncryption = (bool)value;
				}

				OnPropertyChanged(nameof(IsDataConnectionEncryption));
			}
		}

		public bool? IsPlainTextEncryption
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.FtpClientModel.IsPlainTextEncryption = (bool)value;
				}

				OnPropertyChanged(nameof(IsPlainTextEncryption));
			}
		}

		public bool DisplayTagCommand
		{
			get { return false; }
		}

		public override async Task TestAsync(HostModel m, OnProgressDelegate pc)
		{
			// Passes the single host and the progress callback through to MainViewModel for the
			// FTP test.
			await MainViewModel.Instance.TestFtp(m, pc);
		}

		#region IDataError
		/// <summary>
		/// Only User and Pswd are checked: for each, the first non-empty message from the hosts'
		/// FtpClientModel indexers is returned, and every other column reports no error.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				if (columnName == "User")
				{
					return UserError();
				}
				else if (columnName == "Pswd")
				{
					return PswdError();
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Runs base validation first and then requires credentials; the first failure stops the
		/// chain.
		/// </summary>
		public override bool Validate()
		{
			if (!base.Validate())
			{
				return false;
			}

			if (!IsUserValue())
			{
				return false;
			}

			if (!IsPswdValid())
			{
				return false;
			}

			return true;
		}

		private bool IsUserValue()
		{
			// A null Enabled, meaning the hosts disagree, counts as enabled, so credentials are
			// still required. Because User comes from Common, hosts with different user names also
			// fail here.
			if (Enabled == null || (bool)Enabled == true)
			{
				return !string.IsNullOrEmpty(User);
			}

			return true;
		}

		private string UserError()
		{
			foreach (var m in models)
			{
				var value = m.FtpClientModel["User"];

				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
			}

			return null;
		}

		private bool IsPswdValid()
		{
			if (Enabled == null || (bool)Enabled == true)
			{
				return !string.IsNullOrEmpty(Pswd);
			}

			return true;
		}

		private string PswdError()
		{
			foreach (var m in models)
			{
				var value = m.FtpClientModel["Pswd"];

				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
			}

			return null;
		}
		#endregion
	}
}
