namespace LANNOFEN.Pages.Directorys
{
    public partial class RegionList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;

        protected global::System.Web.UI.WebControls.GridView gvRegionListHeader;

        protected global::System.Web.UI.WebControls.GridView gvRegionsList;
    }
}
