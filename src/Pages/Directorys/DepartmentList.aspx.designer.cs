namespace LANNOFEN.Pages.Directorys
{
    public partial class DepartmentList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.GridView gvDepartmentListHeader;
        protected global::System.Web.UI.WebControls.GridView gvDepartmentsList;
    }
}
