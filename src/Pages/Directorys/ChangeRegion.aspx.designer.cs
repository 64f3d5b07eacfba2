namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeRegion
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected global::System.Web.UI.WebControls.Label lblCode;
        protected global::System.Web.UI.WebControls.Label lblSort;
        protected global::System.Web.UI.WebControls.TextBox tbCode;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvCode;
        protected global::System.Web.UI.WebControls.TextBox tbSort;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvSort;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
        protected global::System.Web.UI.WebControls.Button ButtonCancel;
    }
}
