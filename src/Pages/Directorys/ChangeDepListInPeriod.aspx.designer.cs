namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeDepListInPeriod
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.Label lblMounth;
        protected global::System.Web.UI.WebControls.DropDownList ddlMounth;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rtfMounth;
        protected global::System.Web.UI.WebControls.Label lblYear;
        protected global::System.Web.UI.WebControls.DropDownList ddlYear;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rtfYear;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button btnGenLastDepartment;
        protected global::System.Web.UI.WebControls.Button CheckAllDepartment;
        protected global::System.Web.UI.WebControls.Button UnCheckAllDepartment;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
        protected global::System.Web.UI.WebControls.Button ButtonUndo;
        protected global::System.Web.UI.WebControls.Button ButtonCancel;
        protected global::System.Web.UI.WebControls.Label GridTitle;
        protected global::System.Web.UI.WebControls.GridView gvDepListInPeriodCheckList;
    }
}
