namespace ServerManager.Lib.Forms {
  /// <summary>Wizard page base control.</summary>
  public class CBWizardBasePageCtrl : CBCtrl {
    /// <summary>Is last page.</summary>
    private bool isLastPage;

    /// <summary>Required designer variable.</summary>
    private System.ComponentModel.IContainer components;

    /// <summary>Initialise the control.</summary>
    public CBWizardBasePageCtrl() {
      this.InitializeComponent();
    }

    /// <summary>Gets/sets flag: IsLastPage.</summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsLastPage {
      get { return this.isLastPage; }
      set { this.isLastPage = value; }
    }

    /// <summary>Validates the configuration of the page.</summary>
    public virtual void ValidateConfiguration() {
    }

    /// <summary>Sets the initial focus of the page.</summary>
    public virtual void SetInitialFocus() {
    }

    /// <summary>Gets the user data of the page.</summary>
    public virtual object[] GetUserData() {
      return null;
    }

    /// <summary>Sets the user data of the page.</summary>
    /// <param name="value">The value.</param>
    /// <param name="backButtonClicked">if set to <c>true</c> the back button was clicked.</param>
    public virtual void SetUserData(object[] value, bool backButtonClicked) {
    }

    /// <summary>Clean up any required resources.</summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && this.components != null) {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>Required method for designer support. Do not edit!</summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
    }

    #endregion
  }
}
