/*
 * Holds the input for opening an encrypted file: the file's full name, a password, and an output
 * directory that starts as the file's own directory. Validation is offered per property through
 * the IDataErrorInfo indexer and for the whole form through Validate. Both use the same two
 * checks: the directory and the password must not be null, empty or whitespace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    public class OpenEncryptedFileViewModel : BaseViewModel, System.ComponentModel.IDataErrorInfo, ISelectLocalDirectoryNameViewModel
    {
        string directoryName;
        public string FileName { get; set; }
        public string Pswd { get; set; }

        public string OutputFileName;

        public OpenEncryptedFileViewModel(FileInfo fi)
        {
            FileName = fi.FullName;
            DirectoryName = fi.DirectoryName;
        }

        public string DirectoryName
        {
            get { return directoryName; }
            set
            {
                if (directoryName != value)
                {
                    directoryName = value;
                    NotifyPropertyChanged("DirectoryName");
                }
            }
        }

        public string DirectoryTitle
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the error text for DirectoryName or Pswd when that value is null, empty or
        /// whitespace, and null for any other column or a valid value.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "DirectoryName" && !IsOutputDirectoryValid())
                {
                    return Resources.VALIDATAION_ERROR_OUTPUT_DIRECTORY;
                }
                else if (columnName == "Pswd" && !IsPswdValid())
                {
                    return Resources.VALIDATION_ERROR_PSWD;
                }
                else
                {
                    return null;
                }
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            return new List<string>() { this[propertyName] };
        }

        /// <summary>
        /// Raises ErrorsChanged for each property that fails its check and sets HasErrors
        /// meanwhile. HasErrors is reset to false before returning false, so it does not stay set
        /// after the call; true means both checks passed.
        /// </summary>
        public override bool Validate()
        {
            if (!IsOutputDirectoryValid())
            {
                if (!HasErrors)
                {
                    HasErrors = true;
                }
                RaiseErrorsChanged(this, "DirectoryName");
            }

            if (!IsPswdValid())
            {
                if (!HasErrors)
                {
                    HasErrors = true;
                }
                RaiseErrorsChanged(this, "Pswd");
            }

            if (HasErrors)
            {
                HasErrors = false;
                return false;
            }
            return true;
        }

        public bool IsOutputDirectoryValid()
        {
            return !String.IsNullOrWhiteSpace(directoryName);
        }

        public bool IsPswdValid()
        {
            return !String.IsNullOrWhiteSpace(Pswd);
        }

    }
}
