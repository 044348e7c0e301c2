/*
 * Builds the access-permissions report. For each configured directory it impersonates that host's
 * credentials, opens a WMI scope on the machine that holds the path, and walks the directory, and
 * optionally its files and subdirectories, reading each item's security descriptor through WMI.
 * Execute and ExecuteFromUI both run _Execute, which resets the shared records, users and path
 * fields before LocalRecurse calls IteratePermissions for each item. IteratePermissions filters
 * the ACEs and the owner, then hands them to ResourceDiscovered or OwnerDiscovered, which merge
 * them into records. For UNC paths the share's on-disk path is looked up once per configured
 * directory, and every scanned path is rewritten onto it; Execute then passes the finished records
 * to each completion action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security;
using System.Management;
//
using ServerManager.Lib.Actions;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Security;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
	//====================================================================================
	// CLASS: AccessPermissionsReportCfg
	//
	[Serializable]
	public class AccessPermissionsReportCfg : BaseDirectoriesReportCfg
	{
		/// <summary>
		/// Options that control filtering, which detail columns exist, recursion and owner
		/// handling; IsDirty also checks them.
		/// </summary>
		private AccessPermissionsOptionsCfg 		optionsCfg;
		/// <summary>
		/// When non-null, holds every user name already reported in this run, across all configured
		/// directories, so each name yields only its first ACE. The key comparison is the default
		/// ordinal, case-sensitive one.
		/// </summary>
		private Dictionary<string, string> 			users;
		/// <summary>
		/// The WMI scope for the host currently being scanned; it is replaced for each configured
		/// directory and is not serialized.
		/// </summary>
		[NonSerialized]
		private ManagementScope 					scope;
		/// <summary>
		/// remoteLocalPath is the on-disk folder behind the current share, found through
		/// Win32_Share. currentRemoteLocalPath is the translated path of the current head
		/// directory, and records use it as their path when DetailSubDirsAndFiles is off.
		/// </summary>
		private string 								remoteLocalPath, currentRemoteLocalPath;
		/// <summary>
		/// When true, LocalRecurse logs the full name of each directory it enters.
		/// </summary>
		private bool								logVerbose								= false;			
		//
		[NonSerialized]
		private List<AccessPermissionsReportItem> 	records 								= new List<AccessPermissionsReportItem>();
		//
		private const string NT_AUTHORITY_SYSTEM 			= "NT AUTHORITY\\SYSTEM";
		/// <summary>
		/// The account names are matched case-insensitively against the domain-qualified trustee
		/// name.
		/// </summary>
		private const string NT_SERVICE_TRUSTED_INSTALLER 	= "NT SERVICE\\TrustedInstaller";
		/// <summary>
		/// Matched against the trustee's domain alone, so every account in that domain is hidden.
		/// </summary>
		private const string BUILTIN						= "BUILTIN";
		//
		private const byte VERSION_1						= 1;
		
		//
		// ========================================================
		// CONSTRUCTORS
		//
		public AccessPermissionsReportCfg(ReportCfg reportCfg) : base(reportCfg)
		{
			// Goes through the OptionsCfg setter, which also marks the object dirty.
			SetDefaultValues();
			isNew			= true;
			isDirty		= true;
		}
		//
		public AccessPermissionsReportCfg(ReportCfg reportCfg, AccessPermissionsReportCfg cfg) : base(reportCfg, cfg)
		{
			this.optionsCfg		= cfg.OptionsCfg;	
		}	
		//
		public AccessPermissionsReportCfg(ReportCfg reportCfg, BinaryReader br) : base (reportCfg, br)
		{
			// The version byte sits right after the base data, the same order SerializeOut writes
			// it; 0 and any value above 1 are rejected before the options are read.
			byte version = br.ReadByte();
			if (version > VERSION_1 || version == 0x00) throw new Exception("AccessPermissionsReportCfg: Invalid version");
			//
			optionsCfg	= new AccessPermissionsOptionsCfg(br);
		}
		
		//
		// ========================================================
		// PROPERTIES
		//
		// --------------------------------------------------------
		public override ReportTypes Type 											{ get { return ReportTypes.AccessPermissions; } }
		/// <summary>
		/// A new definition instance is returned on each call.
		/// </summary>
		public override IReportDefinition Definition					{ get { return new AccessPermissionsDefinition();} }
		//
		public AccessPermissionsOptionsCfg OptionsCfg
		{
			get 									{ return optionsCfg; }
			// Replacing the options marks this configuration dirty, even when the new value equals
			// the old one.
			set										{ optionsCfg = value; isDirty = true; }
		}
		//
		public override bool IsDirty
		{
			get
			{
				// Unsaved option changes count as dirty even when the base data is clean.
				if (optionsCfg.IsDirty) return true;
				else return base.IsDirty;
			}
		}
		//
		// ========================================================
		// PUBLIC METHODS
		//
		// --------------------------------------------------------
		public override void SerializeOut(BinaryWriter bw)
		{
			// The write order is base data, then the version byte, then the options, which the
			// BinaryReader constructor reads back in the same order.
			base.SerializeOut(bw);
			//
			bw.Write(VERSION_1);
			//
			optionsCfg.SerializeOut(bw);
			//
			isNew		= false;
			// After a write this configuration is neither new nor dirty.
			isDirty		= false;
		}
		//
		// --------------------------------------------------------
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
			OptionsCfg = new AccessPermissionsOptionsCfg();
		}
		//
		// --------------------------------------------------------
		public override ReportResult Execute()
		{
			// Scan and cancellation exceptions are stored in result.Exception instead of
			// propagating to the caller.
			ReportResult result = new ReportResult();
			//
			try
			{
				// Only failures are logged in a scheduled run.
				logVerbose = false;						// We do not log every item scanned
				_Execute();
				//
				AccessPermissionsReportActionData apActionData = new AccessPermissionsReportActionData(this);
				// The action data receives the records list itself.
				apActionData.Items				= records;
				// -- Fire actions ----------------------------------
				foreach (UInt32 id in reportCfg.CompleteActionIdsCfg.Ids)
				{
					// Cancellation is checked between actions; the throw reaches the outer catch,
					// so the remaining actions are skipped and the exception lands in the result.
					if(signalStop) throw new Exception("Canceled");
					//	
					try
					{
						// One action-data object is reused, and only ActionId changes per action.
						apActionData.ActionId = id;
					
						// An id with no matching action returns null and is skipped silently.
						ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(id);
						//
						if (actionCfg != null)
							actionCfg.Execute(apActionData, reportCfg.Dats.CommonHtmlTemplatesDat.AccessPermissionsReport.FullPath, this);
					}
					catch (Exception rae)
					{
						// A failing action is only logged, and the loop goes on to the next id.
						Status(	ServerManager.Lib.Logging.Priority.Error, 
								string.Format(	"Unable to fire action.  Error: {0}",
												rae.Message));
					}
				}
			}
			catch (Exception ex)
			{
				// The result still comes back, with the exception attached.
				result.Exception = ex;
			}
			//
			return result;
		}
		//
		// --------------------------------------------------------
		public List<AccessPermissionsReportItem> ExecuteFromUI()
		{
			// This path has no catch, so a cancellation or a share lookup failure propagates to
			// the UI caller.
			logVerbose = true;									// We log every item scanned
			_Execute();
			//
			return records;
		}
		//
		// --------------------------------------------------------
		public List<string> ColumnHeaders
		{
			get
			{
				// The order must match AccessPermissionsReportItem.Columns: Path and User, then
				// Flags, Access and Permissions, each only when its option is on.
				List<string> temp = new List<string>();
				// -- Columns --------------------------------------
				temp.Add("Path");
				temp.Add("User");
				if (optionsCfg.AccessFlags) temp.Add("Flags");
				if (optionsCfg.AccessType) temp.Add("Access");
				if (optionsCfg.AccessMask) temp.Add("Permissions");
				//
				return temp;
			}
		}
		//
		// ========================================================
		// PRIVATE METHODS
		//
		// --------------------------------------------------------
		private void _Execute()
		{
			// Each run starts clean. The list returned by an earlier ExecuteFromUI call is this
			// same instance, so it is emptied as well.
			signalStop				= false;
			records.Clear();
			//
			users					= null;
			remoteLocalPath			= null;
			currentRemoteLocalPath	= null;
			//			
			ConfiguredDirectories.Clear();
			//
			if (!optionsCfg.AccessFlags && !optionsCfg.AccessMask && !optionsCfg.AccessType)
			{
				// With no detail column shown, each user is reported once per run. For example, if
				// a user appears on dirA and later on dirB, only the dirA ACE is recorded.
				users = new Dictionary<string,string>();	// Used for recursion of accessPermissions
			}
			else
			{
				// With any detail column shown, every ACE that passes the filters reaches
				// ResourceDiscovered.
				users	= null;								// Not used, because we show all users at each subdir level
			}
			//
			foreach (string accessPath in directoriesCfg.GetConfiguredDirectories())
			{
				// Cancellation is checked once per configured directory.
				if(signalStop) throw new Exception(CANCELED_MSG);
				//	
				ConfiguredDirectories.Add(accessPath);
				//	
				Share share = new Share(accessPath);
				//
				HostCfg hostCfg = reportCfg.Dats.HostsDat.GetItem(share.Server);
				//							
				Impersonation imp = new Impersonation(hostCfg);
				//
				using (imp)
				{
					// Get management interface. Note: get the manager from the machine that has the directory
					scope = WmiHelper.GetManagementScope(hostCfg);
					//
					// Off Windows a rooted path (/...) is this machine's own and is used as it is.
					if (!share.IsLocalDisk && !accessPath.StartsWith("/"))
					{
						// We need to get the local path of this remote shared directory.  This needs to be done once per access share.
						SetRemoteLocalPath(accessPath);
						// A null path means Win32_Share had no share of that name. The directory
						// is skipped, and continue still disposes the impersonation through using.
						if (remoteLocalPath == null)
						{
							Status(Lib.Logging.Priority.Notice, string.Format("Unable to find share.  Directory: {0}", accessPath));
							continue;
						}
					}
					//
					DirectoryInfo di = new DirectoryInfo(accessPath);
					//
					// There are two approaches -- 1. run the report against each sub item
					//                             2. run the report against the top-level directory.
					// 
					if (!optionsCfg.HideRoot)
					{
						// (2) --------------------------
						LocalRecurse(share, di, true);
					}
					else
					{
						// (1) --------------------------
						foreach (DirectoryInfo subDi in di.GetDirectories())
						{
							// In HideRoot mode the root's own permissions are never read. Each
							// immediate subdirectory is scanned as its own head, so without
							// DetailSubDirsAndFiles the records are grouped per subdirectory
							// rather than per configured directory.
							try
							{
								if(signalStop) throw new Exception(CANCELED_MSG);
								//
								LocalRecurse(share, subDi, true);
							}
							catch (Exception ex)
							{
								// A cancellation is rethrown so it reaches Execute rather than
								// being logged as a read failure.
								if(signalStop) throw;
								Status(	Lib.Logging.Priority.Notice,
										string.Format(	"Unable to read permissions.  Directory: {0}\\{1}  Error: {2}",
														di.FullName,
														subDi.Name,
														ex.Message));
							}
						}
					}
				}
			}
		}
		//
		// --------------------------------------------------------
		private void IteratePermissions(string host, string remoteLocalPath, bool isTopLevel)
		{
			// Holds the WMI request text for the error message; it stays null if the failure
			// happens before the request is built.
			string method = null;
			// Caches directory lookups for this one item only, because a new cache is made on
			// every call.
			Dictionary<string, bool> userHash = new Dictionary<string,bool>();
			//
			try
			{
				// Build full management path
				ManagementPath mgmtPath	= new ManagementPath();
				// The object path targets the host that owns the directory, in the standard WMI
				// namespace.
				mgmtPath.Server 		= host;
				mgmtPath.NamespacePath	= "root\\cimv2";
				//
				string tempRemoteLocalPath = remoteLocalPath.Replace("\\", "\\\\");
				//
				method					= string.Format("Win32_LogicalFileSecuritySetting.Path=\"{0}\"", tempRemoteLocalPath);
				// The backslashes were doubled for the WMI object-path key, for example C:\Data
				// becomes Win32_LogicalFileSecuritySetting.Path="C:\\Data".
				mgmtPath.RelativePath	= method;
				// Get the server object
				ManagementObject securitySetting	= new ManagementObject(mgmtPath);
				// Uses the scope opened under impersonation in _Execute for this host.
				securitySetting.Scope				= scope;
				// Execute the method
				ManagementBaseObject results	= securitySetting.InvokeMethod("GetSecurityDescriptor", null, null);
				//
				if ((UInt32)results.Properties["ReturnValue"].Value == 0)
				{
					// Reached only when GetSecurityDescriptor returned 0; any other return value
					// skips the item with no log entry.
					ManagementBaseObject secDesc 		= (ManagementBaseObject)results.Properties["Descriptor"].Value;
					// A null DACL throws, and the catch below logs it so the scan continues.
					ManagementBaseObject[] Dacl 		= (ManagementBaseObject[])secDesc.Properties["Dacl"].Value;
					//
					if (Dacl == null) throw (new Exception("Unable to get security descriptor."));
					//
					foreach (ManagementBaseObject thisDacl in Dacl)
					{
						ManagementBaseObject Trustee	= (ManagementBaseObject)thisDacl["Trustee"];
						string Name						= (string)Trustee.Properties["Name"].Value;
						string Domain					= (string)Trustee.Properties["Domain"].Value;
						AccessMask AccessMask			= (AccessMask)thisDacl["AccessMask"];
						AccessFlags AceFlags			= (AccessFlags)thisDacl["AceFlags"];
						AccessType AceType				= (AccessType)thisDacl["AceType"];
						//
						// Format display for this user with domain
						if (Domain != null && Domain.Length > 0)
							Name = string.Format("{0}\\{1}", Domain, Name);
					
						// Make sure name is valid
						if (!String.IsNullOrEmpty(Name))
						{
							// ------------------------------------------------------------
							// Check filters for specific user/domains
							//
							if(optionsCfg.HideSystemAccount && string.Compare(Name,		NT_AUTHORITY_SYSTEM,		true) == 0) continue;
							// These filters run before mask filtering, so hidden accounts never
							// create records.
							if(optionsCfg.HideInstallerServiceAccount && string.Compare(Name,		NT_SERVICE_TRUSTED_INSTALLER,		true) == 0) continue;
							if(optionsCfg.HideBuiltInAccounts && string.Compare(Domain,	BUILTIN,					true) == 0) continue;
							//
							AccessMask &= optionsCfg.AceMaskFilter;
							// The rights were ANDed with AceMaskFilter; if no bits survive, the
							// ACE is dropped. For example, a filter keeping only read bits drops
							// an ACE that grants only write.
							if ((UInt32)AccessMask == 0) continue;
							//
							if (false == optionsCfg.ValidateADUser || this.IsADUserValid(userHash, Name))
							{
								// When users is non-null, only the first ACE for each name in the
								// whole run is passed on.
								if (users == null) ResourceDiscovered(remoteLocalPath, Name, AccessMask, AceFlags, AceType, isTopLevel);
								else if (!users.ContainsKey(Name))
								{
									// The dictionary stores the name as both key and value; only
									// the key is used.
									users.Add(Name, Name);
									//
									ResourceDiscovered(remoteLocalPath, Name, AccessMask, AceFlags, AceType, isTopLevel);
								}
							}
						}
					}
					//
					ManagementBaseObject Owner;
					// The owner is handled after all ACEs, so it can mark a record those ACEs have
					// already created.
					string Name_Owner, Domain_Owner;
					
					// The owner is read even when IncludeOwner is off; only the use of it depends
					// on that option.
					Owner					= (ManagementBaseObject)secDesc.Properties["Owner"].Value;
					Name_Owner				= (string)Owner.Properties["Name"].Value;
					Domain_Owner			= (string)Owner.Properties["Domain"].Value;
					// The owner is domain-qualified the same way as the trustees.
					if (Domain_Owner != null && Domain_Owner.Length > 0)
						Name_Owner = string.Format("{0}\\{1}", Domain_Owner, Name_Owner);
					//
					// Make sure owner is valid
					if (optionsCfg.IncludeOwner && !String.IsNullOrEmpty(Name_Owner))
					{
						// ------------------------------------------------------------
						// Check filters for specific user/domains
						//
						if(optionsCfg.HideSystemAccount 			&& string.Compare(Name_Owner, NT_AUTHORITY_SYSTEM, true) 	== 0) return;
						// Nothing follows the owner block, so these returns skip only the owner.
						if(optionsCfg.HideInstallerServiceAccount 	&& string.Compare(Name_Owner, NT_SERVICE_TRUSTED_INSTALLER, true) == 0) return;
						if(optionsCfg.HideBuiltInAccounts 			&& string.Compare(Domain_Owner, BUILTIN, true) 				== 0) return;

						// The owner lookup shares this item's cache with the ACE checks, so a name
						// already resolved is not queried again.
						if (optionsCfg.ValidateADUser)
						{
							if (IsADUserValid(userHash, Name_Owner))
								OwnerDiscovered(remoteLocalPath, Name_Owner);
						}
						else
						{
							OwnerDiscovered(remoteLocalPath, Name_Owner);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// WMI failures are logged rather than thrown, so the recursion moves on to the
				// next item.
				if (method == null) method = "N/A";
				//
				this.Status(Lib.Logging.Priority.Error, string.Format(	"Unable to iterate rights.  Username: {0} WMI Request: {1}  Error: {2}",
															Environment.UserName,
															method,
															ex.Message));
			}
		}
		//
		// --------------------------------------------------------
		private void ResourceDiscovered(string path, 
										string user, 
										AccessMask accessMask, 
										AccessFlags aceFlags, 
										AccessType aceType, 
										bool isTopLevel)
		{
			// Decides whether the ACE merges into an existing record or adds a new one. With
			// DetailSubDirsAndFiles and Flags on, every ACE gets its own row. With Access on,
			// records merge on path, user and type. Otherwise they merge on path and user. Without
			// DetailSubDirsAndFiles they merge on the head path and user, so a whole tree
			// collapses to one row per user, with masks ORed.
			bool addNew = false;
			//
			if (optionsCfg.DetailSubDirsAndFiles)
			{
				if (optionsCfg.AccessFlags)
				{
					addNew = true;
				}
				else if (optionsCfg.AccessType)
				{
					// All comparisons are case-insensitive, and r.AceType is the record's Access
					// column text.
					IEnumerable<AccessPermissionsReportItem> items = records.Where(
																r => 
																	string.Compare(r.AceType, aceType.ToString(), true)	== 0 &&
																	string.Compare(r.Path, path, true) 						== 0 &&
																	string.Compare(r.User, user, true) 						== 0
																	);
					//
					if(items.Count() > 0)
						items.First().Update(aceFlags, aceType, accessMask);
					else
						addNew = true;
				}
				else
				{
					IEnumerable<AccessPermissionsReportItem> items = records.Where(
																		r =>
																			string.Compare(r.Path, path, true) == 0 &&
																			string.Compare(r.User, user, true) == 0
																		);
					//
					if(items.Count() > 0)
						items.First().Update(aceFlags, aceType, accessMask);
					else
						addNew = true;
				}
			}
			else
			{
				IEnumerable<AccessPermissionsReportItem> items = records.Where(
																	r => 
																		string.Compare(r.Path, currentRemoteLocalPath, true) == 0 &&
																		string.Compare(r.User, user, true) == 0
																	);
				//
				if(items.Count() > 0)
					items.First().Update(aceFlags, aceType, accessMask);
				else
					addNew = true;
			}
			//
			if (addNew)
			{
				// Without detail, a new record takes the head's path, which matches the key used
				// in the lookup above.
				if (!optionsCfg.DetailSubDirsAndFiles)
				{
					path = currentRemoteLocalPath;
				}
				//	
				AccessPermissionsReportItem rptItem = new AccessPermissionsReportItem(	path,
																						user,
																						this,
																						accessMask,
																						aceFlags,
																						aceType);
				// The new record's columns are fixed by the current options at construction.
				records.Add(rptItem);
			}
		}
		//
		// --------------------------------------------------------
		private void OwnerDiscovered(string path, string user)
		{
			// Marks a matching record as owner, or adds an owner-only record. The match uses path
			// and user (or the head path and user) and ignores type and flags.
			bool addNew = false;
			if (optionsCfg.DetailSubDirsAndFiles)
			{
				IEnumerable<AccessPermissionsReportItem> items = records.Where(
																	r =>
																		string.Compare(r.Path, path, true) == 0 &&
																		string.Compare(r.User, user, true) == 0
																	);
				if(items.Count() > 0) 
					items.First().IsOwner = true;
				else
					addNew = true;
			}
			else
			{
				IEnumerable<AccessPermissionsReportItem> items = records.Where(
																	r =>
																		string.Compare(r.Path, currentRemoteLocalPath, true) == 0 &&
																		string.Compare(r.User, user, true) == 0
																	);
				if(items.Count() > 0) 
					items.First().IsOwner = true;
				else
					addNew = true;
			}

			//
			if (addNew)
			{
				if (!optionsCfg.DetailSubDirsAndFiles)
				{
					path = currentRemoteLocalPath;
				}
				// The three-argument constructor builds the owner-only row.
				records.Add(new AccessPermissionsReportItem(	path, user, this));
			}
		}
		//
		// --------------------------------------------------------
		// Use this when the machine is local
		private void LocalRecurse(	Share share, DirectoryInfo di, bool isHead)
		{
			// Cancellation is checked on every directory. Reparse points below the head are
			// skipped so their targets are not followed; the head itself is scanned even if it is
			// one.
			if(signalStop) throw new Exception(CANCELED_MSG);
			//	
			if ((di.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint && isHead != true) return;	// Skip symlinks that are not in our realm.
			//
			try
			{
				// In verbose mode each directory is logged before its permissions are read.
				if (logVerbose) Status(Lib.Logging.Priority.Info, di.FullName);
				// --------------------------------------------------------
				string tempRemotePath = GetRemoteLocalPath(share, di.FullName);
				//
				if (isHead)
				{
					// Only the head sets this, so every item beneath it is grouped under the
					// head's path when detail is off.
					currentRemoteLocalPath = tempRemotePath;
				}
				//
				// --------------------------------------------------------
				// Get the security descriptor for the Directory.
				IteratePermissions(share.Server, tempRemotePath, isHead);
				// --------------------------------------------------------
				//
				// Get the files in the top directory.
				if (optionsCfg.IncludeFiles)
				{
					// Each file's own descriptor is read; files are never treated as heads.
					foreach (FileInfo fi in di.GetFiles())
					{
						if(signalStop) throw new Exception(CANCELED_MSG);
						//	
						try
						{
							// A file that no longer exists when it is reached is skipped.
							if (fi.Exists)
							{
								IteratePermissions(share.Server, GetRemoteLocalPath(share, fi.FullName), false);
							}
						}
						catch(Exception ex)
						{
							Status(	Lib.Logging.Priority.Notice,
									string.Format(	"Unable to read permissions.  Filename: {0}\\{1}  Error: {2}",
													di.FullName,
													fi.Name,
													ex.Message));
						}
					}
				}
				// --------------------------------------------------------
				if (optionsCfg.IncludeSubDirs)
				{
					// Recursion depth follows directory depth; a failure in one subdirectory is
					// logged, and its siblings are still scanned.
					foreach (DirectoryInfo diTarget in di.GetDirectories())
					{
						if(signalStop) throw new Exception(CANCELED_MSG);
						//	
						try
						{
							LocalRecurse(share, diTarget, false);
						}
						catch (Exception ex)
						{
							// A cancellation raised deeper in the tree passes through each level
							// unlogged.
							if(signalStop) throw;
							Status(	Lib.Logging.Priority.Notice,
									string.Format(	"Unable to read permissions.  Directory: {0}\\{1}  Error: {2}",
													di.FullName,
													diTarget.Name,
													ex.Message));
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Covers GetFiles and GetDirectories failures for this directory, such as denied
				// access; they are logged unless the run was cancelled.
				if(signalStop) throw;
				Status(	Lib.Logging.Priority.Notice,
						string.Format(	"Unable to read permissions.  Directory: {0}  Error: {1}",
										di.FullName,
										ex.Message));
			}
		}
		//	
		// --------------------------------------------------------
		private bool IsADUserValid(Dictionary<string, bool> userHash, string userName)
		{
			// The name is normalized by GetUserName, and the normalized form is the cache key.
			userName = DirectoryServicesHelper.GetUserName(userName);
			//
			if (userHash.ContainsKey(userName)) return userHash[userName];
			//
			bool isUser = DirectoryServicesHelper.IsUserAccount(reportCfg.Dats, userName);
			// Negative results are cached too, so each name is looked up at most once per item.
			userHash.Add(userName, isUser);
			//
			return isUser;
		}
		//
		// --------------------------------------------------------
		// This represents the share name on the server, NOT the local directory path on the drive.
		// ie. if shared name is x$\testAccounting then the local path is:
		//      C:\testAccounting
		private void SetRemoteLocalPath(string accessPath)
		{
			// Removes the double backslashes and splits on backslash. For example, \\srv\share\sub
			// becomes srv\share\sub, then srv, share and sub, so the share name is share.
			string trimmedServerPath		= accessPath.Replace("\\\\","");
			//
			string[] slots					= trimmedServerPath.Split('\\');
			//
			string shareName = slots[1];
			//	 
			string method					= string.Format("Select * from Win32_Share Where Name=\"{0}\"", shareName.Replace("\\", "\\\\").Replace("\"", "\\\""));
			// 
			try
			{
				// Get the server remote paths.
				SelectQuery sq				= new SelectQuery(method);
				// Backslashes and quotes in the share name were escaped for the WQL string
				// literal; the query runs on the current impersonated scope.
				ManagementObjectSearcher mos= new ManagementObjectSearcher(scope, sq);
				ManagementObjectCollection moc= mos.Get();
				//
				this.remoteLocalPath = null;
				foreach (ManagementObject mo in moc)
				{
					// Only the first matching share is used; if none matches, the value stays
					// null.
					this.remoteLocalPath = (string)mo["Path"];
					break;
				}
			} 
			catch (Exception ex)
			{
				// This is rethrown with the user and query attached. _Execute does not catch it,
				// so it ends the whole run.
				throw( new Exception(string.Format(	"WMI call failed.  Username: {0} Request: {1}  Error: {2}",
													Environment.UserName,
													method,
													ex.Message)));
			}
		}
		//
		// --------------------------------------------------------
		/*
			\\Server\Directory			-->			C:\Directory2
			\\SERVER\Directory2			-->			C:\Directory3
			\\server\drive (c)			->			c:\
		 */
		private string GetRemoteLocalPath(Share share, string path)
		{
			string temp;
			//
			if (share.IsLocalDisk || path.StartsWith("/"))
			{
				// Local disks and '/'-rooted paths are already on-machine paths and pass through
				// unchanged.
				temp = path;
			}
			else
			{
				// The share root is stripped and the share's local folder is prefixed. For
				// example, root \\srv\data, local D:\data and path \\srv\data\sub give
				// D:\data\sub. The doubled backslash that a local folder like C:\ produces is then
				// collapsed.
				temp = remoteLocalPath + path.Replace(share.Root.FullName, "");
				temp = temp.Replace("\\\\", "\\");
			}
			//
			return temp;
		}
	}
}
