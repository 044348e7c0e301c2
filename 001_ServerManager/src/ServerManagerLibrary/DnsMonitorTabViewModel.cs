/*
 * Edits the DNS query test options for one DnsMonitorModel or for many at once, and can run a test
 * resolve. TestHost, TestValue, QuestionType and QuestionClass each read the value all models
 * share, or null when the models differ; a non-null write goes to every model. Resolve checks the
 * test hosts, requires a selected host and a single shared question type and class, and sends a
 * query built from these values through MainViewModel. It then writes the answers into TestValue.
 * The first InitializationComplete call selects the first listed host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class DnsMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<DnsMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template DNS Monitor"; }
        }

        public IEnumerable<QuestionType> AvailableQuestionTypes
        {
            get
            {
                // Sorted by name, so the list is alphabetical rather than in enum value order.
                var types = Enum.GetValues(typeof(QuestionType)).Cast<QuestionType>();
                return from i in types orderby i.ToString() select i;
            }
        }

        public IEnumerable<QuestionClass> AvailableQuestionClasses
        {
            get
            {
                var types = Enum.GetValues(typeof(QuestionClass)).Cast<QuestionClass>();
                return from i in types orderby i.ToString() select i;
            }
        }

        public DnsMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, DnsMonitorModel model)
           : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public DnsMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<DnsMonitorModel> models)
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
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
            }
        }

        /// <summary>
        /// Setters push the value to every model; a null value is ignored, so a mixed
        /// selection is not overwritten by an empty field.
        /// </summary>
        public string TestHost
        {
            // Returns the value when all models agree. Example: hosts "a" and "a" give "a", while
            // "a" and "b" give null; an empty Models also gives null.
            get { var v = Models.Cast<DnsMonitorModel>().Select(m => m.TestHost).Distinct().ToList(); if (v.Count == 1) return v[0]; return null; }
            set
            {
                if (value == null) return;
                foreach (DnsMonitorModel model in Models)
                {
                    // Models that already hold the value are skipped, so they are not set again.
                    if (model.TestHost != value) model.TestHost = value;
                }
                OnPropertyChanged("TestHost");
            }
        }

        public string TestValue
        {
            get { var v = Models.Cast<DnsMonitorModel>().Select(m => m.TestValue).Distinct().ToList(); if (v.Count == 1) return v[0]; return null; }
            set
            {
                 if (value == null) return;
                foreach (DnsMonitorModel model in Models)
                {
                    if (model.TestValue != value) model.TestValue = value;
                }
                OnPropertyChanged("TestValue");
            }
        }
        /// <summary>
        /// QuestionType and QuestionClass read as null when the models disagree.
        /// </summary>
        public QuestionType? QuestionType
        {
            // A mixed selection reads as null, and Resolve rejects that.
            get { var v = Models.Cast<DnsMonitorModel>().Select(m => m.QuestionType).Distinct().ToList(); if (v.Count == 1) return v[0]; return null; }
            set
            {
                if (value == null) return;
                foreach (DnsMonitorModel model in Models)
                {
                    // value is non-null at this point, so the cast unwraps it.
                    if (model.QuestionType != value) model.QuestionType = (QuestionType) value;
                }
                OnPropertyChanged("QuestionType");
            }
        }
        public QuestionClass? QuestionClass
        {
            get { var v = Models.Cast<DnsMonitorModel>().Select(m => m.QuestionClass).Distinct().ToList(); if (v.Count == 1) return v[0]; return null; }
            set
            {
                if (value == null) return;
                foreach (DnsMonitorModel model in Models)
                {
                    if (model.QuestionClass != value) model.QuestionClass = (QuestionClass) value;
                }
                OnPropertyChanged("QuestionClass");
            }
        }
        public System.Windows.Input.ICommand ResolveCommand
        {
            // Each read of this property creates a new command.
            get { return new AsyncCommand(Resolve); }
        }

        public async Task Resolve()
        {
            try
            {
                // Every exception thrown in this block is shown to the user by the catch and is
                // not rethrown.
                if (!ValidateResolve())
                    throw new Exception(Resources.VALIDATION_ERRORS);
                var model = SelectHostVM.SelectedModel;
                if (model == null) throw new Exception(Resources.ERROR_NO_TEST_HOST);
                // Mixed question types or classes cannot be tested together, so the
                // single-template error is raised.
                if (QuestionType == null) throw new Exception(Resources.TEST_ERROR_SINGLE_TEMPLATE);
                if (QuestionClass == null) throw new Exception(Resources.TEST_ERROR_SINGLE_TEMPLATE);
                // A temporary model that is not added to Models; only ReadDnsRecord uses it.
                var dnsModel = new DnsMonitorModel
                {
                    TestHost = TestHost,
                    TestValue = TestValue,
                    QuestionClass = QuestionClass.Value,
                    QuestionType = QuestionType.Value
                };
                var results = await MainViewModel.Instance.ReadDnsRecord(model, dnsModel);
                // The answers are joined with ", " (two records give "x, y"). The value is set
                // through the setter, so every model's TestValue receives it.
                TestValue = string.Join(", ", results);
            } catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        /// <summary>
        /// Checks only the test host, while Validate also checks the test IP.
        /// </summary>
        bool ValidateResolve()
        {
            foreach (DnsMonitorModel model in Models)
            {
                if (!model.IsTestHostValid()) return false;
            }
            return true;
        }

        public override bool Validate()
        {
            // Stops at the first failing model. An empty Models passes.
            foreach (DnsMonitorModel model in Models)
            {
                if (!model.IsTestHostValid()) return false;
                if (!model.IsTestIPValid()) return false;
            }
            return true;
        }
    }
}
