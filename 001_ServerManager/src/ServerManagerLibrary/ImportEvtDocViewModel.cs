/*
 * View model for a document that imports event log files: it holds a sorted list of file paths, a
 * host name, log type choices, a filter selector and a verbose progress view, and exposes commands
 * the UI binds to. Paths come in through AddFileNames or the add command; both rebuild the
 * collection in sorted order and raise a change notice. Execute clears the progress view and
 * passes this object to MainViewModel, which does the import and reports progress through
 * VerboseVM.OnProgress. Cancel asks MainViewModel to stop that import.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
  {
  public class ImportEvtDocViewModel : DocumentViewModel, IFilterViewModel
    {
    #region Private Members
    private string host;    
    private bool overrideHost;
    #endregion
    #region Public Properties    
    public int CommandId { get; private set; }    
    public string LogType { get; set; }    
    public bool Clear { get; set; }    
    public SelectFilterViewModel SelectFilterVM { get; set; }    
    public uint? FilterId { get; set; }    
    public ObservableCollection<string> FileNames { get; private set; } = new ObservableCollection<string>();
    /// <summary>
    /// Each read of these properties builds a new command object that wraps the same method.
    /// </summary>
    public ICommand ExecuteCommand { get { return new AsyncCommand(Execute); } }
    public ICommand CancelImportCommand { get { return new AsyncCommand(Cancel); } }
    public ICommand AddFileNameCommand { get { return new Command(AddFileName); } }
    public ICommand RemoveFileNameCommand { get { return new Command(RemoveFileName); } }
    public ICommand ClearCommand { get { return new Command(ClearFileNames); } }
    public BaseVerboseViewModel VerboseVM { get; private set; }
    public List<string> AvailableLogTypes { get; set; } = new List<string>();
    #endregion
    #region Constructor
    public ImportEvtDocViewModel()
      {
      // The filter selector gets this object as its owner and is tied to the forensic log type.
      SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Forensic);
      VerboseVM = new BaseVerboseViewModel();
      VerboseVM.InitializationComplete();
      }       
    #endregion
    #region Destructor
    ~ImportEvtDocViewModel()
      {
      }
    #endregion
    #region IDisposable Implementation
    /// <summary>
    /// Disposes of Resources
    /// </summary>
    public override void Dispose()
      {
      // The child view models are released before the base class disposes.
      SelectFilterVM.Dispose();
      VerboseVM.Dispose();
      base.Dispose();
      }

    #endregion
    #region Public Properties
    public bool OverrideHost
      {
      get
        {
        return overrideHost;
        }
      set
        {
        if (overrideHost != value)
          {
          overrideHost = value;
          NotifyPropertyChanged("OverrideHost");
          }
        }
      }
    public string ImageLargeStyle
      {
      get
        {
        return "ImportDocumentStyle";
        }
      }
    public string Host
      {
      get
        {
        return host;
        }
      set
        {
        if (host != value)
          {
          host = value;
          NotifyPropertyChanged("Host");
          }
        }
      }
    public string DetailTitle
      {
      get
        {
        return Resources.IMPORT_EVT_TITLE;
        }
      }
    public string DetailSubTitle
      {
      get
        {
        return Resources.IMPORT_EVT_SUB_TITLE;
        }
      }
    public bool HostNameIsValid { get; set; }    
    /// <summary>
    /// True when at least one listed file has an .evt extension, compared without case: a list
    /// holding "a.EVT" gives true, and an empty list gives false.
    /// </summary>
    public bool LogTypeEnabled
      {
      get
        {
        foreach (String fileName in FileNames)
          {
          FileInfo fileInfo = new FileInfo(fileName);
          if (String.Compare(fileInfo.Extension, ".evt", ignoreCase: true) == 0)
            {
            return true;
            }
          }
        return false;
        }
      }
     public string SelectedLogType { get; set; }    
    #endregion
    #region Public Methods
    public void AddFileNames(string[] fileNames)
      {
      foreach (string fileName in fileNames)
        {
        FileNames.Add(fileName);
        }
      // Replacing the collection with a sorted copy leaves bindings on the old instance, so the
      // change notice that follows is needed. Unlike AddFileName, this path does not skip
      // duplicates.
      FileNames = 
        new ObservableCollection<string>(
            FileNames.OrderBy(i => i));   
      NotifyPropertyChanged("FileNames");
      // Host is overwritten for each file, so it ends up as the host of the last path in the given
      // array, not of the last path in the sorted list.
      foreach (string fileName in fileNames)
        {
        Host = Commands.GetEvtHost(fileName);
        }
      }    
    #endregion
    #region Private Methods
    private void AddFileName(object sender)
      {
      string[] fileNames = 
        Commands.GetEvtFilenames(this);
      // A cancelled or empty selection leaves the list unchanged.
      if (fileNames == null || fileNames.Length == 0)
        {
        return;
        }
      // Duplicates are matched without case, so "C:\Logs\a.evt" is skipped when "c:\logs\A.EVT" is
      // already listed.
      foreach (string fileName in fileNames)
        {
        bool exists = false;
        foreach (string availFile in FileNames)
          {
          if (String.Compare(fileName, availFile, ignoreCase: true) == 0)
            {
            exists = true;
            break;
            }
          }
        if (!exists)
          {
          FileNames.Add(fileName);
          }
        }
      FileNames = new ObservableCollection<string>(FileNames.OrderBy(i => i));
      NotifyPropertyChanged("FileNames");
      }
    private void RemoveFileName(object sender)
      {
      // The command parameter is the path to remove; only the first case-insensitive match is
      // removed.
      string fileName = sender as string;
      if (String.IsNullOrEmpty(fileName))
        {
        return;
        }
      foreach (string availFile in FileNames)
        {
        if (String.Compare(fileName, availFile, ignoreCase: true) == 0)
          {
          FileNames.Remove(availFile);
          // Leaving the loop right after Remove matters, because moving on through a collection
          // that has just been changed would throw.
          break;
          }
        }
      }
    private void ClearFileNames(object sender)
      {
      // The list is cleared in place, so the collection raises its own change event and no
      // property notice is needed.
      FileNames.Clear();
      }
    #endregion
    #region IFilterViewModel Implementation
    public void OnFilterUpdated()
      {
      }
    #endregion
    #region Command Implementations    
    private async Task Execute()
      {
      // While an import is running, a second Execute does nothing; the finally block resets the
      // flag even if the import throws.
      if (!IsWaitingForResult)
        {
        IsWaitingForResult = true;
        try
          {
          VerboseVM.Clear(this);
          VerboseVM.Progress = 0;
          await MainViewModel.Instance.
            ImportEvtFiles(
              this, 
              VerboseVM.OnProgress);          
          }
        finally
          {
          IsWaitingForResult = false;
          }
        }
      }
    public async Task Cancel()
      {
      // The same progress callback is passed so that cancellation messages appear in the verbose
      // view before the base cancel runs.
      await MainViewModel.Instance.
        CancelEvtFileImport(this, VerboseVM.OnProgress);            
      base.Cancel(this);
      }
    #endregion
    }
  }
