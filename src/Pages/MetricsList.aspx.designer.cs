namespace LANNOFEN.Pages
{
    public partial class MetricsList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;

        protected global::System.Web.UI.WebControls.Button btnPrintReport;

        protected global::System.Web.UI.WebControls.Button btnCheckReport;

        protected global::System.Web.UI.WebControls.Button btnSelected;

        protected global::System.Web.UI.WebControls.Button btnCalculated;

        protected global::System.Web.UI.WebControls.Label lblSelectesRegion;

        protected global::System.Web.UI.WebControls.CheckBoxList cblRegion;

        protected global::System.Web.UI.WebControls.GridView gvMetricsListHeaderFixedColumn;

        protected global::System.Web.UI.WebControls.GridView gvMetricsListHeader;

        protected global::System.Web.UI.WebControls.GridView gvMetricsListFixedColumn;

        protected global::System.Web.UI.WebControls.GridView GridViewMetricsList;

        protected global::System.Web.UI.ScriptManager scriptManager;
    }
}
