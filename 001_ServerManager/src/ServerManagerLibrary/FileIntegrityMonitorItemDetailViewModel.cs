/*
 * Builds the detail tables for one file integrity result, showing either its baseline snapshot or
 * its current state depending on the flag passed in. The constructor fills DataTableVM with one
 * row per attribute that has a value. When the matching permission list exists, it also fills
 * PermissionVM with one row per access rule. DisplayPermissions checks the same list the
 * constructor used, so it is true exactly when PermissionVM was built.
 */
using System;
using System.Collections.Generic;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class FileIntegrityMonitorItemDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept so that DisplayPermissions can test the same permission list the constructor chose.
        /// </summary>
        readonly FileIntegrityMonitorItemResultModel rm;
        readonly bool isBaseLine;

        /// <summary>
        /// DataTableVM is set in both branches of the constructor. PermissionVM stays null when the
        /// chosen permission list is null.
        /// </summary>
        public DataTableViewModel DataTableVM { get; private set; }
        public DataTableViewModel PermissionVM { get; private set; }

        public bool DisplayPermissions
        {
            get
            {
                return isBaseLine ? rm.BaselineAccessPermissions != null : rm.AccessPermissions != null;
            }
        }

        public FileIntegrityMonitorItemDetailViewModel(FileIntegrityMonitorItemResultModel rm, bool isBaseLine)
        {
            this.rm = rm;
            this.isBaseLine = isBaseLine;

            // The baseline table has an attribute column and a value column, with no status icon
            // column.
            if (isBaseLine)
            {
                var table = new DataTableEx(Resources.TEMPLATE_FLE_INTEGRITY_MONITOR_BASELINE_TITLE);
                table.AddColumn(Resources.ATTRIBUTE, DataTableDataTypes.STRING);
                table.AddColumn(Resources.ATTRIBUTE, DataTableDataTypes.STRING);

                // Each attribute row is added only when the baseline holds a value, so an absent
                // attribute produces no row rather than an empty one.
                if (rm.BaselineAt.HasValue)
                {
                    table.AddRow(Resources.DATE_TIME, rm.BaselineAt.Value);
                }

                if (rm.BaselineCreated.HasValue)
                {
                    table.AddRow(Resources.TEMPLATE_FILE_INTEGRITY_CREATED, rm.BaselineCreated);
                }

                if (rm.BaselineModified.HasValue)
                {
                    table.AddRow(Resources.TEMPLATE_FILE_INTEGRITY_MODIFIED, rm.BaselineModified);
                }

                if (rm.BaselineAccessed.HasValue)
                {
                    table.AddRow(Resources.TEMPLATE_FILE_INTEGRITY_ACCESSED, rm.BaselineAccessed);
                }

                if (rm.BaselineReadOnly.HasValue)
                {
                    table.AddRow(Resources.TEMPLATE_FILE_INTEGRITY_READONLY, rm.BaselineReadOnly);
                }

                if (rm.BaselineHidden.HasValue)
                {
                    table.AddRow(Resources.TEMPLATE_FILE_INTEGRITY_HIDDEN, rm.BaselineHidden);
                }

                if (rm.BaselineContentsHash != null)
                {
                    // The hash bytes are shown as a hex string.
                    table.AddRow(Resources.CONTENTS_HASH, rm.BaselineContentsHash.ToHexString(false));
                }

                if (rm.BaselineSize.HasValue)
                {
                    // Baseline size is shown as a byte count formatted by BinarySize.Format.
                    table.AddRow(Resources.TEMPLATE_FILE_INTEGRITY_SIZE, BinarySize.Format(rm.BaselineSize.GetValueOrDefault()));
                }
                
                if (rm.Contents.HasValue)
                {
                    table.AddRow(Resources.TEMPLATE_FILE_INTEGRITY_CONTENTS, null);
                }

                this.DataTableVM = new DataTableViewModel(table);

                if (rm.BaselineAccessPermissions != null)
                {
                    table = new DataTableEx(Resources.TEMPLATE_FILE_INTEGRITY_PERMISSIONS);
                    table.AddColumn(Resources.USER, DataTableDataTypes.STRING);
                    table.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_FLAGS, DataTableDataTypes.STRING);
                    table.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_ACCESS, DataTableDataTypes.STRING);
                    table.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_PERMISSIONS, DataTableDataTypes.STRING);

                    foreach (var ar in rm.BaselineAccessPermissions)
                    {
                        // Each rule's ToCells supplies one row, and its cells must line up with
                        // the four columns above.
                        table.AddRow(ar.ToCells());
                    }

                    this.PermissionVM = new DataTableViewModel(table);
                }
            }
            else
            {
                var table = new DataTableEx(Resources.TEMPLATE_FLE_INTEGRITY_MONITOR_CURRENT_TITLE);
                // The leading image column holds each row's status level, filled by BoolToLevel.
                // The date row passes null, so it has no icon.
                table.AddColumn("LEVEL_IMAGE", null, DataTableDataTypes.IMAGE_SOURCE, true);
                table.AddColumn(Resources.ATTRIBUTE, DataTableDataTypes.STRING);
                table.AddColumn(Resources.ATTRIBUTE, DataTableDataTypes.STRING);

                // Current rows follow the same rule as baseline rows and appear only when a value
                // is present, each with a level cell first.
                if (rm.CurrentAt.HasValue)
                {
                    table.AddRow(null, Resources.DATE_TIME, rm.CurrentAt);
                }

                if (rm.Created.HasValue)
                {
                    table.AddRow(BoolToLevel(rm, rm.IsCreatedTriggered), Resources.TEMPLATE_FILE_INTEGRITY_CREATED, rm.Created.ToString());
                }

                if (rm.Modified.HasValue)
                {
                    table.AddRow(BoolToLevel(rm, rm.IsModifiedTriggered), Resources.TEMPLATE_FILE_INTEGRITY_MODIFIED, rm.Modified.ToString());
                }

                if (rm.Accessed.HasValue)
                {
                    table.AddRow(BoolToLevel(rm, rm.IsAccessedTriggered), Resources.TEMPLATE_FILE_INTEGRITY_ACCESSED, rm.Accessed.ToString());
                }

                if (rm.ReadOnly.HasValue)
                {
                    table.AddRow(BoolToLevel(rm, rm.IsReadOnlyTriggered), Resources.TEMPLATE_FILE_INTEGRITY_READONLY, rm.ReadOnly.ToString());
                }

                if (rm.Hidden.HasValue)
                {
                    table.AddRow(BoolToLevel(rm, rm.IsHiddenTriggered), Resources.TEMPLATE_FILE_INTEGRITY_HIDDEN, rm.Hidden.ToString());
                }

                if (rm.ContentsHash != null)
                {
                    table.AddRow(BoolToLevel(rm, rm.IsContentsHashTriggered), Resources.CONTENTS_HASH, rm.ContentsHash.ToHexString(false));
                }

                if (rm.Size.HasValue)
                {
                    // Current size is formatted with ToFileSystemString, unlike the baseline size,
                    // which uses BinarySize.Format.
                    table.AddRow(BoolToLevel(rm, rm.IsSizeTriggered), Resources.TEMPLATE_FILE_INTEGRITY_SIZE, rm.Size.Value.ToFileSystemString());
                }

                if (rm.Contents.HasValue)
                {
                    table.AddRow(BoolToLevel(rm, rm.IsContentsTriggered), Resources.TEMPLATE_FILE_INTEGRITY_CONTENTS, rm.Contents.Value.ToString());
                }

                this.DataTableVM = new DataTableViewModel(table);

                // This is the same four-column permission table as in the baseline branch, built
                // from the current access rules.
                if (rm.AccessPermissions != null)
                {
                    table = new DataTableEx(Resources.TEMPLATE_FILE_INTEGRITY_PERMISSIONS);
                    table.AddColumn(Resources.USER, DataTableDataTypes.STRING);
                    table.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_FLAGS, DataTableDataTypes.STRING);
                    table.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_ACCESS, DataTableDataTypes.STRING);
                    table.AddColumn(Resources.REPORT_ACCESS_PERMISSIONS_PERMISSIONS, DataTableDataTypes.STRING);

                    foreach (var ar in rm.AccessPermissions)
                    {
                        table.AddRow(ar.ToCells());
                    }

                    this.PermissionVM = new DataTableViewModel(table);
                }
            }
        }

        /// <summary>
        /// Maps a triggered flag to Level.ERROR and an untriggered one to null, so only rows whose
        /// check fired show an icon.
        /// </summary>
        Level? BoolToLevel(FileIntegrityMonitorItemResultModel m, bool value)
        {
            return value ? Level.ERROR : new Nullable<Level>();
        }
    }
}
