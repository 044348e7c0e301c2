using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.StartupWizard;
using ServerManager.Lib.SvImporter.HostImporter;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;
using ServerManager.Tests.Client;
using Xunit;

namespace ServerManager.Tests.CoreForms
{
    /// <summary>
    /// The client's pages and pickers as the user drives them: the configuration wizard (job 20),
    /// the service log's filter (18), host assignments of a bulk import (30), the action picker
    /// (26), the batch picker (23, 24), the Disable dialog (25) and the auto configurator (29).
    /// </summary>
    public class ClientPagesTests : IStatus
    {
        private readonly List<string> messages = new List<string>();

        void IStatus.Status(Priority pri, string msg) { messages.Add(pri + ": " + msg); }

        private static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        private static void Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m != null) { m.Invoke(o, args); return; }
            }
            throw new MissingMethodException(name);
        }

        private static int Index(ListBox lst, string text)
        {
            return lst.Items.Cast<object>().Select(lst.GetItemText).ToList().IndexOf(text);
        }

        [Fact]
        public void Wizard_Step2EditsThePrimaryLogRepositoryBeforeTheArchiveStep()
        {
            using (var t = new TempDats())
            using (var form = new StartupWizardForm(t.Dats, new List<IpcServerTreeNode>()))
            {
                form.Show();
                for (int i = 0; i < 3; i++) Call(form, "OnNextClick");   // data provider (database), history, step 2
                Assert.IsType<PrimaryLogRepositoryCtrl>(form.CurrentPageCtrl);

                // It edits the primary log repository (saving an edit initializes it through the service).
                DataProviderCfg primary = Field<SimpleDataProviderCfgCtrl>(form.CurrentPageCtrl, "dataCtrl").Value;
                Assert.Equal(DataProviderRoles.LogRepository, primary.Role);
                Assert.Equal(t.Dats.DataProvidersDat.PrimaryDataProviderCfg.Name, primary.Name);
                Call(form, "OnNextClick");
                Assert.IsType<ArchiveLogRepositoryCtrl>(form.CurrentPageCtrl);
            }
        }

        [Fact]
        public void ServiceLog_AFilteredReloadShowsOnlyTheMatchingLines()
        {
            var all = new[] { "UDP Syslog Server: Listening", "Service started", "TCP Syslog Server: Disabled." }
                .Select(m => new LogMessage(Priority.Info, m)).ToArray();
            using (var ctrl = new StatusCtrl())
            {
                ctrl.LoadMessages(all);
                ctrl.LoadMessages(all.Where(m => m.Message.Contains("Syslog")).ToArray());
                Assert.Equal(2, ctrl.Items.Count);
            }
        }

        [Fact]
        public void BulkImport_IntoTheRootHostsGroup()
        {
            using (var t = new TempDats())
            using (var ctrl = new HostAssignmentCtrl())
            {
                var cfg = new HostImporterCfg(t.Dats) { FileName = Path.Combine(t.Dir, "hosts.txt") };
                File.WriteAllText(cfg.FileName, "web01\r\n");
                ctrl.Initialize(t.Dats);
                ctrl.Values = new List<IHostAssignmentContainer> { cfg };
                var groups = Field<CheckedListBox>(ctrl, "lstHostGroups");
                groups.SetItemChecked(Index(groups, "Hosts"), true);

                Assert.Equal(new uint[] { 0 }, cfg.HostGroupsCfg.Ids);

                cfg.ValidateConfiguration();
                bool cancel = false;
                cfg.Execute(this, ref cancel);
                Assert.Contains("Info: Added 'web01'", messages);
            }
        }

        // The disk import's host group list offers the root Hosts group too, so a fresh configuration can finish it.
        [Fact]
        public void DiskImport_IntoTheRootHostsGroup()
        {
            using (var t = new TempDats())
            using (var page = new Lib.SvImporter.DiskImporter.TemplateWizardPageCtrl())
            {
                var cfg = new Lib.SvImporter.DiskImporter.DiskImporterCfg(t.Dats) { FileName = Path.Combine(t.Dir, "disks.txt") };
                File.WriteAllText(cfg.FileName, "\\\\web01\\d$\r\n");
                page.Initialize(t.Dats);
                page.Cfg = cfg;
                var groups = Field<Lib.Groups.SelectGroupsCtrl>(page, "selectHostGroupsCtrl");
                var cbx = Field<ComboBox>(groups, "cbx");
                cbx.SelectedIndex = cbx.Items.Cast<Lib.Groups.BaseGroupCfg>().ToList().FindIndex(g => g.Id == 0);
                Assert.NotEqual(-1, cbx.SelectedIndex);
                Call(groups, "btnAdd_Click", groups, EventArgs.Empty);
                cfg.TemplateGroupCfg = (Lib.Groups.TemplateGroupCfg)t.Dats.TemplateGroupsDat.GetItem(0);

                cfg.ValidateConfiguration();
                bool cancel = false;
                cfg.Execute(this, ref cancel);
                Assert.Contains("Info: Added 'web01'", messages);
            }
        }

        [Fact]
        public void ActionPicker_APickedActionIsListedOnceBesideTheOthers()
        {
            using (var t = new TempDats())
            using (var ctrl = new ActionsCfgCtrl())
            {
                ActionCfg[] actions = t.Dats.ActionsDat.Items.Take(2).ToArray();
                var cfg = new ActionsCfg();
                cfg.ActionIdsCfg.AddId(actions[0].Id);
                ctrl.Initialize(t.Dats);
                ctrl.Value = cfg;
                var picker = Field<SelectActionsCtrl>(ctrl, "selectActionsCtrl");
                var header = Field<SelectActionHdrCtrl>(picker, "selectActionCtrl");

                header.Value = actions[1];
                Call(picker, "selectActionCtrl_ValueChanged", header, EventArgs.Empty);
                Assert.Equal(2, Field<CBListBoxCtrl>(picker, "lst").Items.Count);
                Assert.Equal(new[] { actions[0].Id, actions[1].Id }, cfg.ActionIdsCfg.Ids);
            }
        }

        [Fact]
        public void BatchPicker_TakesTheTickedRowsNotTheHighlightedOne()
        {
            using (var t = new TempDats())
            using (var form = new SelectTemplatesForm(t.Dats))
            {
                Call(form, "Populate");
                var lst = Field<CheckedListBox>(form, "lst");
                lst.SetItemChecked(Index(lst, "CPU"), true);
                lst.SetItemChecked(Index(lst, "Memory"), true);
                lst.SelectedIndex = Index(lst, "Ping");

                Call(form, "PickValues");
                Assert.Equal(new[] { "CPU", "Memory" }, form.Values.Select(v => v.Name));
            }
        }

        [Fact]
        public void DisableDialog_ListsTheTemplatesByName()
        {
            using (var t = new TempDats())
            using (var form = new EnableDisableCfgForm(t.Dats, t.Dats.TemplatesDat.Items.Where(i => i.Name == "CPU" || i.Name == "Ping").ToList()))
            {
                Call(form, "EnableDisableCfgForm_Shown", form, EventArgs.Empty);
                var cbx = Field<ComboBox>(form, "cbxCfgs");
                Assert.Equal(new[] { "(ALL)", "CPU", "Ping" }, cbx.Items.Cast<object>().Select(cbx.GetItemText));
            }
        }

        [Fact]
        public void AutoConfigurator_ANewOneIsSavedAndItsGeneralRowsFitItsTab()
        {
            using (var t = new TempDats())
            using (var general = new ServerManager.Lib.AutoConfigs.GeneralCtrl { Size = new Size(600, 424) })
            {
                var cfg = new AutoConfigCfg(t.Dats);
                t.Dats.AutoConfigsDat.SetItem(cfg, true);
                Assert.Equal(string.Empty, new Dats().AutoConfigsDat.Items.Single().Path);

                Assert.All(general.Controls.Cast<Control>(), c => Assert.True(c.Right <= general.Width, c.GetType().Name + " ends at " + c.Right));
                Assert.Contains(general.Controls.Cast<Control>(), c => c.Right == general.Width - 8);   // the fields widen with it
            }
        }

        // A schedule's properties tab (job 27): the view held its editor to 448 px of the 600 the editor is laid out
        // for, so a range schedule's exclusion buttons and a daily schedule's Sat box were cut off or wrapped.
        [Fact]
        public void ScheduleProperties_TheEditorGetsTheWidthItIsLaidOutFor()
        {
            using (var view = new SchedulePropertiesDocumentViewCtrl { Size = new Size(1000, 600) })
            using (var editor = new ScheduleCtrl())
                Assert.True(view.Controls.OfType<ScheduleCtrl>().Single().Width >= editor.Width);
        }

        [Fact]
        public void ManageServiceAction_TheComputerListShowsWholeAboveTheServiceRow()
        {
            using (var ctrl = new ServerManager.Lib.Actions.ManageService.ManageServiceCfgCtrl())
            {
                var picker = ctrl.Controls.OfType<SelectHostCtrl2>().Single();
                var list = picker.Controls.OfType<ComboBox>().Single();
                var service = ctrl.Controls.OfType<ComboBox>().First();
                Assert.True(list.Bottom <= picker.Height, "the computer list ends at " + list.Bottom + " in a picker " + picker.Height + " high");
                Assert.True(picker.Top + list.Bottom <= service.Top);
            }
        }

        [Fact]
        public void DiskTemplates_TheHostPickerShowsWholeAboveTheDisksRow()
        {
            using (var ctrl = new ServerManager.Lib.Templates.DiskMonitors.AssignNetNamesCtrl())
            {
                var picker = ctrl.Controls.OfType<SelectHostCtrl2>().Single();
                int bottom = picker.Controls.Cast<Control>().Max(c => c.Bottom);   // the host box and the Assign/Test buttons
                Assert.True(bottom <= picker.Height, "the picker's row ends at " + bottom + " in a picker " + picker.Height + " high");
                Assert.True(picker.Top + bottom <= ctrl.Controls.OfType<Label>().Single().Top);
            }
        }

        // The e-mail dialogs of the logs, the service log and the reports: Mono draws no text in a label whose line does
        // not fit (To:, Subject:, Message:, File type:, Template: showed none at 13 px).
        [Fact]
        public void EmailDialogs_EachFieldLabelIsTallEnoughToDrawItsText()
        {
            Func<Control, IEnumerable<Control>> all = null;
            all = c => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(all(k)));
            foreach (Form dialog in new Form[] { new ServerManager.Lib.LogRepository.EmailLogsForm(null, new List<ServerManager.Lib.LogRepository.IRepositoryTextLog>()), new EmailLogForm(null), new ServerManager.Lib.Reports.EmailForm(null, null, null) })
                using (dialog)
                using (Graphics g = dialog.CreateGraphics())
                    foreach (Label lbl in all(dialog).OfType<Label>())
                        Assert.True(lbl.Height >= g.MeasureString(lbl.Text, lbl.Font).Height, dialog.Text + ": " + lbl.Text + " is " + lbl.Height + " px high");
        }

        [Fact]
        public void ServiceLog_TheCopyHintEndsInsideTheWindow()
        {
            using (var form = new LogForm(null))
            {
                Label hint = form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Label>().Single(l => l.Text.StartsWith("Press Ctrl-C"));
                Assert.True(hint.Left + hint.PreferredWidth <= hint.Parent.ClientSize.Width, "the hint ends at " + (hint.Left + hint.PreferredWidth) + " in a panel " + hint.Parent.ClientSize.Width + " wide");
            }
        }

        // The log summaries' bar chart left at its declared default tip text ("{0} items", which the designer does not
        // write out) shows a bar's value on hover (the text stayed null, so no tips showed).
        [Fact]
        public void ColumnChart_TheDefaultTipTextShowsABarsValue()
        {
            using (ColumnChartCtrl chart = new ColumnChartCtrl())
            {
                chart.AddColumns(new List<CBColumn> { new CBColumn("Errors", 12, Color.Red) { Rect = new RectangleF(0, 0, 50, 10) } });
                Call(chart, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
                Assert.Equal("12 items", Field<ToolTip>(chart, "toolTip").GetToolTip(chart));
            }
        }
    }
}
