namespace LANNOFEN.Pages
{
    public partial class MasterPage
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainHead;

        protected global::System.Web.UI.HtmlControls.HtmlForm LANNOFENMaster;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl navigation;

        protected global::System.Web.UI.WebControls.Label lblName;

        protected global::System.Web.UI.WebControls.LinkButton lbLogout;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceTitle;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvNavigation;

        protected global::System.Web.UI.WebControls.LinkButton lbNavigation;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceFrameMain;
    }
}
