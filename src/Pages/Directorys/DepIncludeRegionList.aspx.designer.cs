namespace LANNOFEN.Pages.Directorys
{
    public partial class DepIncludeRegionList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.CheckBox cbOnlyActualDate;
        protected global::System.Web.UI.WebControls.GridView gvDepIncludeRegionListHeader;
        protected global::System.Web.UI.WebControls.GridView gvDepIncludeRegionsList;
    }
}
