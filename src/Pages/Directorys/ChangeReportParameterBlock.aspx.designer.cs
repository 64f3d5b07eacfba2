namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeReportParameterBlock
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.Label lblReportTitle;
        protected global::System.Web.UI.WebControls.Label lblMonth;
        protected global::System.Web.UI.WebControls.Label lblYear;
        protected global::System.Web.UI.WebControls.Label lblType;
        protected global::System.Web.UI.WebControls.Label lblReportType;
        protected global::System.Web.UI.WebControls.Label lblDepartment;
        protected global::System.Web.UI.WebControls.Label lblCheck;
        protected global::System.Web.UI.WebControls.Label lblUnCheck;
        protected global::System.Web.UI.WebControls.Label lblButtonTitle;
        protected global::System.Web.UI.WebControls.Button btnOne;
        protected global::System.Web.UI.WebControls.Button btnTwo;
        protected global::System.Web.UI.WebControls.Button btnThree;
        protected global::System.Web.UI.WebControls.Button btnFour;
        protected global::System.Web.UI.WebControls.Button btnFive;
        protected global::System.Web.UI.WebControls.Button btnSix;
        protected global::System.Web.UI.WebControls.Label lblReportError;
        protected global::System.Web.UI.WebControls.GridView gvGridBlokReportsParameterHistoryHeader;
        protected global::System.Web.UI.WebControls.GridView gvBlokReportsParameterHistoryList;
    }
}
