/*
 * Collects distinct host names and lays them out as rows of four for a table. Add only records a
 * name. The rows change when Refesh runs, which sorts the names and replaces RowVMs in one call.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class HostsTableHeaderViewModel : BaseViewModel
    {
        /// <summary>
        /// Keyed by each model's ToString text, so two models with the same text count once.
        /// </summary>
        private readonly HashSet<string> hosts = new HashSet<string>();
        public MyObservableCollection<HostsTableRowViewModel> RowVMs { get; private set; }= new MyObservableCollection<HostsTableRowViewModel>();

        public void Add(HostModel hostModel)
        {
            var hostString = hostModel.ToString();

            if (!hosts.Contains(hostString))
            {
                hosts.Add(hostString);
            }
        }

        /// <summary>
        /// Empties only the rows; collected names stay, and Count still reports them.
        /// </summary>
        public void Clear()
        {
            RowVMs.Clear();
        }

        public void Refesh()
        {
            var rows = new List<HostsTableRowViewModel>();

            var hostsList = new List<string>(hosts);

            hostsList.Sort((a, b) => string.Compare(a.ToString(), b.ToString()));

            HostsTableRowViewModel row = null;

            for (var i = 0; i < hostsList.Count; i++)
            {
                // The column is i % 4. Six names give one full row, then a second row with Host1
                // and Host2 set and Host3 and Host4 null.
                if (i % 4 == 0)
                {
                    row = new HostsTableRowViewModel()
                    {
                        Host1 = hostsList[i]
                    };
                }
                else if (i % 4 == 1)
                {
                    row.Host2 = hostsList[i];
                }
                else if (i % 4 == 2)
                {
                    row.Host3 = hostsList[i];
                }
                else if (i % 4 == 3)
                {
                    row.Host4 = hostsList[i];
                    rows.Add(row);
                    row = null;
                }
            }

            // Adds the last, partly filled row.
            if (row != null)
            {
                rows.Add(row);
            }

            RowVMs.ReplaceRange(rows);
        }

        public int Count
        {
            get { return hosts.Count; }
        }
    }
}
