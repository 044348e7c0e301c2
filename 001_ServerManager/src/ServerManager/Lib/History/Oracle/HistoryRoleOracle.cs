/*
 * Prepares and inspects the shared Oracle schema that per-entity history tables depend on.
 * Initialize creates, when missing, a sequence and then an index table for monitors, reports and
 * auto configurators, and reports each creation to the client observer under the given command id.
 * GetTablesToUpdate builds a history object for every host/template pair, auto configurator and
 * report, and lists the columns and widths that each history table should have.
 */
using System.Collections.Generic;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.History.Oracle
{
	public class HistoryRoleOracle : OracleBase
	{
		private OracleDataProviderCfg cfg;

		public HistoryRoleOracle(OracleDataProviderCfg cfg)
			: base(cfg)
		{
			this.cfg = cfg;
		}

		/// <summary>
		/// Each sequence is created before its index table; every step checks for existence first,
		/// so running Initialize again creates only what is missing.
		/// </summary>
		public override void Initialize(ushort commandId, IClientObserver observer)
		{
            CreateMonitorsTableSequence(commandId, observer);
            CreateMonitorsTable(commandId, observer);
            CreateReportsTableSequence(commandId, observer);
            CreateReportsTable(commandId, observer);
            CreateAutoConfigsTableSequence(commandId, observer);
            CreateAutoConfigsTable(commandId, observer);
		}

		private void CreateMonitorsTableSequence(ushort commandId, IClientObserver observer)
		{
			// Any identity result other than 1 is taken to mean the sequence is absent.
			if (ExecuteQueryIdentity(OracleResources.QUERY_SEQUENCE_EXISTS_INDEX_M) != 1)
			{
				observer.RequestSent(commandId, "Creating monitor index table sequence...");
				Execute(OracleResources.CREATE_SEQUENCE_M_INDEX);
			}
		}

		private void CreateMonitorsTable(ushort commandId, IClientObserver observer)
		{
			if (!TableExists(OracleResources.TABLE_NAME_INDEX_M))
			{
				observer.RequestSent(commandId, string.Format("Creating '{0}' table...", OracleResources.TABLE_NAME_INDEX_M));
				Execute(OracleResources.CREATE_TABLE_INDEX_M);
			}
		}

        private void CreateReportsTableSequence(ushort commandId, IClientObserver observer)
        {
            if (ExecuteQueryIdentity(OracleResources.QUERY_SEQUENCE_EXISTS_INDEX_RPT) != 1)
            {
                observer.RequestSent(commandId, "Creating report index table sequence...");
                Execute(OracleResources.CREATE_SEQUENCE_RPT_INDEX);
            }
        }

        private void CreateReportsTable(ushort commandId, IClientObserver observer)
        {
            if (!TableExists(OracleResources.TABLE_NAME_INDEX_RPT))
            {
                observer.RequestSent(commandId, string.Format("Creating '{0}' table...", OracleResources.TABLE_NAME_INDEX_RPT));
                Execute(OracleResources.CREATE_TABLE_INDEX_RPT);
            }
        }

        private void CreateAutoConfigsTableSequence(ushort commandId, IClientObserver observer)
        {
            if (ExecuteQueryIdentity(OracleResources.QUERY_SEQUENCE_EXISTS_INDEX_AC) != 1)
            {
                observer.RequestSent(commandId, "Creating auto config index table sequence...");
                Execute(OracleResources.CREATE_SEQUENCE_AC_INDEX);
            }
        }

        private void CreateAutoConfigsTable(ushort commandId, IClientObserver observer)
        {
            if (!TableExists(OracleResources.TABLE_NAME_INDEX_AC))
            {
                observer.RequestSent(commandId, string.Format("Creating '{0}' table...", OracleResources.TABLE_NAME_INDEX_AC));
                Execute(OracleResources.CREATE_TABLE_INDEX_AC);
            }
        }

		/// <summary>
		/// Status checks are passed straight to the configuration object.
		/// </summary>
		public bool IsAlive()
		{
			return cfg.IsAlive();
		}

		public bool GetStatus(out string message)
		{
			return cfg.GetStatus(out message);
		}

		/// <summary>
		/// Building each HistoryOracle opens a connection and inserts an index row for any entity
		/// that lacks one, so listing the tables also registers them. Hosts and templates are
		/// crossed: 3 hosts and 4 templates give 12 history objects and at least 12 entries.
		/// </summary>
		public List<TableColumnToAlter> GetTablesToUpdate()
		{
			List<TableColumnToAlter> tables = new List<TableColumnToAlter>();

			foreach (Hosts.HostCfg host in cfg.DataProviderCfg.Dats.HostsDat.Items)
			{
				foreach (Templates.TemplateCfg template in cfg.DataProviderCfg.Dats.TemplatesDat.Items)
				{
					HostTemplateContainer c = new HostTemplateContainer(host, template);
					// The cast throws if the factory returns another IHistory type; the observer
					// is null, which matters only if Append or Import is later called on this
					// object.
					HistoryOracle h = (HistoryOracle)HistoryFactory.Create(cfg.DataProviderCfg, c, null);
					tables.Add(new TableColumnToAlter(h.TableName, "message", 1024));
					// Collection monitor histories get a second entry, for a key column of width
					// 260.
					BaseCollectionMonitorHistoryOracle b = h as BaseCollectionMonitorHistoryOracle;
					if (b != null)
					{
						tables.Add(new TableColumnToAlter(b.TableName, "key", 260));
					}
				}
			}

			// Auto configurators and reports go through the constructors directly rather than the
			// factory.
			foreach (AutoConfigs.AutoConfigCfg autoConfig in cfg.DataProviderCfg.Dats.AutoConfigsDat.Items)
			{
				HistoryOracle h = new HistoryOracle(cfg, autoConfig, null);
				tables.Add(new TableColumnToAlter(h.TableName, "message", 1024));
			}

			foreach (Reports.ReportCfg report in cfg.DataProviderCfg.Dats.ReportsDat.Items)
			{
				HistoryOracle h =  new HistoryOracle(cfg, report, null);
				tables.Add(new TableColumnToAlter(h.TableName, "message", 1024));
			}

			return tables;
		}
	}
}
