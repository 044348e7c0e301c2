/*
 * Shows the properties of several hosts in one document. There is one tab per distinct host,
 * sorted by display text, plus a combined tab at index 0 when there is more than one host.
 * SelectedHostVMs feeds the tab list and selectedIndex points into it, so with a combined tab
 * every per-host position is shifted by one. InitializationComplete seeds each host view from the
 * combined one's AssignableModels. Save and Delete act on the per-host view models, while the
 * combined one decides IsDirty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class BatchHostPropertiesDocViewModel : PropertiesDocViewModel
    {
        /// <summary>
        /// Per-host view models in sorted order, without the combined one; Save, Delete and IsDirty
        /// work on this list.
        /// </summary>
        private readonly List<HostPropertiesDocViewModel> vms = new List<HostPropertiesDocViewModel>();
        /// <summary>
        /// Combined view model over all hosts; stays null when fewer than two distinct hosts were
        /// passed in.
        /// </summary>
        private readonly HostPropertiesDocViewModel allVM;
        /// <summary>
        /// Index into SelectedHostVMs, not into vms.
        /// </summary>
        private int selectedIndex;

        public override ICommand SaveCommand
        {
            // A new command object is created on each read.
            get { return new AsyncCommand(Save); }

        }

        public override ICommand DeleteCommand
        {
            get { return new AsyncCommand(Delete); }

        }

        public override bool DisplayDelete
        {
            get { return true; }

        }

        public string ImageLargeStyle { get { return "HostsDocumentStyle"; } }

        public ObservableCollection<HostPropertiesDocViewModel> SelectedHostVMs { get; set; } = new ObservableCollection<HostPropertiesDocViewModel>();

        public BatchHostPropertiesDocViewModel(List<HostViewModel> hostVMs)
        {
            // Dedupes by Id and the first occurrence wins: two view models with Id 7 yield one
            // entry.
            var dict = new Dictionary<uint, HostModel>();
            foreach (var hostVM in hostVMs)
            {
                if (!dict.ContainsKey(hostVM.Id))
                {
                    dict.Add(hostVM.Id, hostVM.Model);
                }
            }

            // Lazy query; ToList below enumerates it again and gets the same order.
            var hostModels = from x in dict.Values orderby x.ToString() select x;

            foreach (var hostModel in hostModels)
            {
                vms.Add(new HostPropertiesDocViewModel(hostModel));
            }

            Title = Resources.BATCH_HOST_PROPERTIES_TITLE;

            // The combined tab is added before the host tabs so that it sits at index 0.
            if (vms.Count > 1)
            {
                allVM = new HostPropertiesDocViewModel(hostModels.ToList());
                SelectedHostVMs.Add(allVM);
            }

            foreach (var vm in vms)
            {
                SelectedHostVMs.Add(vm);
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            allVM?.Dispose();

            foreach (var vm in vms)
            {
                vm.Dispose();
            }
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
            }

            allVM?.InitializationComplete();

            // Pairing is by position: vms[i] gets allVM.AssignableModels[i], so it relies on that
            // list following the same order as vms.
            if (allVM != null)
            {
                for (var i = 0; i < vms.Count; i++)
                {
                    vms[i].InitializationComplete(allVM.AssignableModels[i]);
                }
            }
            else if(SelectedHostVMs.Count > 0)
            {
                SelectedHostVMs[0].InitializationComplete();
            }
        }

        public string DetailTitle { get { return Resources.BATCH_HOST_PROPERTIES_TITLE; } }

        /// <summary>
        /// With a combined tab its state decides; otherwise the single host's state does.
        /// </summary>
        public override bool IsDirty { get { return allVM != null ? allVM.IsDirty : vms[0].IsDirty; } }

        public override async Task Save()
        {
            if (allVM != null)
            {
                // Starts at 1 because index 0 of SelectedHostVMs is the combined tab. If the third
                // host fails validation, i is 3 and the tab showing vms[2] is selected.
                var i = 1;

                foreach (var vm in vms)
                {
                    if (vm.IsDirty)
                    {
                        if (!vm.Validate())
                        {
                            // Writes the field directly, so the setter's tab-page carry-over and
                            // InitializationComplete are skipped; the two notifications refresh
                            // the bindings.
                            selectedIndex = i;
                            NotifyPropertyChanged("SelectedIndex");
                            NotifyPropertyChanged("SelectedVM");
                            // Hosts saved before this one stay saved; later ones are not
                            // attempted.
                            throw new Exception(Resources.VALIDATION_ERRORS);
                        }

                        await vm.Save();
                    }

                    i++;
                }
            }
            else
            {
                await vms[0].Save();
            }
            
        }

        private async Task Delete()
        {
            try
            {
                var selectedTab = SelectedVM;

                // A tab holding exactly one model is a single host. Its own prompt does the
                // deleting, and the tab is removed only if MainViewModel no longer knows the host
                // afterwards.
                if (selectedTab is HostPropertiesDocViewModel pvm && pvm.Models.Count == 1)
                {
                    await pvm.DeletePrompt();

                    if (MainViewModel.Instance.HostVMs.GetObjectModel(pvm.Id) == null)
                    {
                        vms.Remove(pvm);
                        SelectedHostVMs.Remove(pvm);
                        SelectedIndex = 0;
                    }
                }
                else if (Commands.AskQuestion(Resources.DELETE_CONFIRM + "\r\n\r\n" + StringUtil.ToListString(vms)))
                {
                    // Otherwise one confirmation covers every host. Each single-model view is
                    // deleted in turn and dropped from vms after the loop, because vms cannot
                    // change while it is being enumerated.
                    List<HostPropertiesDocViewModel> itemsToRemove = null;
                    foreach (var item in vms)
                    {
                        if (item.Models.Count == 1)
                        {
                            await MainViewModel.Instance.DeleteModel<HostModel>(item.Models[0]);

                            if (itemsToRemove == null)
                            {
                                itemsToRemove = new List<HostPropertiesDocViewModel>();
                                
                            }

                            itemsToRemove.Add(item);
                        }
                    }

                    if (itemsToRemove != null)
                    {
                        foreach (var item in itemsToRemove)
                        {
                            vms.Remove(item);
                        }
                    }

                    
                }

                // When no hosts remain, the document closes itself.
                if (vms.Count == 0)
                {
                    MainViewModel.Instance.CloseDocumentView(this);
                }
            }
            catch (Exception e)
            {
                // Errors from any prompt or deletion are shown to the user instead of escaping the
                // async command.
                Commands.DisplayException(e);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }

            set
            {
                if (selectedIndex != value)
                {
					// Keeps the current tab page so the newly selected host opens on the same
					// page; page 2 of one host leads to page 2 of the next.
					var selectedTabIndex = 0;

					if (SelectedVM != null)
					{
						selectedTabIndex = SelectedVM.SelectedTabIndex;
					}

                    selectedIndex = value;

					// The new selection is initialized before the bindings are told it changed.
					SelectedVM?.InitializationComplete();

					NotifyPropertyChanged("SelectedIndex");
                    NotifyPropertyChanged("SelectedVM");

					if (SelectedVM != null)
					{
						SelectedVM.SelectedTabIndex = selectedTabIndex;
					}
				}
			}
        }

        public ISelectedTabViewModel SelectedVM
        {
            get
            {
                // Returns null for any index outside the tab list, including -1.
                if (selectedIndex < 0 || selectedIndex >= SelectedHostVMs.Count)
                {
                    return null;
                }

                return SelectedHostVMs[selectedIndex];
            }
        }
    }
}
