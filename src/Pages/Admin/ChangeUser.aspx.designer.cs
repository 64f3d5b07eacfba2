namespace LANNOFEN.Pages.Admin
{
    public partial class ChangeUser
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.TextBox tbFamily;
        protected global::System.Web.UI.WebControls.TextBox tbFirstName;
        protected global::System.Web.UI.WebControls.TextBox tbSecondName;
        protected global::System.Web.UI.WebControls.TextBox tbLogin;
        protected global::System.Web.UI.WebControls.TextBox tbPassword;
        protected global::System.Web.UI.WebControls.DropDownList ddlRole;
        protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected global::System.Web.UI.WebControls.TextBox tbOfficeName;
        protected global::System.Web.UI.WebControls.TextBox tbEMail;
        protected global::System.Web.UI.WebControls.TextBox tbPhone;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAutoPassword;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckAddNewReportParameter;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckEconomicDepartment;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckFilialDepartment;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckRegionDirection;
        protected global::System.Web.UI.WebControls.CheckBox cbCheckRKCU;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
        protected global::System.Web.UI.WebControls.Button ButtonCancel;
    }
}
