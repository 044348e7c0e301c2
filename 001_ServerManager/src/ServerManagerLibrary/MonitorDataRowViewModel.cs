/*
 * Turns one host/template monitor result into a table row, where the static Create builds the
 * cells in the table's column order and tags the row with host and template ids. The constructor
 * records a key and a file name that identify which sub-result the row shows.
 * OnMonitorStateUpdated uses them to pick the matching result from a new status, rebuild the row
 * and swap in the result model. The detail, preview and menu properties read from that result
 * model, and the menu commands forward to the parent collection view model.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.Generic;

using ZalroTro;

using XPlatformShared.Interfaces;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class MonitorDataRowViewModel : DynamicDataRowViewModel
    {
        /// <summary>
        /// Holds the parent under its monitor-specific interface, which ViewHistory, ClearAlert,
        /// Execute, ExecuteVerbose and ResetState call.
        /// </summary>
        private IMonitorCollectionViewModel ParentExVM;
        /// <summary>
        /// Set once in the constructor and never changed; OnMonitorStateUpdated uses it to find
        /// this row's sub-result in later statuses.
        /// </summary>
        private string key;
        private string fileName;
        /// <summary>
        /// Passed to every rebuild of the row, so updated rows get the same cell layout as the
        /// first one.
        /// </summary>
        private SummaryReportGroupByTypes groupBy;

        public HostViewModel        HostVM        { get; private set; }
        public TemplateViewModel    TemplateVM    { get; private set; }
        public ResultModel          ResultModel   { get; protected set; }

        public static MonitorDataRowViewModel Create(IMonitorCollectionViewModel parentVM, DataTableEx DataTable, HostViewModel hostVM, TemplateViewModel templateVM, MonitorStatusModel status, ResultModel rm, SummaryReportGroupByTypes groupBy)
        {
            DataRowEx row = Create(DataTable, hostVM, templateVM, status, rm, groupBy);

            return new MonitorDataRowViewModel(parentVM, hostVM, templateVM, rm, DataTable.Columns, row, groupBy);
        }

        /// <summary>
        /// Cells go into a plain list, one per existing column, so the order of these checks sets
        /// where each value lands; a column missing from the table simply adds no cell.
        /// </summary>
        public static DataRowEx Create(DataTableEx DataTable, HostViewModel hostVM, TemplateViewModel templateVM, MonitorStatusModel status, ResultModel rm, SummaryReportGroupByTypes groupBy)
        {
            List<object> cells = new List<object>();

            // level image column
            if (DataTable.GetColumnFromKey("LEVEL_IMAGE") != null)
                cells.Add(rm.State.ToLevel());

            // running
            if (DataTable.GetColumnFromKey("RUNNING") != null)
                cells.Add(status.IsRunning);

            // status
            if (DataTable.GetColumnFromKey("STATUS") != null)
            {
                // While the monitor runs, the status cell shows the RUNNING text instead of the
                // last result state.
                if (status.IsRunning)
                    cells.Add(Resources.RUNNING);
                else
                    cells.Add(rm.State.ToString());
            }

            // host 
            if (DataTable.GetColumnFromKey("HOST") != null)
                cells.Add(hostVM.Host.ToString());

            // template
            if (DataTable.GetColumnFromKey("TEMPLATE") != null)
                cells.Add(templateVM.Name);

            // Cells supplied by the template's type model are added for every grouping except
            // Host.
            if (groupBy != SummaryReportGroupByTypes.Host)
            {
                // template specific
                foreach (object o in templateVM.Model.TypeModel.GetCells(DataTable, rm))
                    cells.Add(o);
            }

            // time column
            if (DataTable.GetColumnFromKey("TIME") != null)
                cells.Add(status.LastTime);

            // duration column
            if (DataTable.GetColumnFromKey("DURATION") != null)
                cells.Add(rm.Duration);

            // next time
            if (DataTable.GetColumnFromKey("NEXT_TIME") != null)
                cells.Add(status.NextTime);

            // message column
            if (DataTable.GetColumnFromKey("MESSAGE") != null)
                cells.Add(rm.DisplayMessage);

            // trigger message column
            if (DataTable.GetColumnFromKey("TRIGGER_MESSAGE") != null)
                cells.Add(rm.TriggerMessage);

            DataRowEx row = new DataRowEx(DataTable, cells);

            // The ids are stored on the row itself so the row can be matched back to its host and
            // template.
            row.SetExtendedProperty("HostId", hostVM.Id);
            row.SetExtendedProperty("TemplateId", templateVM.Id);

            return row;
        }

        public MonitorDataRowViewModel(IMonitorCollectionViewModel parentVM, HostViewModel hostVM, TemplateViewModel templateVM, ResultModel resultModel, List<DataColumnEx> columnModels, DataRowEx row, SummaryReportGroupByTypes groupBy) : base(parentVM, columnModels, row)
        {
            this.ParentExVM = parentVM;
            this.groupBy = groupBy;

            this.HostVM = hostVM;
            this.TemplateVM = templateVM;
            this.ResultModel = resultModel;

            // A key-based result supplies the key directly; otherwise it is read from the KEY
            // cell, and it stays null if neither exists.
            BaseKeyResultModel bkrm = resultModel as BaseKeyResultModel;
            if (bkrm != null)
                key = bkrm.Key;
            else
            {
                DataColumnEx dataColumn = row.DataTable.GetColumnFromKey("KEY");
                if (dataColumn != null) key = row.Cells[dataColumn.Index] as string;
            }

            // The file name is found the same way, from a file-based result or else the PATH cell.
            BaseFileResultModel bfrm = resultModel as BaseFileResultModel;
            if (bfrm != null)
                fileName = bfrm.FileName;
            else
            {
                DataColumnEx dataColumn = row.DataTable.GetColumnFromKey("PATH");
                if (dataColumn != null) fileName = row.Cells[dataColumn.Index] as string;
            }

            // Runs after key and fileName are set, so both are available once the row is set.
            SetRow(row);
        }

        /// <summary>
        /// The old detail state is measured before the new model is assigned because PreviewMessage
        /// reads the current result model; the change event fires only when the state flips, and
        /// PreviewMessage is re-announced whenever details are shown afterwards.
        /// </summary>
        private void SetResultModel(ResultModel value)
        {
            bool eps = !String.IsNullOrEmpty(PreviewMessage) || IsChartEnabled;
            this.ResultModel = value;
            bool nps = DisplayRowDetails;

            if (eps != nps) FireDisplayRowDetailsChanged();
            if (nps == true) NotifyPropertyChanged("PreviewMessage");
        }

        /// <summary>
        /// Drops the host, template and result references before base disposal.
        /// </summary>
        public override void Dispose()
        {
            if (HostVM != null)
            {
                this.HostVM = null;
            }

            if (TemplateVM != null)
            {
                this.TemplateVM = null;
            }

            this.ResultModel = null;

            base.Dispose();
        }

        public string Key
        {
            get { return key; }
        }

        public string FileName
        {
            get { return fileName; }
        }

        public MonitorModel MonitorModel
        {
            // Built anew from the host and template models on each read.
            get { return new MonitorModel(HostVM.Model, TemplateVM.Model); }
        }

        // message
        public override string Message
        {
            get
            {
                // With no result model, the value falls back to the MESSAGE cell, and null is
                // returned if that column is absent.
                if (this.ResultModel == null)
                {
                    DataColumnEx dataColumn = Row.DataTable.GetColumnFromKey("MESSAGE");

                    if(dataColumn != null)
                        return Values[dataColumn.Index] as string;
                }
                else
                {
                    return this.ResultModel.DisplayMessage;
                }

                return null;
            }
        }

        // trigger message
        public string TriggerMessage
        {
            get
            {
                // Uses the same fallback as Message, reading the TRIGGER_MESSAGE cell.
                if (this.ResultModel == null)
                {
                    DataColumnEx dataColumn = Row.DataTable.GetColumnFromKey("TRIGGER_MESSAGE");
                    if (dataColumn != null) return Values[dataColumn.Index] as string;
                }
                else
                {
                    return this.ResultModel.TriggerMessage;
                }

                return null;
            }
        }

        public override string PreviewMessage
        {
            // Returns null when the parent turns previews off or the trigger message column
            // already shows text; otherwise returns the first line of the trigger message, e.g.
            // "Disk low\r\nC: 3%" gives "Disk low".
            get
            {
                ISelectedItemMessageViewModel icrvm = ParentVM as ISelectedItemMessageViewModel;
                if (icrvm != null && !icrvm.IsMessagePreviewEnabled) return null;

                if (IsMessageDetailEmpty() == false) return null;

                string rm = TriggerMessage;

                if (String.IsNullOrEmpty(rm)) return null;

                int i = rm.IndexOf("\r\n");
                // The i > 0 tests mean a message that starts with a line break is not cut at that
                // break.
                if (i > 0) rm = rm.Substring(0, i);

                i = rm.IndexOf("\n");
                if (i > 0) rm = rm.Substring(0, i);

                i = rm.IndexOf("\r");
                if (i > 0) rm = rm.Substring(0, i);

                // Overlong lines keep MAX_PREVIEW_LENGTH characters and get " ..." appended.
                if (rm.Length > MAX_PREVIEW_LENGTH)
                    rm = rm.Substring(0, MAX_PREVIEW_LENGTH) + " ...";

                return rm;
            }
        }  

        /// <summary>
        /// Returns false only when DisplayValues has a non-empty string under TRIGGER_MESSAGE.
        /// </summary>
        private bool IsMessageDetailEmpty()
        {
            if (DisplayValues.ContainsKey("TRIGGER_MESSAGE")
                && !String.IsNullOrEmpty(DisplayValues["TRIGGER_MESSAGE"] as string))
                return false;

            return true;
        }

        /// <summary>
        /// Ignores updates for other host/template pairs, then tries the sub-result matching key
        /// and file name, then key alone, and finally falls back to the whole status result; each
        /// path rebuilds the row before swapping the model.
        /// </summary>
        public void OnMonitorStateUpdated(uint hostId, uint templateId, MonitorStatusModel status)
        {
            if (HostVM.Id != hostId) return;
            if (TemplateVM.Id != templateId) return;

            // file result model
            if (FileName != null)
            {
                // If the status result is not a collection, the lookup is skipped and the later
                // fallbacks apply.
                IResultModelCollection arm = status.SResultModel.ResultModel as IResultModelCollection;

                if (arm != null)
                {
                    // Passes Key, which may be null when only a file name identifies the row.
                    SResultModel srm = arm.Get(Key, fileName);
                    if (srm != null)
                    {
                        SetRow(Create(Row.DataTable, HostVM, TemplateVM, status, srm.ResultModel, groupBy));
                        SetResultModel(srm.ResultModel);
                        return;
                    }
                }
            }

            // key result model
            if (Key != null)
            {
                IResultModelCollection arm = status.SResultModel.ResultModel as IResultModelCollection;

                if (arm != null)
                {
                    SResultModel srm = arm.Get(Key, null);
                    if (srm != null)
                    {
                        SetRow(Create(Row.DataTable, HostVM, TemplateVM, status, srm.ResultModel, groupBy));
                        SetResultModel(srm.ResultModel);
                        return;
                    }
                }
            }

            SetRow(Create(Row.DataTable, HostVM, TemplateVM, status, status.SResultModel.ResultModel, groupBy));
            SetResultModel(status.SResultModel.ResultModel);
        }

        /// <summary>
        /// The list is rebuilt on every read, and null entries are inserted between groups of
        /// items.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                List<MenuItemModel> items = new List<MenuItemModel>();

                // A template with id 0 gets only the Copy item.
                if (TemplateVM.Model.Id == 0)
                {
                    items.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(ParentVM.Copy), Resources.MENU_ITEM_COPY_SHORTCUT));
                    return new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>(items);
                }

                // Clearing the trigger is offered only when the level is above OK.
                if (Level > ResultState.OK)
                {
                    items.Add(new MenuItemModel(Resources.CLEAR + " " + Resources.TRIGGER, "VectorCheckBoxOutlineMenuItemStyle", new AsyncCommand(this.ClearAlert)));
                    items.Add(null);
                }

                items.Add(new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(ViewHistory)));
                items.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", new Command(HostVM.Properties)));
                items.Add(new MenuItemModel(Resources.TEMPLATE_PROPERTIES_TITLE, "VectorPencilMenuItemStyle", new Command(TemplateVM.Properties)));

                // Execute items appear only for templates that support scanning.
                if (TemplateVM.Model.SupportsScan)
                {
                    items.Add(null);
                    items.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle", new AsyncCommand(Execute)));
                    items.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle", new AsyncCommand(ExecuteVerbose)));                    
                }

                // Label and icon follow the template's current Enabled value, so the item toggles
                // it.
                items.Add(new MenuItemModel(TemplateVM.Enabled ? Resources.MENU_ITEM_DISABLE : Resources.MENU_ITEM_ENABLE, TemplateVM.Enabled ? "VectorStopMenuItemStyle" : "VectorPlayMenuItemStyle", new AsyncCommand(TemplateVM.EnableDisable)));
                items.Add(null);

                items.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(ParentVM.Copy), Resources.MENU_ITEM_COPY_SHORTCUT));

                items.Add(null);
                items.Add(new MenuItemModel(Resources.MENU_ITEM_RESET_STATE, null, new AsyncCommand(ResetState)));

                return new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>(items);
            }
        }

        /// <summary>
        /// This and the following commands only forward to the parent collection view model.
        /// </summary>
        public void ViewHistory(object sender)
        {
            ParentExVM.ViewHistory();
        }

        public Task ClearAlert()
        {
            return ParentExVM.ClearAlert();
        }      

        public Task Execute()
        {
            return ParentExVM.Execute();
        }

        public Task ExecuteVerbose()
        {
            return ParentExVM.ExecuteVerbose();
        }

        public Task ResetState()
        {
            return ParentExVM.ResetState();
        }
    }
}
