namespace LANNOFEN.Pages.Directorys
{
    public partial class DepListInPeriodList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.CheckBox cbOnlyActualDate;
        protected global::System.Web.UI.WebControls.GridView gvDepListInPeriodListHeader;
        protected global::System.Web.UI.WebControls.GridView gvDepListInPeriodsList;
    }
}
