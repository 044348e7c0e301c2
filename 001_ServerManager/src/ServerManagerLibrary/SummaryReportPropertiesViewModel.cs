/*
 * Binds the summary report's properties dialog to a SummaryReportModel. It exposes the model's
 * column and filter flags as change-notifying properties, and a group-by choice that decides which
 * columns and whether the template options panel are shown. Template option view models are kept
 * in a dictionary keyed by template type. The constructor fills it from the option models already
 * stored on the report, and SelectedTemplateOptionsVM creates missing entries on demand, appending
 * the new option model to the report as a side effect. TemplateOptionsTypeId picks which entry
 * SelectedTemplateOptionsVM returns.
 */
using System;
using System.Collections.Generic;
using XPlatformShared;
using XPlatformShared.Collections;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class SummaryReportPropertiesViewModel : BaseReportTypeViewModel<SummaryReportModel>
    {
        #region HelpTopic

        public override string HelpTopic
        {
            get { return "Report Summary"; }
        }

        #endregion HelpTopic

        #region AvailableGroupByTypes

        /// <summary>
        /// Builds a new array on every read. The order Host, Template, TemplateType is the order in
        /// which the choices are offered.
        /// </summary>
        public PolymorphicType<SummaryReportGroupByTypes>[] AvailableGroupByTypes
        {
            get
            {
                return new PolymorphicType<SummaryReportGroupByTypes>[] 
                { 
                    new PolymorphicType<SummaryReportGroupByTypes>( SummaryReportGroupByTypes.Host, Resources.HOST ),
                    new PolymorphicType<SummaryReportGroupByTypes>( SummaryReportGroupByTypes.Template, Resources.TEMPLATE ),
                    new PolymorphicType<SummaryReportGroupByTypes>( SummaryReportGroupByTypes.TemplateType, Resources.TEMPLATE_TYPE )
                };
            }
        }

        #endregion AvailableGroupByTypes

        #region AvailableTemplateTypes

        public PolymorphicType<TemplateTypes>[] AvailableTemplateTypes { get { return TemplateFactory.AvailableTypes; } }

        #endregion AvailableTemplateTypes

        /// <summary>
        /// Holds one options view model per template type. The constructor seeds it from stored
        /// models, and SelectedTemplateOptionsVM adds to it lazily.
        /// </summary>
        readonly Dictionary<TemplateTypes, BaseSummaryReportTemplateOptionsViewModel> templateOptionsVMs = new Dictionary<TemplateTypes, BaseSummaryReportTemplateOptionsViewModel>();
        /// <summary>
        /// Set only through TemplateOptionsTypeId and read by SelectedTemplateOptionsVM to choose
        /// the dictionary entry. Until it is set, it holds the enum's default value.
        /// </summary>
        TemplateTypes selectedTemplateType;

        #region Constructors

        public SummaryReportPropertiesViewModel( ReportPropertiesDocViewModel vm, List<SummaryReportModel> models )
            : base( vm, models )
        {
            // If two stored models share a Type, only the first that yields a view model is kept.
            // A model for which the factory returns null gets no entry, so selecting that type
            // later makes SelectedTemplateOptionsVM try to create and append another model.
            foreach( var optionsModel in Model.TemplateOptionsModels )
            {
                var optionsVM = ReportFactory.CreateSummaryReportTemplateOptionsViewModel( optionsModel );
                if( optionsVM != null && !templateOptionsVMs.ContainsKey( optionsModel.Type ) )
                    templateOptionsVMs.Add( optionsModel.Type, optionsVM );
            }
        }

        #endregion Constructors

        #region DisplayHostColumn

        /// <summary>
        /// True for every grouping except Host. GroupByTypeId raises this property's change notice
        /// whenever the grouping changes.
        /// </summary>
        public bool DisplayHostColumn
        {
            get { return GroupBy != SummaryReportGroupByTypes.Host; }
        }

        #endregion DisplayHostColumn

        #region DisplayTemplateColumn

        /// <summary>
        /// True for every grouping except Template, and refreshed by GroupByTypeId in the same way
        /// as the host column.
        /// </summary>
        public bool DisplayTemplateColumn
        {
            get { return GroupBy != SummaryReportGroupByTypes.Template; }
        }

        #endregion DisplayTemplateColumn

        #region DisplayTemplateOptions

        /// <summary>
        /// Uses the same test as DisplayHostColumn, so the template options are shown for every
        /// grouping except Host.
        /// </summary>
        public bool DisplayTemplateOptions
        {
            get { return GroupBy != SummaryReportGroupByTypes.Host; }
        }

        #endregion DisplayTemplateOptions

        #region Execute

        /// <summary>
        /// Each flag property below follows one pattern: it writes through to the model and raises
        /// a change notice only when the value differs, so setting the same value again fires
        /// nothing.
        /// </summary>
        public bool Execute
        {
            get { return Model.Execute; }
            set
            {
                if( Model.Execute != value )
                {
                    Model.Execute = value;
                    OnPropertyChanged( "Execute" );
                }
            }
        }

        #endregion Execute

        #region HideInfoResults

        public bool HideInfoResults
        {
            get { return Model.HideInfoResults; }
            set
            {
                if( Model.HideInfoResults != value )
                {
                    Model.HideInfoResults = value;
                    OnPropertyChanged( "HideInfoResults" );
                }
            }
        }

        #endregion HideInfoResults

        #region HideErrorResults

        public bool HideErrorResults
        {
            get { return Model.HideErrorResults; }
            set
            {
                if( Model.HideErrorResults != value )
                {
                    Model.HideErrorResults = value;
                    OnPropertyChanged( "HideErrorResults" );
                }
            }
        }

        #endregion HideErrorResults

        #region GroupBy

        /// <summary>
        /// Read-only view of the grouping. Bindings change it through GroupByTypeId.
        /// </summary>
        public SummaryReportGroupByTypes GroupBy { get { return Model.GroupBy; } }

        public int GroupByTypeId
        {
            get { return ( int )Model.GroupBy; }
            set
            {
                // The incoming int is compared in full but narrowed through byte before becoming
                // the enum, so only its low eight bits are stored. For example, setting 257 while
                // the grouping is 1 still raises the notices and stores 1.
                if( ( int )Model.GroupBy != value )
                {
                    Model.GroupBy = ( SummaryReportGroupByTypes )( byte )value;
                    OnPropertyChanged( "GroupByTypeId" );
                    // The three Display properties are derived from GroupBy, so they are notified
                    // here or bound visibility would keep the old grouping.
                    NotifyPropertyChanged( "DisplayHostColumn" );
                    NotifyPropertyChanged( "DisplayTemplateColumn" );
                    NotifyPropertyChanged( "DisplayTemplateOptions" );
                }
            }
        }

        #endregion GroupBy

        #region StatusImage

        public bool StatusImage
        {
            get { return Model.StatusImage; }
            set
            {
                if( Model.StatusImage != value )
                {
                    Model.StatusImage = value;
                    OnPropertyChanged( "StatusImage" );
                }
            }
        }

        #endregion StatusImage

        #region Status

        public bool Status
        {
            get { return Model.Status; }
            set
            {
                if( Model.Status != value )
                {
                    Model.Status = value;
                    OnPropertyChanged( "Status" );
                }
            }
        }

        #endregion Status

        #region Host

        public bool Host
        {
            get { return Model.Host; }
            set
            {
                if( Model.Host != value )
                {
                    Model.Host = value;
                    OnPropertyChanged( "Host" );
                }
            }
        }

        #endregion Host

        #region Template

        public bool Template
        {
            get { return Model.Template; }
            set
            {
                if( Model.Template != value )
                {
                    Model.Template = value;
                    OnPropertyChanged( "Template" );
                }
            }
        }

        #endregion Template

        #region LastTime

        public bool LastTime
        {
            get { return Model.LastTime; }
            set
            {
                if( Model.LastTime != value )
                {
                    Model.LastTime = value;
                    OnPropertyChanged( "LastTime" );
                }
            }
        }

        #endregion LastTime

        #region IsRunning

        public bool IsRunning
        {
            get { return Model.IsRunning; }
            set
            {
                if( Model.IsRunning != value )
                {
                    Model.IsRunning = value;
                    OnPropertyChanged( "IsRunning" );
                }
            }
        }

        #endregion IsRunning

        #region Duration

        public bool Duration
        {
            get { return Model.Duration; }
            set
            {
                if( Model.Duration != value )
                {
                    Model.Duration = value;
                    OnPropertyChanged( "Duration" );
                }
            }
        }

        #endregion Duration

        #region NextTime

        public bool NextTime
        {
            get { return Model.NextTime; }
            set
            {
                if( Model.NextTime != value )
                {
                    Model.NextTime = value;
                    OnPropertyChanged( "NextTime" );
                }
            }
        }

        #endregion NextTime

        #region Message

        public bool Message
        {
            get { return Model.Message; }
            set
            {
                if( Model.Message != value )
                {
                    Model.Message = value;
                    OnPropertyChanged( "Message" );
                }
            }
        }

        #endregion Message

        #region TriggerMessage

        public bool TriggerMessage
        {
            get { return Model.TriggerMessage; }
            set
            {
                if( Model.TriggerMessage != value )
                {
                    Model.TriggerMessage = value;
                    OnPropertyChanged( "TriggerMessage" );
                }
            }
        }

        #endregion TriggerMessage

        #region TemplateOptionsType

        public int TemplateOptionsTypeId
        {
            get { return ( int )selectedTemplateType; }
            set
            {
                // Both the comparison and the stored value use ushort, so ids are taken modulo
                // 65536. A change raises a notice for SelectedTemplateOptionsVM, whose getter then
                // finds or creates the options for the new type.
                if( ( ushort )selectedTemplateType != ( ushort )value )
                {
                    selectedTemplateType = ( TemplateTypes )( ushort )value;
                    OnPropertyChanged( "TemplateOptionsTypeId" );
                    NotifyPropertyChanged( "SelectedTemplateOptionsVM" );
                }
            }
        }

        #endregion TemplateOptionsType

        #region SelectedTemplateOptionsVM

        /// <summary>
        /// Lookup with side effects. A cached entry is returned after InitializationComplete is
        /// called on it, and that call happens on every read. For a type with no entry, Unknown
        /// yields null. Otherwise the factory creates an option model, which is appended to
        /// Model.TemplateOptionsModels, and its view model is cached for later reads. If the
        /// factory returns no model, the getter returns null and the next read tries again.
        /// </summary>
        public BaseSummaryReportTemplateOptionsViewModel SelectedTemplateOptionsVM
        {
            get
            {
                if( templateOptionsVMs.ContainsKey( selectedTemplateType ) )
                {
                    var optionsVM = templateOptionsVMs[ selectedTemplateType ];
                    optionsVM.InitializationComplete();
                    return optionsVM;
                }

                // Unknown never gets an options model, so no dictionary entry is ever created for
                // it.
                if( selectedTemplateType == TemplateTypes.Unknown ) return null;
                var model = ReportFactory.CreateSummaryReportTemplateOptionsModel( selectedTemplateType );
                if( model != null )
                {
                    Model.TemplateOptionsModels.Add( model );
                    var vm = ReportFactory.CreateSummaryReportTemplateOptionsViewModel( model );
                    templateOptionsVMs.Add( selectedTemplateType, vm );
                    vm.InitializationComplete();
                    return vm;
                }

                return null;
            }
        }

        #endregion SelectedTemplateOptionsVM
    }
}
