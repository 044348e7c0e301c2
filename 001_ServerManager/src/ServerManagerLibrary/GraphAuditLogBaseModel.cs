/*
 * Keeps the client id, tenant id and client secret together with three log item models (sign-ins,
 * audit logs and identity risk), and reads and writes them as a versioned binary record.
 * Subclasses choose the item type and supply three CreateItemModel factories: one by log type, one
 * reading from a stream and one copying an item. The constructors and SerializeIn use these
 * factories. The secret is written through Encrypt and decrypted on read, with LegacyDecrypt for
 * version 0 records. Dirty tracking, the generated name and the enabled-log lists all combine the
 * three items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ServerManagerLibrary {
	[Serializable]
	public abstract class GraphAuditLogBaseModel<T>: BaseModel where T : GraphAuditLogMonitorBaseItemModel {
		/// <summary>
		/// Version 0 records hold the secret in the legacy encrypted form; version 1 records use
		/// the current form.
		/// </summary>
		private const byte VERSION_0= 0;
		private const byte VERSION_1= 1;

		private string clientId;
		private string tenantId;
		private string clientSecret;

		/// <summary>
		/// The three log items are always built, read and written in the order sign-ins, audit
		/// logs, identity risk.
		/// </summary>
		protected T signInsModel;
		protected T auditLogsModel;
		protected T identityRiskModel;

		/// <summary>
		/// Creates the three items through the subclass factory by log type; the credentials start
		/// null.
		/// </summary>
		public GraphAuditLogBaseModel() {
			this.signInsModel= this.CreateItemModel(GraphAuditLogTypes.SignIns);
			this.auditLogsModel= this.CreateItemModel(GraphAuditLogTypes.AuditLogs);
			this.identityRiskModel= this.CreateItemModel(GraphAuditLogTypes.IdentityRisk);
		}

		public GraphAuditLogBaseModel(BinaryReader br): base(br) {
		}

		/// <summary>
		/// Copies the credentials and builds each item through the subclass's copying factory.
		/// </summary>
		public GraphAuditLogBaseModel(GraphAuditLogBaseModel<T> model) {
			this.clientId= model.clientId;
			this.tenantId= model.tenantId;
			this.clientSecret= model.clientSecret;

			this.signInsModel= this.CreateItemModel(model.signInsModel);
			this.auditLogsModel= this.CreateItemModel(model.auditLogsModel);
			this.identityRiskModel= this.CreateItemModel(model.identityRiskModel);
		}

		protected abstract T CreateItemModel(GraphAuditLogTypes type);
		protected abstract T CreateItemModel(BinaryReader br);
		protected abstract T CreateItemModel(T model);

		/// <summary>
		/// Builds a label from the names of the enabled items, in the order audit logs, sign-ins,
		/// identity risk. With audit logs named A and identity risk named R enabled, it returns
		/// "(A, R)"; with nothing enabled, it returns an empty string.
		/// </summary>
		public override string GenerateNameFromValues() {
			List<T> tempValues= new List<T>();

			if(this.auditLogsModel.Enabled) {
				tempValues.Add(this.auditLogsModel);
			}
			if(this.signInsModel.Enabled) {
				tempValues.Add(this.signInsModel);
			}
			if(this.identityRiskModel.Enabled) { 
				tempValues.Add(this.identityRiskModel);
			}

			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < tempValues.Count; i++) {
				if(i == 0) {
					sb.Append("(");
				} else {
					sb.Append(", ");
				}
				sb.Append(tempValues[i].Name);
				// Closes the parenthesis after the last entry, so a single entry gives "(A)".
				if(i + 1 == tempValues.Count) {
					sb.Append(")");
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Host label made of a fixed host path followed by the client id.
		/// </summary>
		public string Host {
			get { 
				return "graph.microsoft.com/" + this.clientId; 
			}
		}

		public string ClientId {
			get { return this.clientId; }
			set {
				if(this.clientId != value) { 
					this.clientId= value;
					this.isDirty= true;
				}
			}
		}

		public string TenantId {
			get { return this.tenantId; }
			set {
				if(this.tenantId != value) { 
					this.tenantId= value;
					this.isDirty= true;
				}
			}
		}

		public string ClientSecret {
			get { return this.clientSecret; }
			set {
				if(this.clientSecret != value) { 
					this.clientSecret= value;
					this.isDirty= true;
				}
			}
		}

		public T SignInsModel {
			get { return this.signInsModel; }
		}

		public T AuditLogsModel {
			get { return this.auditLogsModel; }
		}

		public T IdentityRiskModel {
			get { return this.identityRiskModel; }
		}

		/// <summary>
		/// Returns a new list on each call, holding the enabled items in the order sign-ins, audit
		/// logs, identity risk.
		/// </summary>
		public List<T> ItemModels {
			get {
				List<T> retval= new List<T>();

				if(this.SignInsModel.Enabled) {
					retval.Add(this.SignInsModel);
				}

				if(this.AuditLogsModel.Enabled) {
					retval.Add(this.AuditLogsModel);
				}

				if(this.IdentityRiskModel.Enabled) {
					retval.Add(this.IdentityRiskModel);
				}

				return retval;
			}
		}

		/// <summary>
		/// Looks for an exact name match, and only among enabled items.
		/// </summary>
		public bool ContainsLog(string name) {
			foreach(T itemModel in this.ItemModels) {
				if(itemModel.Name == name) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True when this model or any of its three items is dirty.
		/// </summary>
		public override bool IsDirty {
			get { 
				if(this.isDirty) {
					return true;
				}

				if(this.signInsModel.IsDirty) {
					return true;
				}

				if(this.auditLogsModel.IsDirty) {
					return true;
				}

				if(this.identityRiskModel.IsDirty) {
					return true;
				}

				return false;
			}

			// Clearing also clears the three items; setting true marks only this model.
			set {
				if(!value) {
					this.signInsModel.IsDirty= false;
					this.auditLogsModel.IsDirty= false;
					this.identityRiskModel.IsDirty= false;
				}

				base.IsDirty= value;
			}
		}

		/// <summary>
		/// Resource texts of the enabled logs, sorted and joined with ", "; empty when none is
		/// enabled.
		/// </summary>
		public string Logs {
			get {
				List<string> resources= new List<string>();

				if(this.signInsModel.Enabled) {
					resources.Add(Resources.TEMPLATE_GRAPH_AUDIT_LOG_SIGNINS);
				}

				if(this.auditLogsModel.Enabled) {
					resources.Add(Resources.TEMPLATE_GRAPH_AUDIT_LOG_AUDIT);
				}

				if(this.identityRiskModel.Enabled) {
					resources.Add(Resources.TEMPLATE_GRAPH_AUDIT_LOG_IDENTITY_RISK);
				}

				return String.Join(", ", resources.OrderBy(i => i));
			}
		}

		/// <summary>
		/// Field order must match SerializeOut: the credentials first, then the three items. A
		/// version above 1 throws VersionException.
		/// </summary>
		public override void SerializeIn(BinaryReader br) {
			base.SerializeIn(br);

			int version= br.ReadByte();
			if(version < VERSION_0 || version > VERSION_1) {
				throw new VersionException(this, version);
			}

			this.clientId= br.ReadString();
			this.tenantId= br.ReadString();
			// Only version 0 secrets need LegacyDecrypt; saving again writes the secret through
			// Encrypt under version 1.
			if(version <= VERSION_0) {
				this.clientSecret= CryptographyCommands.LegacyDecrypt(br.ReadString());
			} else {
				this.clientSecret= CryptographyCommands.Decrypt(br.ReadString());
			}

			this.signInsModel= this.CreateItemModel(br);
			this.auditLogsModel= this.CreateItemModel(br);
			this.identityRiskModel= this.CreateItemModel(br);
		}

		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			bw.WriteString(this.clientId);
			bw.WriteString(this.tenantId);
			bw.WriteString(CryptographyCommands.Encrypt(this.clientSecret));

			this.signInsModel.SerializeOut(bw);
			this.auditLogsModel.SerializeOut(bw);
			this.identityRiskModel.SerializeOut(bw);
		}

		#region FormValidation Interface

		/// <summary>
		/// Returns an error text for ClientId, TenantId or ClientSecret when the value is null or
		/// empty, and null for valid values or any other name.
		/// </summary>
		public override string this[string columnName] {
			get {
				switch(columnName) {
					case "ClientId":
						return this.ValidateClientId();
					case "TenantId":
						return this.ValidateTenantId();
					case "ClientSecret":
						return this.ValidateClientSecret();
					default:
						return null;
				}
			}
		}

		public string ValidateClientId() {
			if(!this.IsClientIdValid()) {
				return Resources.VALIDATION_ERROR_CLIENT_ID;
			}

			return null;
		}

		public bool IsClientIdValid() {
			return !String.IsNullOrEmpty(this.clientId);
		}

		public string ValidateTenantId() {
			if(!this.IsTenantIdValid()) {
				return Resources.VALIDATION_ERROR_TENANT_ID;
			}

			return null;
		}

		public bool IsTenantIdValid() {
			return !String.IsNullOrEmpty(this.tenantId);
		}

		public string ValidateClientSecret() {
			if(!this.IsClientSecretValid()) {
				return Resources.VALIDATION_ERROR_CLIENT_SECRET;
			}

			return null;
		}

		public bool IsClientSecretValid() {
			return !String.IsNullOrEmpty(this.clientSecret);
		}
		#endregion
	}
}
