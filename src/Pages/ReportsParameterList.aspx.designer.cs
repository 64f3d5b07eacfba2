namespace LANNOFEN.Pages
{
    public partial class ReportsParameterList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;

        protected global::System.Web.UI.WebControls.CheckBox cbWithOutEconomicBlock;

        protected global::System.Web.UI.WebControls.CheckBox cbWithOutFilialBlock;

        protected global::System.Web.UI.WebControls.CheckBox cbWithOutRegionBlock;

        protected global::System.Web.UI.WebControls.Label lblReportError;

        protected global::System.Web.UI.WebControls.GridView gvReportsParameterHeader;

        protected global::System.Web.UI.WebControls.GridView gvReportsParameterList;
    }
}
