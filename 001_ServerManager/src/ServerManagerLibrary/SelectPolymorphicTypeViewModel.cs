/*
 * Holds a nullable int selection over an array of PolymorphicTypeViewModel items and keeps the
 * shown Text and ImageStyle in step with it. Setting SelectedId scans AvailableItems for the
 * matching Id and copies that item's Name and ImageStyle. For that reason the constructor assigns
 * AvailableItems before SelectedId.
 */
namespace ServerManagerLibrary {
    public class SelectPolymorphicTypeViewModel : BaseViewModel {
        #region Fields
        private int? selectedId;
        private string text;
        private string imageStyle;
        #endregion

        #region Properties
        public PolymorphicTypeViewModel[] AvailableItems {
            get;
            set;
        }
        #endregion

        #region Constructors
        public SelectPolymorphicTypeViewModel(PolymorphicTypeViewModel[] availableItems, int? selectedId) {
            this.AvailableItems = availableItems;
            this.SelectedId = selectedId;

            // Sets ImageStyle for the starting id. For a null starting id, the setter sees no
            // change and does nothing, so Text stays null.
            foreach (PolymorphicTypeViewModel viewModel in availableItems) {
                if (viewModel.Id == selectedId) {
                    this.ImageStyle = viewModel.ImageStyle;
                    break;
                }
            }
        }
        #endregion

        #region Bindings
        public int PopupHeight {
            get {
                return 200;
            }
        }

        public int? SelectedId {
            get {
                return this.selectedId;
            }
            set {
                if (this.selectedId != value) {
                    this.selectedId = value;
                    this.OnPropertyChanged("SelectedId");

                    // Null clears Text but keeps the last ImageStyle. An id with no matching item
                    // leaves both as they were. With items 0 and 1, setting 1 shows item 1's Name,
                    // while setting 5 changes only SelectedId.
                    if (value == null) {
                        this.Text = null;
                        return;
                    }
                    else {
                        for (int i = 0; i < this.AvailableItems.Length; i++) {
                            if (this.AvailableItems[i].Id == value) {
                                this.Text = this.AvailableItems[i].Name;
                                this.ImageStyle = this.AvailableItems[i].ImageStyle;
                                break;
                            }
                        }
                    }
                }
            }
        }

        public string Text {
            get {
                return this.text;
            }
            set {
                if (this.text != value) {
                    this.text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }

        public string ImageStyle {
            get {
                return this.imageStyle;
            }
            set {
                if (this.imageStyle != value) {
                    this.imageStyle = value;
                    this.OnPropertyChanged("ImageStyle");
                }
            }
        }
        #endregion
    }

}
