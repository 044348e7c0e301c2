/*
 * Stores results of collection-style monitors in a history file and answers key- or date-filtered
 * queries over it. Writes go through Append, which routes collection results to the Append
 * overload below before handing them to the inherited writer. Each query opens the file, walks it
 * record by record with the subclass's ReadResult, casts every record to
 * BaseCollectionMonitorResultItem and filters by key. The reader's encoding follows
 * dataProviderCfg.Unicode, so it has to match the encoding the records were written with.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.History.FileSystem {
	public abstract class BaseCollectionMonitorHistoryFileSystem : HistoryFileSystem, ICollectionMonitorHistory {
		public BaseCollectionMonitorHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Append(BaseResult result) {
			if (result is BaseCollectionMonitorResult)
				Append(result as BaseCollectionMonitorResult);
			else
				base.Append(result);
		}

		/// <summary>
		/// A result with a null or empty Items list is stored as its CreateCopy() output; one with
		/// items is stored as it is.
		/// </summary>
		void Append(BaseCollectionMonitorResult result) {
			if (result.Items == null || result.Items.Count == 0) {
				base.Append(result.CreateCopy());
			} else {
				base.Append(result);
			}
		}

		/// <summary>
		/// Does nothing here; subclasses override it to turn one line of log text into a record and
		/// append it.
		/// </summary>
		public virtual void Log(string netName, MonitorStates monitorState, string message) {
		}

		#region IHistory Members

		/// <summary>
		/// Keeps only valid records whose Key equals key, ignoring case. A missing file gives an
		/// empty list.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetHistory(string key) {
			List<BaseCollectionMonitorResultItem> list = new List<BaseCollectionMonitorResultItem>();
			if (File.Exists(fileName)) {
				using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None)) {
					BinaryReader br = new BinaryReader(fs, dataProviderCfg.Unicode ? Encoding.Unicode : Encoding.UTF8);
					// Each ReadResult call has to consume exactly one record, or the loop loses
					// its place in the file.
					while (fs.Position < fs.Length) {
						BaseCollectionMonitorResultItem item = (BaseCollectionMonitorResultItem)ReadResult(br);
						if (item.IsDataValid) {
							if (string.Compare(item.Key, key, true) == 0) {
								list.Add(item);
							}
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Unlike the other queries, records with a null or empty Key also match, and IsDataValid
		/// is not checked.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetHistory(string netName, bool hideInfoResults, int maxRowCount) {
			List<BaseCollectionMonitorResultItem> list = new List<BaseCollectionMonitorResultItem>();
			if (File.Exists(fileName)) {
				using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None)) {
					BinaryReader br = new BinaryReader(fs, dataProviderCfg.Unicode ? Encoding.Unicode : Encoding.UTF8);
					while (fs.Position < fs.Length) {
						BaseCollectionMonitorResultItem item = (BaseCollectionMonitorResultItem)ReadResult(br);
						// With hideInfoResults set, only states above OK are kept.
						if (!hideInfoResults || item.MonitorState > MonitorStates.OK) {
							if (string.Compare(item.Key, netName, true) == 0 || string.IsNullOrEmpty(item.Key)) {
								list.Add(item);
							}
						}
					}
				}
			}
			// Keeps the last maxRowCount matches in file order: with 10 matches and maxRowCount 3,
			// RemoveRange(0, 7) leaves the final 3. A value of -1 means no limit, and 0 leaves the
			// list empty.
			if (maxRowCount > -1 && list.Count > maxRowCount) {
				list.RemoveRange(0, list.Count - maxRowCount);
			}
			return list;
		}

		/// <summary>
		/// Keeps valid records whose StartTime passes dtCfg.IsMatch and whose Key equals netName,
		/// ignoring case.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetRange(string netName, DateCriteriaCfg dtCfg) {
			List<BaseCollectionMonitorResultItem> list = new List<BaseCollectionMonitorResultItem>();
			if (File.Exists(fileName)) {
				using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None)) {
					BinaryReader br = new BinaryReader(fs, dataProviderCfg.Unicode ? Encoding.Unicode : Encoding.UTF8);
					while (fs.Position < fs.Length) {
						BaseCollectionMonitorResultItem item = (BaseCollectionMonitorResultItem)ReadResult(br);
						if (item.IsDataValid) {
							if (dtCfg.IsMatch(item.StartTime)) {
								if (string.Compare(item.Key, netName, true) == 0) {
									list.Add(item);
								}
							}
						}
					}
				}
			}
			return list;
		}
		#endregion
	}
}
