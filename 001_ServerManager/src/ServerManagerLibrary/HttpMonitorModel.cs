/*
 * Configures a monitor that requests one document from a host over HTTP or HTTPS, with optional
 * warning and critical filters and a redirect switch. SetDefaultValues sets the root document and
 * new filters, and the port overrides return 80 and 443. IsDirty, Equals, Copy and serialization
 * each cover the base data plus the document, the redirect flag and both filter models. GetUrl
 * builds the request address, and GetProperties gathers the properties used by whichever filters
 * are enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
	/// <summary>Summary description for HttpMonitorModel.</summary>
	[Serializable]
	public class HttpMonitorModel : BaseTcpServerMonitorModel
	{
		#region Construction

		public HttpMonitorModel()
		{
		}

		public HttpMonitorModel(TemplateModel parent) : base(parent)
		{
			SetDefaultValues();
		}

		public HttpMonitorModel(TemplateModel parent, BinaryReader br) : base(parent, br)
		{
		}

		public HttpMonitorModel(TemplateModel parent, HttpMonitorModel model) : base(parent, model)
		{
			Copy(model);
		}

		/// <summary>
		/// Gives this model new FilterEnabledModel instances built from the source's filters rather
		/// than the same filter objects.
		/// </summary>
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			HttpMonitorModel itm = baseModel as HttpMonitorModel;
			if (itm != null)
			{
				this.document = itm.document;

				this.WarningFilterModel = new FilterEnabledModel(itm.WarningFilterModel);
				this.CriticalFilterModel = new FilterEnabledModel(itm.CriticalFilterModel);

				allowAutoRedirect = itm.allowAutoRedirect;
			}
		}

		/// <summary>
		/// Runs the base defaults first, then sets the root document, turns redirects off and
		/// creates new HTTP filters for both levels.
		/// </summary>
		protected override void SetDefaultValues()
		{
			base.SetDefaultValues();

			document = "/";
			allowAutoRedirect = false;

			WarningFilterModel = new FilterEnabledModel(FilterTypes.Http);
			CriticalFilterModel = new FilterEnabledModel(FilterTypes.Http);
		}

		#endregion Construction

		#region Constants

		public override UInt16 DEFAULT_PORT
		{
			get { return 80; }
		}

		public override UInt16 DEFAULT_SSL_PORT
		{
			get { return 443; }
		}

		#endregion Constants

		#region Properties

		#region Variables

		private string document;
		public string Document
		{
			get { return document; }
			set
			{
				if (document != value)
				{
					document = value;
					isDirty = true;
				}
			}
		}

		private bool allowAutoRedirect;

		public bool AllowAutoRedirect
		{
			get { return allowAutoRedirect; }
			set
			{
				if(allowAutoRedirect != value)
				{
					allowAutoRedirect = value;
					isDirty = true;
				}
			}
		}

		#endregion Variables

		#region Models

		public FilterEnabledModel WarningFilterModel { get; private set; }
		public FilterEnabledModel CriticalFilterModel { get; private set; }

		#endregion Models

		/// <summary>
		/// Dirty if the base flag or either filter is dirty; clearing resets both filters too,
		/// while setting true only touches the base flag.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty) return true;
				if (WarningFilterModel.IsDirty) return true;
				if (CriticalFilterModel.IsDirty) return true;

				return false;
			}

			set
			{
				base.IsDirty = value;

				if (!value)
				{
					WarningFilterModel.IsDirty = false;
					CriticalFilterModel.IsDirty = false;
				}
			}
		}

		#endregion Properties

		#region Type Info

		public override TemplateTypes Type
		{
			get { return TemplateTypes.HttpMonitor; }
		}

		public override TemplateSubTypes SubType
		{
			get { return TemplateSubTypes.HttpMonitor; }
		}

		public override ResultTypes ResultType
		{
			get { return ResultTypes.Monitor; }
		}

		public override string DisplayParentType
		{
			get { return DisplayType; }
		}

		public override string DisplayType
		{
			get { return Resources.TEMPLATE_HTTP_MONITOR; }
		}

		public override string Description
		{
			get { return Resources.TEMPLATE_HTTP_MONITOR_DESC; }
		}

		#endregion Type Info

		#region Type support

		public override bool SupportsScan
		{
			get { return true; }
		}

		public override bool SupportsRealTime
		{
			get { return false; }
		}

		public override bool SupportsReportExecution
		{
			get { return true; }
		}

		public override bool SupportsErrorRate
		{
			get { return true; }
		}

		public override bool SupportsWarningTrigger
		{
			get { return true; }
		}

		public override bool SupportsCriticalTrigger
		{
			get { return true; }
		}

		public override bool SupportsTest
		{
			get { return true; }
		}

		public override bool AutoSelectLocalHost
		{
			get { return false; }
		}

		#endregion Type support

		#region Methods

		#region Methods (Serialization)

		private const byte VERSION_0 = 0;
		private const byte VERSION_1 = 1;

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// Versions 0 and 1 are accepted; version 0 data has no redirect flag, so
			// allowAutoRedirect keeps whatever value it had before reading.
			int version = br.ReadByte();
			if (version < VERSION_0 || version > VERSION_1)
			{
				throw new VersionException(this, version);
			}
			document = br.ReadString();
			WarningFilterModel = new FilterEnabledModel(br);
			CriticalFilterModel = new FilterEnabledModel(br);

			if (version > VERSION_0)
			{
				allowAutoRedirect = br.ReadBoolean();
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			// Always writes version 1, so the output carries the trailing redirect flag.
			bw.Write(VERSION_1);
			bw.WriteString(document);
			WarningFilterModel.SerializeOut(bw);
			CriticalFilterModel.SerializeOut(bw);
			bw.Write(allowAutoRedirect);
		}

		#endregion Methods (Serialization)

		#region Methods (Equality)

		public override bool Equals(object obj)
		{
			// Base equality is checked first; the document, the redirect flag and both filters
			// must then match as well.
			if (!base.Equals(obj)) return false;

			HttpMonitorModel itm = obj as HttpMonitorModel;
			if (itm == null) return false;

			// Do comparison
			if (document != itm.document) return false;

			if (allowAutoRedirect != itm.allowAutoRedirect) return false;


			if (!WarningFilterModel.Equals(itm.WarningFilterModel)) return false;
			if (!CriticalFilterModel.Equals(itm.CriticalFilterModel)) return false;


			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion Methods (Equality)

		public string GetUrl(string host)
		{
			string document = this.document ?? "/";
			if (!document.StartsWith("/"))
			{
				document = "/" + document;
			}

			if (!UseSsl)
			{
				return string.Format("http://{0}:{1}{2}",
					host,
					Port,
					document);
			}
			return string.Format("https://{0}:{1}{2}", host, Port, document);
		}

		/// <summary>
		/// Returns null when neither filter is enabled, and one filter's own list when only that
		/// filter yields properties. Otherwise it returns a new list of the distinct properties
		/// from both, with the warning ones first.
		/// </summary>
		public List<string> GetProperties()
		{
			List<string> warningProps = null;
			if (WarningFilterModel.Enabled)
			{
				warningProps = WarningFilterModel.FilterModel.GetProperties();
			}
			List<string> criticalProps = null;
			if (CriticalFilterModel.Enabled)
			{
				criticalProps = CriticalFilterModel.FilterModel.GetProperties();
			}
			if (warningProps == null && criticalProps == null)
			{
				return null;
			}
			if (warningProps == null)
			{
				return criticalProps;
			}
			if (criticalProps == null)
			{
				return warningProps;
			}

			return warningProps.Union(criticalProps).ToList();
		}

		#endregion Methods
	}
}
