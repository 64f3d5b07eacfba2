namespace LANNOFEN.Pages.Directorys
{
    public partial class GetReportParameterForRKCU
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.Label lblYear;
        protected global::System.Web.UI.WebControls.Label lblMounth;
        protected global::System.Web.UI.WebControls.DropDownList ddYear;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvddYear;
        protected global::System.Web.UI.WebControls.DropDownList ddMounth;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rtfMounth;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
        protected global::System.Web.UI.WebControls.Button ButtonCancel;
    }
}
