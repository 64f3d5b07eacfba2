namespace LANNOFEN.Pages.ErrorPage
{
    public partial class Error504
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm LANNOFENMaster;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl navigation;

        protected global::System.Web.UI.WebControls.Label lblName;

        protected global::System.Web.UI.WebControls.LinkButton lbLogout;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvNavigation;

        protected global::System.Web.UI.WebControls.LinkButton lbNavigation;

        protected global::System.Web.UI.WebControls.Label lblTitleError;

        protected global::System.Web.UI.WebControls.Label lblErrotText;

        protected global::System.Web.UI.WebControls.Label lblResult;

        protected global::System.Web.UI.WebControls.Image imgError;
    }
}
