namespace ServerManager.Lib.Groups
{
	/// <summary>
	/// The group drop-down of the assign-to-group forms: the editable drop-down tree of
	/// SelectGroupCtrlBase under the name those forms use.
	/// </summary>
	public class SelectGroupComboBoxCtrl : SelectGroupCtrlBase
	{
	}
}
