namespace LANNOFEN.Pages
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvUserName;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.TextBox txtPassword;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPassword;

        protected global::System.Web.UI.WebControls.Button btnLogin;

        protected global::System.Web.UI.WebControls.Label lblAuthenticationError;

        protected global::System.Web.UI.WebControls.Label lblPasswordDateFailed;
    }
}
