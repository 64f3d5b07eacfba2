namespace LANNOFEN.Pages.Admin
{
    public partial class LogOuts
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.TextBox tbBeginDate;
        protected global::System.Web.UI.WebControls.TextBox tbEndDate;
        protected global::System.Web.UI.WebControls.Button btnSelect;
        protected global::System.Web.UI.WebControls.Button btnClear;
        protected global::System.Web.UI.WebControls.GridView gvLogOutList;
    }
}
