/*
 * Read-only row wrapper over one directory watcher result. Every property forwards to the model
 * given to the constructor, so the row always shows that model's current values and raises no
 * change notifications of its own.
 */
using System.IO;
namespace ServerManagerLibrary {

    public class DirectoryWatcherMonitorItemResultViewModel : BaseViewModel {

        DirectoryWatcherMonitorItemResultModel model;

        public string Caption {
            get {
                return model.Caption;
            }
        }

        public System.DateTime StartTime {
            get {
                return model.StartTime;
            }
        }

        public string StartTimeString {
            get {
                return model.StartTimeString;
            }
        }

        public WatcherChangeTypes? ChangeType {
            get {
                return model.ChangeType;
            }
        }

        public string ChangeTypeString {
            get {
                return model.ChangeTypeString;
            }
        }

        public string TargetPath {
            get {
                return model.TargetPath;
            }
        }

        public string OldPath {
            get {
                return model.OldPath;
            }
        }

        public DirectoryWatcherMonitorItemResultViewModel(DirectoryWatcherMonitorItemResultModel model) {
            this.model = model;
        }

        /// <summary>
        /// Joins five fields with a comma and a space. Null fields become empty text, so a row with
        /// no OldPath ends in a trailing comma and space.
        /// </summary>
        public override string ToString() {
            return Caption + ", " + StartTimeString + ", " + ChangeTypeString + ", " + TargetPath + ", " + OldPath;
        }
    }
}
