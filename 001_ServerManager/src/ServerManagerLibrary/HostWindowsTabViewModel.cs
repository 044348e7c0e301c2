/*
 * Host tab for editing the Windows logon settings of one or several hosts. Its properties only
 * have setters: each setter writes the value to every host in models and raises change
 * notifications. LogonAsService and LogonAsUser are opposite views of the single LogonAs flag.
 * Validate checks the user name and password of each host, and TestAsync hands testing to
 * MainViewModel.TestWindows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary;

public class HostWindowsTabViewModel : BaseHostTabViewModel
{
    public override string HelpTopic => "Host Logon As Properties";

    public HostWindowsTabViewModel(IIsWaitingForResultViewModel parentVM, HostModel hostModel)
        : base(Resources.TAB_WINDOWS_LOGON_AS, parentVM, hostModel)
    {
    }

    public HostWindowsTabViewModel(IIsWaitingForResultViewModel parentVM, List<HostModel> models)
        : base(Resources.TAB_WINDOWS_LOGON_AS, parentVM, models)
    {
    }

    /// <summary>
    /// A null value is ignored. True stores LogonAs as false, the inverse of LogonAsUser. The user,
    /// password and enable notifications are raised because they depend on the flag.
    /// </summary>
    public bool? LogonAsService { set
        {
            if (value == null)
                return;

            foreach (HostModel model in models)
                model.LogonAs = !value.Value;

            OnPropertyChanged(nameof(LogonAsService));
            NotifyPropertyChanged(nameof(LogonAsUser));
            NotifyPropertyChanged("EnableLogonAsControls");
            NotifyPropertyChanged(nameof(UserName));
            NotifyPropertyChanged(nameof(Pswd));
        }
    }

    public bool? LogonAsUser
    {
        set
        {
            if (value == null)
                return;

            foreach (HostModel model in models)
                model.LogonAs = value.Value;

            NotifyPropertyChanged(nameof(LogonAsService));
            OnPropertyChanged(nameof(LogonAsUser));
            NotifyPropertyChanged("EnableLogonAsControls");
            NotifyPropertyChanged(nameof(UserName));
            NotifyPropertyChanged(nameof(Pswd));
        }
    }

    public string UserName
    {
        set
        {
            // Only null is ignored, so an empty string is still written to every host.
            if (value == null)
                return;

            foreach (HostModel model in models)
                model.UserName = value;

            OnPropertyChanged(nameof(UserName));
        }
    }
    public string Pswd
    {
        set
        {
            if (value == null)
                return;

            foreach (HostModel model in models)
                model.Pswd = value;

            OnPropertyChanged(nameof(Pswd));
        }
    }

    public string Domain
    {
        set
        {
            if (value == null)
                return;

            foreach (HostModel model in models)
                model.Domain = value;

            OnPropertyChanged(nameof(Domain));
        }
    }

    /// <summary>
    /// A new list is built on every read: the first host's name plus each DomainUtil entry, sorted,
    /// with duplicates kept. This needs at least one model.
    /// </summary>
    public List<string> AvailableDomains
    {
        get
        {
            List<string> list = new() { models[0].Name };
            list.AddRange(DomainUtil.Items);
            list.Sort();

            return list;
        }
    }

    public override async Task TestAsync(HostModel model, OnProgressDelegate pc)
    {
        await MainViewModel.Instance.TestWindows(model, pc);
    }

    /// <summary>
    /// Stops at the first host whose user name or password fails its check; with no models it
    /// returns true.
    /// </summary>
    public override bool Validate()
    {
        foreach (HostModel model in models)
        {
            if (!model.IsUserNameValid())
                return false;

            if (!model.IsPasswordValid())
                return false;
        }

        return true;
    }
}
