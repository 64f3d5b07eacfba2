namespace LANNOFEN.Pages.Directorys
{
    public partial class MetricListInPeriodList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.CheckBox cbOnlyActualDate;
        protected global::System.Web.UI.WebControls.GridView gvMetricListInPeriodListHeader;
        protected global::System.Web.UI.WebControls.GridView gvMetricListInPeriodsList;
    }
}
