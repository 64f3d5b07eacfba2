namespace LANNOFEN.Pages.Admin
{
    public partial class ManagerUsers
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;

        protected global::System.Web.UI.WebControls.GridView GridViewUsersList;
    }
}
