namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeMetricList
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::System.Web.UI.WebControls.TextBox tbName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected global::System.Web.UI.WebControls.Label lblSecondName;
        protected global::System.Web.UI.WebControls.TextBox tbSecondName;
        protected global::System.Web.UI.WebControls.Label lblScreenCode;
        protected global::System.Web.UI.WebControls.Label lblCode;
        protected global::System.Web.UI.WebControls.Label lblSort;
        protected global::System.Web.UI.WebControls.TextBox tbScreenCode;
        protected global::System.Web.UI.WebControls.TextBox tbCode;
        protected global::System.Web.UI.WebControls.TextBox tbSort;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvSort;
        protected global::System.Web.UI.WebControls.Label lblFarmID;
        protected global::System.Web.UI.WebControls.Label lblCategoryID;
        protected global::System.Web.UI.WebControls.DropDownList ddlFarm;
        protected global::System.Web.UI.WebControls.DropDownList ddlCategory;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvCategory;
        protected global::System.Web.UI.WebControls.Label lblParameter;
        protected global::System.Web.UI.WebControls.Label lblColor;
        protected global::System.Web.UI.WebControls.RadioButtonList rbParameter;
        protected global::System.Web.UI.WebControls.RadioButtonList rbColor;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
        protected global::System.Web.UI.WebControls.Button ButtonCancel;
    }
}
