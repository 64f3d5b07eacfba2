namespace LANNOFEN.Pages.Admin
{
    public partial class ChangePassword
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.TextBox tbLogin;
        protected global::System.Web.UI.WebControls.TextBox tbOldPassword;
        protected global::System.Web.UI.WebControls.TextBox tbNewPassword;
        protected global::System.Web.UI.WebControls.TextBox tbConfirmPassword;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
    }
}
