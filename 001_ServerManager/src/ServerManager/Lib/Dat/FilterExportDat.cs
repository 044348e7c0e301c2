using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Groups;
using ServerManager.Lib.IO;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// A file of exported filters, for moving filters between installations: the header, then the
    /// filters as a FiltersDat record. Importing puts them into the chosen filter group; a name
    /// already in use is overwritten or the filter is renamed, as the user picks.
    /// </summary>
    public class FilterExportDat : BaseDat
    {
        private const byte VERSION_1 = 1;

        private FiltersDat filtersDat;

        /// <summary>
        /// Reads an export file.
        /// </summary>
        public FilterExportDat(Dats dats, string fullPath)
            : base(dats, fullPath, false, false, true)
        {
        }

        /// <summary>
        /// An export of the given filters, saved to fullPath.
        /// </summary>
        public FilterExportDat(Dats dats, List<FilterCfg> filterCfgs, string fullPath)
            : base(dats)
        {
            filtersDat = new FiltersDat(dats.FiltersDat);
            List<uint> ids = new List<uint>();
            foreach (FilterCfg filterCfg in filterCfgs)
            {
                ids.Add(filterCfg.Id);
            }
            foreach (FilterCfg filterCfg in filtersDat.Items)
            {
                if (!ids.Contains(filterCfg.Id))
                {
                    filtersDat.DeleteItem(filterCfg.Id, false);
                }
            }
            fileName = fullPath;
            isNew = true;
        }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.FilterExportDat; }
        }

        public List<FilterCfg> Items
        {
            get { return filtersDat == null ? new List<FilterCfg>() : filtersDat.Items; }
        }

        protected override void SerializeIn(BinaryReader br)
        {
            filtersDat = new FiltersDat(dats, null, br);
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            filtersDat.SerializeToPacket(bw);
        }

        /// <summary>
        /// Asks where to save and writes the export; nothing happens when the user cancels.
        /// </summary>
        public static void Export(Dats dats, List<FilterCfg> filterCfgs, string name)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "Filter files (*.dat)|*.dat|All files (*.*)|*.*";
                sfd.InitialDirectory = UserPreferencesDat.ExportDatPath;
                sfd.FileName = CBFile.ReplaceReservedCharacters(name) + ".dat";
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                new FilterExportDat(dats, filterCfgs, sfd.FileName).Save();
            }
        }

        /// <summary>
        /// Adds the exported filters to the group of the given node (the root when there is none).
        /// When a name is already in use the user picks overwrite or rename; cancel imports nothing.
        /// </summary>
        public void Import(FilterGroupTreeNode filterGroupTreeNode)
        {
            uint groupId = filterGroupTreeNode == null ? 0 : filterGroupTreeNode.Cfg.Id;
            List<FilterCfg> imported = Items;

            bool overwrite = false;
            foreach (FilterCfg filterCfg in imported)
            {
                if (dats.FiltersDat.Contains(filterCfg.Name))
                {
                    using (FilterImportOptionsForm form = new FilterImportOptionsForm())
                    {
                        if (form.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        overwrite = form.Overwrite;
                    }
                    break;
                }
            }

            foreach (FilterCfg filterCfg in imported)
            {
                // A copy is a new filter, renamed when its name is in use.
                FilterCfg copy = new FilterCfg(dats, filterCfg, true);
                if (overwrite)
                {
                    copy.Name = filterCfg.Name;
                }
                copy.GroupAssignmentsCfg.Clear();
                copy.GroupAssignmentsCfg.AddId(groupId);
                dats.FiltersDat.SetItem(copy, false);
            }
            dats.FiltersDat.Save();
        }
    }
}
