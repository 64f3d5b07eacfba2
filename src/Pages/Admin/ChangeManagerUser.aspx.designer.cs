namespace LANNOFEN.Pages.Admin
{
    public partial class ChangeManagerUser
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;
        protected global::System.Web.UI.WebControls.Label lblFIO;
        protected global::System.Web.UI.WebControls.Label lblTitleFamilt;
        protected global::System.Web.UI.WebControls.Label lblFamily;
        protected global::System.Web.UI.WebControls.Label lblTitleFirstName;
        protected global::System.Web.UI.WebControls.Label lblFirstName;
        protected global::System.Web.UI.WebControls.Label lblTitleSecondName;
        protected global::System.Web.UI.WebControls.Label lblSecondName;
        protected global::System.Web.UI.WebControls.Label lblProperty;
        protected global::System.Web.UI.WebControls.Label lblTitleOfficeName;
        protected global::System.Web.UI.WebControls.Label lblOfficeName;
        protected global::System.Web.UI.WebControls.Label lblTitlePhone;
        protected global::System.Web.UI.WebControls.Label lblPhone;
        protected global::System.Web.UI.WebControls.Label lblTitleMail;
        protected global::System.Web.UI.WebControls.Label lblMail;
        protected global::System.Web.UI.WebControls.Label lblDepartmentTitle;
        protected global::System.Web.UI.WebControls.Label lblDepartmentName;
        protected global::System.Web.UI.WebControls.Label lblExecuteError;
        protected global::System.Web.UI.WebControls.Button CheckAllInputData;
        protected global::System.Web.UI.WebControls.Button UnCheckAllInputData;
        protected global::System.Web.UI.WebControls.Button CheckAllBlock;
        protected global::System.Web.UI.WebControls.Button UnCheckAllBlock;
        protected global::System.Web.UI.WebControls.Button ButtonApply;
        protected global::System.Web.UI.WebControls.Button ButtonUndo;
        protected global::System.Web.UI.WebControls.Button ButtonCancel;
        protected global::System.Web.UI.WebControls.Label GridTitle;
        protected global::System.Web.UI.WebControls.GridView gvUserBalanceCheckList;
    }
}
