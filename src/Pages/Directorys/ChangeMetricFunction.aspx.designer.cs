namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeMetricFunction
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.Label lblBasePeriodTitle;
        protected global::System.Web.UI.WebControls.Label lblBaseMounth;
        protected global::System.Web.UI.WebControls.Label lblBaseMounthName;
        protected global::System.Web.UI.WebControls.Label lblBaseYear;
        protected global::System.Web.UI.WebControls.Label lblBaseYearName;
        protected global::System.Web.UI.WebControls.Label lblCalcMetricTitle;
        protected global::System.Web.UI.WebControls.Label lblBaseCalcMetricScreenCodeTitle;
        protected global::System.Web.UI.WebControls.Label lblBaseCalcMetricScreenCode;
        protected global::System.Web.UI.WebControls.Label lblBaseCalcMetricNameTitle;
        protected global::System.Web.UI.WebControls.Label lblBaseCalcMetricName;
        protected global::System.Web.UI.WebControls.Label lblBaseCalcMetricCodeTitle;
        protected global::System.Web.UI.WebControls.Label lblBaseCalcMetriCode;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button btnGenLastMetric;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
        protected global::System.Web.UI.WebControls.Button ButtonUndo;
        protected global::System.Web.UI.WebControls.Button ButtonCancel;
        protected global::System.Web.UI.WebControls.Label GridTitle;
        protected global::System.Web.UI.WebControls.GridView gvMetricFunctionInPeriodCheckList;
    }
}
