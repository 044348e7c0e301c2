/*
 * Shared options tab for TCP server monitor templates, editing one model or many at once. The
 * write-only setters push a value to every model and ignore null, and the port and SSL settings
 * keep each other in step around each model's plain and SSL default ports. Validation requires a
 * selected host, and requires a user name and password only when RequireUserName is set. Test
 * checks these, runs the base host test against the selected host, and after a success offers to
 * assign that host to the template.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
	public abstract class BaseTcpServerTemplateProperitesTabItemViewModel<T> :
			BaseTemplateProperitesTabItemViewModel<T>,
			IBaseTcpServerTemplateProperitesTabItemViewModel,
			ITemplateTestPropertiesViewModel
		where T : BaseTcpServerMonitorModel
	{
		public BaseTcpServerTemplateProperitesTabItemViewModel(ITemplateViewModel parentVM,
			TemplateModel templateModel,
			T model) :
				base(Resources.OPTIONS, parentVM, templateModel, model)
		{
		}

		public BaseTcpServerTemplateProperitesTabItemViewModel(ITemplateViewModel parentVM,
			List<TemplateModel> templateModels,
			List<T> models) :
				base(Resources.OPTIONS, parentVM, templateModels, models)
		{
		}

		public override void InitializationComplete()
		{
			// Runs only once. After the base creates SelectHostVM, the first host already assigned
			// to the template is preselected.
			if (!Initialized)
			{
				base.InitializationComplete();
				if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
				{
					SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
				}
			}
		}

		public override bool DisplayHost
		{
			get
			{
				return false;
			}
		}

		public ushort? Port
		{
			set
			{
				if (value == null)
				{
					return;
				}
				foreach (var model in Models)
				{
					if (model.Port != value)
					{
						model.Port = value.Value;
						// Only the two default ports change UseSsl; any other port leaves it as it
						// was.
						if (model.Port == model.DEFAULT_SSL_PORT)
						{
							model.UseSsl = true;
						}
						if (model.Port == model.DEFAULT_PORT)
						{
							model.UseSsl = false;
						}
					}
				}
				OnPropertyChanged(nameof(Port));
				OnPropertyChanged(nameof(UseSsl));
			}
		}

		public bool? UseSsl
		{
			set
			{
				if (value == null)
				{
					return;
				}
				foreach (var model in Models)
				{
					if (model.UseSsl != value.Value)
					{
						model.UseSsl = value.Value;
						// Switching SSL moves a port between the plain and SSL defaults, but a
						// custom port is kept.
						if (model.UseSsl && model.Port == model.DEFAULT_PORT)
						{
							model.Port = model.DEFAULT_SSL_PORT;
						}
						if (!model.UseSsl && model.Port == model.DEFAULT_SSL_PORT)
						{
							model.Port = model.DEFAULT_PORT;
						}
					}
				}
				OnPropertyChanged(nameof(UseSsl));
				NotifyPropertyChanged(nameof(Port));
			}
		}

		public bool? ValidateChain
		{
			set
			{
				if (value == null)
				{
					return;
				}
				foreach (var model in Models)
				{
					model.ValidateChain = value.Value;
				}
				OnPropertyChanged(nameof(ValidateChain));
			}
		}

		public string UserName
		{
			set
			{
				if (value == null)
				{
					return;
				}
				foreach (var model in Models)
				{
					if (model.UserName != value)
					{
						model.UserName = value;
					}
				}
				OnPropertyChanged(nameof(UserName));
			}
		}

		public bool RequireUserName { get; set; } = true;

		public string Pswd
		{
			set
			{
				if (value == null)
				{
					return;
				}
				foreach (var model in Models)
				{
					if (model.Pswd != value)
					{
						model.Pswd = value;
					}
				}
				OnPropertyChanged(nameof(Pswd));
			}
		}

		public override bool Validate()
		{
			// Returns false at the first model whose user name or password fails. With
			// RequireUserName off, every model passes.
			foreach (var model in Models)
			{
				if (RequireUserName && !model.IsUserNameValid())
				{
					return false;
				}
				if (RequireUserName && !model.IsPswdValid())
				{
					return false;
				}
			}
			return true;
		}

		public override string this[string columnName]
		{
			get
			{
				// With RequireUserName off, the credential fields show no error. SelectHostVM gets
				// the host check, and every other property goes to each model's own validation
				// through the base indexer.
				if (!RequireUserName)
				{
					if (columnName == nameof(UserName))
					{
						return null;
					}
					if (columnName == nameof(Pswd))
					{
						return null;
					}
				}
				if (columnName == nameof(SelectHostVM))
				{
					return ValidateHost();
				}
				return base[columnName];
			}
		}

		public bool IHostValid()
		{
			return SelectHostVM != null && SelectHostVM.SelectedModel != null;
		}

		private string ValidateHost()
		{
			if (IHostValid())
			{
				return null;
			}
			return Resources.VALIDATION_ERROR_HOST;
		}

		public async override Task Test()
		{
			// Unlike the base Test, this always requires a selected host, flags SelectHostVM as
			// invalid when none is chosen, and leaves the template name out of the assignment
			// prompt. Validation and host errors are thrown and then shown through
			// DisplayException.
			try
			{
				if (IParentVM.IIsWaitingForResultVM.IsWaitingForResult)
				{
					return;
				}
				if (!Validate())
				{
					throw new Exception(Resources.VALIDATION_ERRORS);
				}
				var hostModel = SelectHostVM.SelectedModel;
				if (hostModel == null)
				{
					RaiseErrorsChanged(this, nameof(SelectHostVM));
					throw new Exception(Resources.VALIDATION_ERROR_HOST);
				}

				{
					// The parent's busy flag is set for the whole test and cleared in finally. A
					// test started while the flag is set returns at once.
					IParentVM.IIsWaitingForResultVM.IsWaitingForResult = true;
					try
					{
						if (await Test(hostModel))
						{
							var iModel = ISelectHostsVM.SelectHostsVM.Model;
							if (iModel != null)
							{
								if (!iModel.ContainsId(hostModel.Id))
								{
									if (Commands.AskQuestionWithKvps.Invoke(Resources.PROMPT_ASSIGN_HOST_TO_TEMPLATE,
															 new Dictionary<string, object>
															 {
																{ Resources.HOST, hostModel},
															 }))
									{
										ISelectHostsVM.SelectHostsVM.Add(
																new HostViewModel(
																	null, hostModel, false));
									}
								}
							}
						}
					}
					finally
					{
						IParentVM.IIsWaitingForResultVM.IsWaitingForResult = false;
					}
				}
			}
			catch (Exception ex)
			{
				Commands.DisplayException.Invoke(ex);
			}
		}
	}
}
