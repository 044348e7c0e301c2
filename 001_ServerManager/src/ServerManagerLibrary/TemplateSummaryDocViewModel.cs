/*
 * Shows a live summary of one template's monitor status. There is a row for each host using the
 * template or, when a host's result is a collection, one row per result item. The constructor
 * wraps the template in a TemplateViewModel registered with MainViewModel and subscribes to
 * monitor-state, property and child add/delete events; Dispose undoes each of these. RefreshAsync
 * rebuilds the rows by requesting every host's status at once and passing each result to Refresh
 * as it arrives. Later state events and host additions reuse Refresh, while host deletions remove
 * rows directly. SaveAs exports the current rows through the shared DataTable.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Collections;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class TemplateSummaryDocViewModel : BaseSummaryDocViewModel, ISaveAs
    {
        #region VM

        TemplateViewModel VM { get; set; }

        #endregion VM

        #region PropertiesCommand

        public ICommand PropertiesCommand { get { return new Command( Edit ); } }

        #endregion PropertiesCommand

        #region StateKey

        /// <summary>
        /// Built from the class name and the template's Type, so documents for templates of the
        /// same type share one key.
        /// </summary>
        public override string StateKey { get { return string.Format( "{0}_{1}", GetType().Name, VM.Model.Type ); } }

        #endregion StateKey

        #region Constructors

        public TemplateSummaryDocViewModel( TemplateModel model ) : base()
        {
            // The wrapper is registered in MainViewModel's template list here and removed again in
            // Dispose.
            VM = new TemplateViewModel( null, model, false );
            MainViewModel.Instance.TemplateVMs.AddObjectViewModel( VM );

            Text = DetailTitle;
            IsMessagePreviewSupported = true;
            IsMessagePreviewEnabled = true;
            IsMessagePreviewOverridden = true;
            DataTable = model.GetSimpleDataTable();
            // Until Dispose detaches these handlers, MainViewModel and the template view model
            // hold references to this document.
            MainViewModel.Instance.MonitorStateUpdatedEvent += Instance_MonitorStateUpdatedEvent;
            VM.PropertyChanged += TemplateVM_PropertyChanged;
            VM.OnChildAdded += TemplateVM_OnChildCreated;
            VM.OnChildDeleted += TemplateVM_OnChildDeleted;
        }

        public override void InitializationComplete()
        {
            // Returns early once Initialized is set, so a repeat call does not start a second
            // refresh.
            if( Initialized ) return;

            base.InitializationComplete();
            RefreshAsync().FireAndForget();
        }

        public override void Dispose()
        {
            MainViewModel.Instance.MonitorStateUpdatedEvent -= Instance_MonitorStateUpdatedEvent;
            VM.PropertyChanged -= TemplateVM_PropertyChanged;
            VM.OnChildAdded -= TemplateVM_OnChildCreated;
            VM.OnChildDeleted -= TemplateVM_OnChildDeleted;

            MainViewModel.Instance.TemplateVMs.RemoveObjectViewModel( VM );
            base.Dispose();
        }

        #endregion Constructors

        #region ImageLargeStyle

        public override string ImageLargeStyle { get { return "TemplateDocumentStyle"; } }

        #endregion ImageLargeStyle

        #region DetailTitle

        public string DetailTitle { get { return string.Format( "{0} - {1}", VM.Name, Resources.TEMPLATE_SUMMARY_REPORT ); } }

        #endregion DetailTitle

        #region SaveAs

        public override void SaveAs( object sender )
        {
            Commands.SaveAs.Invoke( this as ISaveAs );
        }

        /// <summary>
        /// Uses the document's DataTable as scratch space. The rows are cleared, filled from the
        /// current row view models, saved, and then cleared again, so the table holds no rows
        /// afterwards. The group-by tag is written as a byte extended property, and TotalEntryCount
        /// equals the number of rows copied; three row view models give 3.
        /// </summary>
        public async Task<int> SaveAs( string fileName )
        {
            var dt = DataTable;
            dt.SetExtendedProperty( "SummaryReportGroupByTypes", ( byte )SummaryReportGroupByTypes.Host );
            dt.Rows.Clear();

            foreach( MonitorDataRowViewModel child in ItemVMs )
                dt.AddRow( child.Row );

            var pageCollectionModel = new PageCollectionModel() 
            { 
                Name = VM.Name, 
                PageType = LogViewerPageTypes.None, 
                TotalEntryCount = dt.Rows.Count
            };

            int result = await MainViewModel.Instance.SaveAs( dt, pageCollectionModel, fileName );
            dt.Rows.Clear();
            return result;
        }

        #endregion SaveAs

        void Instance_MonitorStateUpdatedEvent( uint[] keyIds, MonitorStatusModel status )
        {
            // State events carry exactly two ids, host first and then template. Any other shape is
            // ignored, as are events for other templates.
            if( keyIds == null || keyIds.Length != 2 ) return;

            uint hostId = keyIds[ 0 ];
            uint templateId = keyIds[ 1 ];

            if( templateId != VM.Id ) return;

            // Only the first row of the matching host triggers Refresh, which itself reconciles
            // every row of that host, so the loop stops there.
            foreach( MonitorDataRowViewModel child in ItemVMs )
            {
                if( child.HostVM.Id != hostId ) continue;
                Refresh( child.HostVM, status );
                return;
            }
        }

        void TemplateVM_OnChildCreated( HostViewModel hostVM )
        {
            GetStatus( hostVM ).FireAndForget();
        }

        void TemplateVM_OnChildDeleted( HostViewModel hostVM )
        {
            // Matching rows are collected first and removed afterwards, because changing a
            // collection while enumerating it invalidates the enumerator.
            if( ItemVMs == null ) return;

            List<MonitorDataRowViewModel> existingModels = new List<MonitorDataRowViewModel>();
            foreach( MonitorDataRowViewModel child in ItemVMs )
                if( child.HostVM.Id == hostVM.Id ) existingModels.Add( child );
            ItemVMs.RemoveRange( existingModels );
        }

        void TemplateVM_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Only Text changes rebuild the title from VM.Name and re-announce Text and
            // DetailTitle.
            if( e.PropertyName != "Text" ) return;

            Text = DetailTitle;
            NotifyPropertyChanged( "Text" );
            NotifyPropertyChanged( "DetailTitle" );
        }

        protected override async Task RefreshAsync()
        {
            // IsWaitingForResult makes an overlapping call return at once. The finally block
            // resets it even when a status request throws.
            if( IsWaitingForResult ) return;
            IsWaitingForResult = true;

            try
            {
                // Rows are rebuilt from scratch, so hosts no longer under the template lose their
                // rows.
                ItemVMs.Clear();

                var taskDictionary = new Dictionary<Task<MonitorStatusModel>, HostViewModel>();
                var taskList = new List<Task<MonitorStatusModel>>();

                var childNodeModels = await MainViewModel.Instance.GetModels( VM.Model );

                foreach( var child in childNodeModels )
                {
                    // Only host nodes that already have a view model in MainViewModel.HostVMs get
                    // a status request; all others are skipped silently.
                    if( child.Type != NodeTypes.host ) continue;

                    HostViewModel childHostVM = MainViewModel.Instance.HostVMs.GetObjectViewModel( child.Id );
                    if( childHostVM == null ) continue;

                    // Gives the shared host view model a MonitorModel that pairs the host with
                    // this template before its status is requested.
                    childHostVM.MonitorModel = new MonitorModel( childHostVM.Model, VM.Model );
                    // Each status task is mapped back to its host, so results can be matched when
                    // tasks finish out of order.
                    taskDictionary.Add( MainViewModel.Instance.GetStatus( childHostVM ), childHostVM );
                }

                taskList.AddRange( taskDictionary.Keys );

                // Handles tasks in completion order, so a slow host does not hold back rows for
                // faster ones. Awaiting a faulted task rethrows, which ends the loop and skips
                // OnComplete. A null result adds no row.
                while( taskList.Count > 0 )
                {
                    Task<MonitorStatusModel> task = await Task.WhenAny( taskList );
                    taskList.Remove( task );

                    MonitorStatusModel statusResultModel = await task;
                    HostViewModel childHostVM = taskDictionary[ task ];

                    if( statusResultModel != null )
                        Refresh( childHostVM, statusResultModel );
                }

                OnComplete?.Invoke();
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        void Edit( object sender )
        {
            MainViewModel.Instance.ViewDoc( VM );
        }

        async Task GetStatus( HostViewModel hostVM )
        {
            // A status already held on the host view model is reused; only a missing status is
            // fetched.
            MonitorStatusModel statusModel = hostVM.Status != null ? hostVM.Status : await MainViewModel.Instance.GetStatus( hostVM );
            Refresh( hostVM, statusModel );
        }

        /// <summary>
        /// Reconciles one host's rows with a new status. For a collection result, a row of this
        /// host is dropped when it is a placeholder with no result model while items exist, or when
        /// its key, or its key and file name, no longer appear. Remaining rows are updated, and new
        /// rows are created for unseen items. For example, rows for keys A and B and a new
        /// collection holding B and C leave B updated, remove A and add C. A single result updates
        /// the rows and adds one host row if none exists.
        /// </summary>
        void Refresh( HostViewModel hostVM, MonitorStatusModel status )
        {
            if( status == null ) return;

            var resultCollectionModel = status.SResultModel.ResultModel as IResultModelCollection;
            if( resultCollectionModel != null ) //Template maintains a collection of results for a host
            {
                List<MonitorDataRowViewModel> childrenToRemove = null;
                foreach( MonitorDataRowViewModel child in ItemVMs )
                {
                    if( child.HostVM.Id != hostVM.Id ) continue;

                    if( child.ResultModel == null )
                    {
                        if( resultCollectionModel.ResultItems.Length != 0 )
                        {
                            if( childrenToRemove == null )
                                childrenToRemove = new List<MonitorDataRowViewModel>();
                            childrenToRemove.Add( child );
                        }
                    }
                    else if( !string.IsNullOrEmpty( child.ResultModel.FileName ) &&
                             resultCollectionModel.GetResultItemModel( child.ResultModel.Key, child.ResultModel.FileName ) == null )
                    {
                        if( childrenToRemove == null )
                            childrenToRemove = new List<MonitorDataRowViewModel>();
                        childrenToRemove.Add( child );
                    }
                    else if( !string.IsNullOrEmpty( child.ResultModel.Key ) &&
                             resultCollectionModel.GetResultItemModel( child.ResultModel.Key ) == null )
                    {
                        if( childrenToRemove == null )
                            childrenToRemove = new List<MonitorDataRowViewModel>();
                        childrenToRemove.Add( child );
                    }
                }

                if( childrenToRemove != null )
                    ItemVMs.RemoveRange( childrenToRemove );

                // Every row, not only this host's, receives the update together with the host and
                // template ids.
                foreach( MonitorDataRowViewModel child in ItemVMs )
                    child.OnMonitorStateUpdated( hostVM.Id, VM.Id, status );

                //For each of the results - create a new child row
                List<MonitorDataRowViewModel> childrenToAdd = null;
                foreach( SResultModel resultModel in resultCollectionModel.ResultItems )
                {
                    // File results are matched by key and file name, and key results by key alone.
                    // Items of any other result type get no row.
                    var fileResultModel = resultModel.ResultModel as BaseFileResultModel;
                    if( fileResultModel != null )
                    {
                        if( GetChild( hostVM, fileResultModel.Key, fileResultModel.FileName ) == null )
                        {
                            if( childrenToAdd == null )
                                childrenToAdd = new List<MonitorDataRowViewModel>();
                            childrenToAdd.Add( MonitorDataRowViewModel.Create( this, DataTable, hostVM, VM, status, fileResultModel, SummaryReportGroupByTypes.Template ) );
                        }
                    }
                    else
                    {
                        var keyResultModel = resultModel.ResultModel as BaseKeyResultModel;
                        if( keyResultModel != null )
                        {
                            if( GetChild( hostVM, keyResultModel.Key ) == null )
                            {
                                if( childrenToAdd == null )
                                    childrenToAdd = new List<MonitorDataRowViewModel>();
                                childrenToAdd.Add( MonitorDataRowViewModel.Create( this, DataTable, hostVM, VM, status, keyResultModel, SummaryReportGroupByTypes.Template ) );
                            }
                        }
                    }
                }

                if( childrenToAdd != null )
                    ItemVMs?.AddRange( childrenToAdd );
            }
            else
            {
                foreach( MonitorDataRowViewModel child in ItemVMs )
                    child.OnMonitorStateUpdated( hostVM.Id, VM.Id, status );

                List<MonitorDataRowViewModel> childrenToAdd = null;
                if( GetChild( hostVM ) == null )
                {
                    if( childrenToAdd == null )
                        childrenToAdd = new List<MonitorDataRowViewModel>();
                    childrenToAdd.Add( MonitorDataRowViewModel.Create( this, DataTable, hostVM, VM, status, status.SResultModel.ResultModel, SummaryReportGroupByTypes.Template ) );
                }

                if( childrenToAdd != null )
                    ItemVMs?.AddRange( childrenToAdd );
            }
        }

        /// <summary>
        /// Returns the first row for the host, whatever its key or file name.
        /// </summary>
        public MonitorDataRowViewModel GetChild( HostViewModel hostVM )
        {
            foreach( MonitorDataRowViewModel child in ItemVMs )
                if( child.HostVM.Id == hostVM.Id ) return child;
            return null;
        }
        
        public MonitorDataRowViewModel GetChild( HostViewModel hostVM, string key )
        {
            foreach( MonitorDataRowViewModel child in ItemVMs )
                if( child.HostVM.Id == hostVM.Id )
                {
                    // A null key and an empty key count as equal, so a row whose Key is null
                    // matches a lookup for "".
                    if( string.IsNullOrEmpty( child.Key ) && string.IsNullOrEmpty( key ) )
                        return child;
                    else if( child.Key == key ) return child;
                }
            return null;
        }

        public MonitorDataRowViewModel GetChild( HostViewModel hostVM, string key, string fileName )
        {
            foreach( MonitorDataRowViewModel child in ItemVMs )
                if( child.HostVM.Id == hostVM.Id )
                {
                    // Keys are matched with the same null-equals-empty rule, and then the file
                    // name is compared the same way.
                    if( ( string.IsNullOrEmpty( child.Key ) && string.IsNullOrEmpty( key ) ) || child.Key == key )
                    {
                        if( string.IsNullOrEmpty( child.FileName ) && string.IsNullOrEmpty( fileName ) )
                            return child;
                        else if( child.FileName == fileName ) return child;
                    }
                }
            return null;
        }
    }
}
