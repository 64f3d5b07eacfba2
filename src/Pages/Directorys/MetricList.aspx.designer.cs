namespace LANNOFEN.Pages.Directorys
{
    public partial class MetricList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.GridView gvMetricListHeader;
        protected global::System.Web.UI.WebControls.GridView gvMetricsList;
    }
}
