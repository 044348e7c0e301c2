namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// The General tab of a function template (defrag, clock sync, temporary files, retention):
    /// it runs on its schedule only, so there is no schedule for a failing state.
    /// </summary>
    public class GeneralFunctionCtrl : GeneralScanCtrl
    {
        public GeneralFunctionCtrl()
        {
            ShowTriggerSchedule = false;
            Name = "GeneralFunctionCtrl";
        }
    }
}
