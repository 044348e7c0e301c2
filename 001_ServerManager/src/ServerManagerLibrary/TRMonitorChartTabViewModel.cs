/*
 * Builds transfer-rate history charts from an array of results: a download chart and an upload
 * chart, each drawn only if its speed ever exceeds zero. All values and thresholds are shown in
 * one unit, chosen from the download maximum. Enabled warning and critical thresholds from a
 * TRMonitorModel template are converted into that unit and passed as criteria to both charts. Each
 * Update clears ItemVMs, rebuilds it and then calls InitializeLayout.
 */
using System;
using System.Linq;

namespace ServerManagerLibrary
{
    public class TRMonitorChartTabViewModel : BaseHistoryChartsTabViewModel<TRMonitorResultModel>
    {
        ~TRMonitorChartTabViewModel()
        { }

        public TRMonitorChartTabViewModel(IMonitorViewModel vm)
            : base(vm)
        {
        }

        /// <summary>
        /// Starts at 0 and skips non-matching results and null speeds, so an empty array or one
        /// with no upload values returns 0.
        /// </summary>
        private double GetMaxUploadSpeed(SResultModel[] srms)
        {
            double maxUploadSpeed = 0;

            foreach (var srm in srms)
            {
                var statusModel = srm.ResultModel as TRMonitorResultModel;
                if (statusModel != null && statusModel.UploadSpeed != null)
                {
                    maxUploadSpeed = Math.Max(maxUploadSpeed, statusModel.UploadSpeed.Value);
                }
            }

            return maxUploadSpeed;
        }

        /// <summary>
        /// Same scan as GetMaxUploadSpeed, over DownloadSpeed.
        /// </summary>
        private double GetMaxDownloadSpeed(SResultModel[] srms)
        {
            double maxDownloadSpeed = 0;

            foreach (var srm in srms)
            {
                var statusModel = srm.ResultModel as TRMonitorResultModel;
                if (statusModel != null && statusModel.DownloadSpeed != null)
                {
                    maxDownloadSpeed = Math.Max(maxDownloadSpeed, statusModel.DownloadSpeed.Value);
                }
            }

            return maxDownloadSpeed;
        }

        protected override void Update(SResultModel[] srms)
        {
            // Clearing first means an update with no positive speeds leaves the tab with no
            // charts.
            ItemVMs.Clear();

            ChartViewModel downloadSpeedChart = null;
            ChartViewModel uploadSpeedChart = null;

            int chartsCnt = 0;

            double maxDownloadSpeed = GetMaxDownloadSpeed(srms);
            double maxUploadSpeed = GetMaxUploadSpeed(srms);
            double maxSpeed = Math.Max(maxDownloadSpeed, maxUploadSpeed);

            // Both maxima start at 0, so maxSpeed is 0 only when neither speed is positive. In
            // that case the method returns before InitializeLayout.
            if (maxDownloadSpeed == 0 && maxSpeed == 0)
            {
                return;
            }

            // The unit comes from the download maximum alone (recomputed here) and is then applied
            // to both charts and to the thresholds. For example, a download maximum of 0 with a
            // positive upload maximum still passes 0 to GetUnitType.
            var unitType = TransferRateUnitsHelper.GetUnitType(GetMaxDownloadSpeed(srms));

            GenericComplexCriteria warningCriteria = null;
            GenericComplexCriteria criticalCriteria = null;

            // Criteria are built only when the tab content is a monitor view model whose template
            // type model is a TRMonitorModel; otherwise both stay null. Each enabled threshold is
            // converted from its own units to Kbps and then to unitType, so it lines up with the
            // plotted values.
            if (TabContent is IMonitorViewModel containerVM)
            {
                if (containerVM.Template.TypeModel is TRMonitorModel transferRateMonitorModel)
                {
                    {
                        if (transferRateMonitorModel.WarningThresholdModel.Enabled)
                        {
                            var warningTemplatePropertyModel = new GenericPropertyModel(Resources.THRESHOLD_WARNING_TITLE, XPlatformShared.Data.DataTableDataTypes.DOUBLE);
                            warningTemplatePropertyModel.Value =
                                TransferRateUnitsHelper.ConvertToUnits(
                                    TransferRateUnitsHelper.ConvertToKbps(transferRateMonitorModel.WarningThresholdModel.Value, transferRateMonitorModel.WarningThresholdModel.Units),
                                    unitType);
                            warningCriteria = new GenericComplexCriteria() { GenericPropertyModel = warningTemplatePropertyModel };
                        }

                        if (transferRateMonitorModel.CriticalThresholdModel.Enabled)
                        {
                            var criticalTemplatePropertyModel = new GenericPropertyModel(Resources.THRESHOLD_CRITICAL_TITLE, XPlatformShared.Data.DataTableDataTypes.DOUBLE);
                            criticalTemplatePropertyModel.Value =
                                TransferRateUnitsHelper.ConvertToUnits(
                                    TransferRateUnitsHelper.ConvertToKbps(transferRateMonitorModel.CriticalThresholdModel.Value, transferRateMonitorModel.CriticalThresholdModel.Units),
                                    unitType);
                            criticalCriteria = new GenericComplexCriteria() { GenericPropertyModel = criticalTemplatePropertyModel };
                        }
                    }
                }
            }

            if (maxDownloadSpeed > 0)
            {
                // chartsCnt++ gives index 0 to download and 1 to upload when both exist, or 0 to
                // upload when it is alone.
                downloadSpeedChart = new ChartViewModel(Resources.SPEED_DOWNLOAD, chartsCnt++,
                    YSizeFormatter,
                    warningCriteria, criticalCriteria);

                downloadSpeedChart.YAxixTitle = Resources.SPEED_DOWNLOAD + " (" + TransferRateUnitsHelper.GetDescription(unitType) + ")";
            }

            if (maxUploadSpeed > 0)
            {
                uploadSpeedChart = new ChartViewModel(Resources.SPEED_UPLOAD, chartsCnt++,
                    YSizeFormatter,
                    warningCriteria, criticalCriteria);

                uploadSpeedChart.YAxixTitle = Resources.SPEED_UPLOAD + " (" + TransferRateUnitsHelper.GetDescription(unitType) + ")";
            }

            foreach (var srm in srms)
            {
                var statusModel = srm.ResultModel as TRMonitorResultModel;
                // Results that are not valid, or of another type, add no point. Each speed is
                // plotted only if it has a value and its chart was created, and it is converted to
                // the same unit as the axis titles.
                if (statusModel != null && statusModel.IsDataValid)
                {
                    if (statusModel.DownloadSpeed.HasValue && downloadSpeedChart != null)
                    {
                        var variable = new VariableModel(Resources.SPEED_DOWNLOAD, TransferRateUnitsHelper.ConvertToUnits(statusModel.DownloadSpeed.Value, unitType));

                        downloadSpeedChart.Add(srm.StartTime, variable);
                    }

                    if (statusModel.UploadSpeed.HasValue && uploadSpeedChart != null)
                    {
                        var variable = new VariableModel(Resources.SPEED_UPLOAD, TransferRateUnitsHelper.ConvertToUnits(statusModel.UploadSpeed.Value, unitType));

                        uploadSpeedChart.Add(srm.StartTime, variable);
                    }
                }
            }

            // Download is added before upload, which matches the index order given above.
            if (downloadSpeedChart != null)
            {
                ItemVMs.Add(downloadSpeedChart);
            }

            if (uploadSpeedChart != null)
            {
                ItemVMs.Add(uploadSpeedChart);
            }

            InitializeLayout();
        }
    }
}
