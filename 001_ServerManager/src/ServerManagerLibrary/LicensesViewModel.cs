/*
 * Keeps the license view models behind the license tree node and answers licensing questions from
 * them. Every member locks the private list, so changes from SetModel, AddOrUpdate, the
 * license-updated event, Set and Unregister never interleave with queries. Demo licenses get
 * special handling: adding a license or handling a license-updated event drops demo entries, and a
 * demo entry grants every template type. The first demo entry's days and node limit feed the
 * expiry and node-count properties. Expanding or selecting the node asks the main view model to
 * show its detail and reports any exception.
 */
using ServerManagerTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
    public class LicensesViewModel : TreeNodeViewModel
    {
        /// <summary>
        /// Also serves as the lock object for every member; it is private, so no outside code can
        /// hold the lock.
        /// </summary>
        private readonly List<LicenseViewModel> vms = new List<LicenseViewModel>();

        public LicensesViewModel() : base(true)
        {
            ImageStyle = "LicenseTreeNodeStyle";
            this.Text = Resources.LICENSE;
        }

        /// <summary>
        /// Expanding passes true and selecting passes false to ViewDetail; exceptions are displayed
        /// rather than thrown back into the tree event.
        /// </summary>
        protected override void OnIsExpanded()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this, true);
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        protected override void OnIsSelected()
        {
            try
            {
                MainViewModel.Instance.ViewDetail(this, false);
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while other threads
        /// change the list.
        /// </summary>
        public LicenseViewModel[] VMs
        {
            get
            {
                lock (vms)
                {
                    return vms.ToArray();
                }
            }
        }

        public void Clear()
        {
            lock (vms)
            {
                vms.Clear();
            }
        }
        /// <summary>
        /// Replaces the whole list with one view model per license, in array order; an empty array
        /// leaves the list empty.
        /// </summary>
        public void SetModel(XPlatformShared.License[] licenses)
        {
            lock (vms)
            {
                vms.Clear();
                foreach (var license in licenses)
                {
                    vms.Add(new LicenseViewModel(license));
                }
            }
        }

        public void AddOrUpdate(XPlatformShared.License newLicense)
        {
            lock (vms)
            {
                // Removes at most the first demo entry; the break ends the loop right after
                // Remove, before the enumerator advances again.
                foreach (var remove in vms)
                {
                    if (remove.License.IsDemo)
                    {
                        vms.Remove(remove);
                        break;
                    }
                }

                // An entry with the same key is updated in place with the update message;
                // otherwise the license is appended with the registered message.
                foreach (var vm in vms)
                {
                    if (vm.License.Key == newLicense.Key)
                    {
                        vm.License = newLicense;
                        Commands.DisplaySuccess(Resources.REGISTERED_LICENSE_UPDATE_SUCCESS);
                        return;
                    }
                }
                vms.Add(new LicenseViewModel(newLicense));
                Commands.DisplaySuccess(Resources.REGISTERED_LICENSE_SUCCESS);
            }
        }

        public ThemeTypes GetTheme()
        {
            lock (vms)
            {
                // With two or more licenses the theme is BlueGrey whatever the products are.
                if (vms.Count > 1)
                {
                    return ThemeTypes.BlueGrey;
                }

                // With one license its product picks the colour; an unmatched product or an empty
                // list falls through to BlueGrey.
                foreach (var vm in vms)
                {
                    switch (vm.License.Product)
                    {
                        case ZalroTro.Product.CloudvyzeBusinessEdition:
                            return ThemeTypes.Blue;
                        case ZalroTro.Product.CloudvyzeIndividualizedEdition:
                            return ThemeTypes.Red;
                        case ZalroTro.Product.CloudvyzeIntegratorEdition:
                            return ThemeTypes.DeepPurple;
                        case ZalroTro.Product.CloudvyzeManagerEdition:
                            return ThemeTypes.BlueGrey;
                        case ZalroTro.Product.CloudvyzePartnerEdition:
                            return ThemeTypes.Green;
                        case ZalroTro.Product.CloudvyzeUnmanagedEdition:
                            return ThemeTypes.DeepOrange;
                        default:
                            break;
                    }
                }
                return ThemeTypes.BlueGrey;
            }
        }

        public bool IsDemo
        {
            get
            {
                // True unless some non-demo license exists, so an empty list also counts as demo.
                lock (vms)
                {
                    foreach (var vm in vms)
                    {
                        if (!vm.License.IsDemo)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Also true when there is no demo license at all, because DemoDaysRemaining then returns
        /// 0.
        /// </summary>
        public bool IsDemoExpired => DemoDaysRemaining == 0;

        public int DemoDaysRemaining
        {
            get
            {
                lock (vms)
                {
                    // Uses the first demo entry found; any later demo entries are ignored.
                    foreach (var vm in vms)
                    {
                        if (vm.License.IsDemo)
                        {
                            return vm.License.DaysRemaining;
                        }
                    }
                    return 0;
                }
            }
        }

        public int MaxNodeCount
        {
            get
            {
                lock (vms)
                {
                    // Only a demo license supplies a limit; with no demo entry the result is 0.
                    foreach (var vm in vms)
                    {
                        if (vm.License.IsDemo)
                        {
                            return vm.License.MaxNodeCount;
                        }
                    }
                    return 0;
                }
            }
        }

        public bool IsLicensed(TemplateTypes templateType)
        {
            lock (vms)
            {
                foreach (var vm in vms)
                {
                    // A demo entry met during the scan grants every template type. Example: a
                    // non-demo first entry whose product lacks the type, followed by a demo entry,
                    // still returns true.
                    if (vm.License.IsDemo)
                    {
                        return true;
                    }

                    var tmpTypes = LicensingHelper.GetTemplateTypes(vm.License.Product);
                    foreach (var tmpType in tmpTypes)
                    {
                        if(tmpType == templateType)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool IsLicensed(TemplateSubTypes subType)
        {
            lock (vms)
            {
                // Unlike the template-type overload, a demo entry gets no blanket grant here; each
                // product is checked through LicensingHelper.
                foreach (var vm in vms)
                {
                    if (LicensingHelper.IsSubTypeLicensed(vm.License.Product, subType))
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        public void OnLicenseUpdatedEvent(string fileName, XPlatformShared.License license, string error)
        {
            lock (vms)
            {
                // Iterates a copy so entries can be removed from vms inside the loop.
                foreach (var vm in vms.ToArray())
                {
                    // Demo entries are removed as the loop passes them; entries after a
                    // serial-number match are never visited because the loop returns there.
                    if (vm.License.IsDemo)
                    {
                        vms.Remove(vm);
                        continue;
                    }
                    else if (vm.License.Value.SerialNumber == license.Value.SerialNumber)
                    {
                        // A non-empty error removes the matching entry; the exact text
                        // "Unregistered" removes it silently, and any other error is displayed.
                        if (!string.IsNullOrEmpty(error))
                        {
                            vms.Remove(vm);
                            if (error != "Unregistered")
                            {
                                Commands.DisplayException(error);
                            }
                            return;
                        }
                        vm.License = license;
                        return;
                    }
                }
                // Reached only when no entry matched the serial number, so the license is added
                // even if an error was passed.
                vms.Add(new LicenseViewModel(license));
            }
        }

        /// <summary>
        /// Replaces the license of the entry with the same key and does nothing when no key
        /// matches; it never adds entries or shows a message.
        /// </summary>
        public void Set(XPlatformShared.License value)
        {
            lock (vms)
            {
                foreach (var vm in vms)
                {
                    if (vm.License.Key == value.Key)
                    {
                        vm.License = value;
                        return;
                    }
                }
            }
        }

        public void Unregister(XPlatformShared.License value)
        {
            lock (vms)
            {
                // A license whose Value is null clears every entry; otherwise only the entry with
                // the same key is replaced, and with no match the list is unchanged.
                if (value.Value != null)
                {
                    foreach (var vm in vms)
                    {
                        if (vm.License.Key == value.Key)
                        {
                            vm.License = value;
                            return;
                        }
                    }
                }
                else
                {
                    vms.Clear();
                }
            }
        }
    }
}
