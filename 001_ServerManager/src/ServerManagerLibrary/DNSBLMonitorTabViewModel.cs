/*
 * Edits the DNS blacklist monitor options for one template or for many at once. The first
 * InitializationComplete call selects the first listed host. Every call either builds the
 * DnsZonesVM list editor over each model's DnsBls list or re-initializes the editor that already
 * exists. Changes inside that editor are raised again as DnsZonesVM changes so bindings refresh.
 * Validation errors come from the models, and the indexer reports the first model error it finds.
 */
using System;
using System.Collections.Generic;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class DNSBLMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<DNSBLMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template DNSBL Monitor"; }
        }

        public SelectStringListModelViewModel2 DnsZonesVM { get; private set; }

        public DNSBLMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, DNSBLMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public DNSBLMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<DNSBLMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        public override bool DisplayHost
        {
            get { return false; }
        }


        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                // Runs only on the first initialization. When no hosts are listed, the current
                // selection stays unchanged.
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
            }

            // The editor is built once and wraps each model's own StringListModel, so edits go
            // straight into the models. Later calls only re-run the editor's initialization.
            if (DnsZonesVM == null)
            {
                var dnsBls = new List<StringListModel>();
                foreach (DNSBLMonitorModel model in Models)
                    dnsBls.Add(model.DnsBls);
                DnsZonesVM = new SelectStringListModelViewModel2(dnsBls)
                {
                    LabelContent = Resources.TEMPLATE_DNSBL_LIST_LABEL,
                    QueryAvailableItems = AvailableItems,
                    QueryItemValid = IsDnsBlValid
                };
                NotifyPropertyChanged("DnsZonesVM");
                // Any change inside the editor is passed up as a DnsZonesVM change, so bindings on
                // that property read it again.
                DnsZonesVM.PropertyChanged += DnsZonesVM_PropertyChanged;
            }
            else
            {
                DnsZonesVM.InitializationComplete();
            }
        }

        void DnsZonesVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("DnsZonesVM");
        }

        System.Collections.ObjectModel.ObservableCollection<string> AvailableItems()
        {
            // Builds a new collection each call, so changes the editor makes to it do not reach
            // AVAILABLE_DNSZONES.
            return new System.Collections.ObjectModel.ObservableCollection<string>(DNSBLMonitorModel.AVAILABLE_DNSZONES);
        }

        public bool IsDnsBlValid(string value)
        {
            return NetworkUtil.ValidateHostNameOrIpAddress(value);
        }

        public override string this[string columnName]
        {
            get
            {
                // The view binds the editor as DnsZonesVM, but the models report their errors
                // under DnsBls, so the name is translated.
                if (columnName == "DnsZonesVM")
                    columnName = "DnsBls";
                // Returns the first non-empty error in model order. Returns null when every model
                // passes or Models is empty.
                foreach (DNSBLMonitorModel model in Models)
                {
                    string error = model[columnName];
                    if (!String.IsNullOrEmpty(error))
                        return error;
                }
                return null;
            }
        }

        public override bool Validate()
        {
            foreach (DNSBLMonitorModel model in Models)
            {
                // Stops at the first model with an invalid list. An empty Models passes.
                if (!model.IsDnsBlsValid()) return false;
            }
            return true;
        }
    }
}
