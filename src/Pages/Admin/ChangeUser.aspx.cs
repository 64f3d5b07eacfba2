/*
 * Creates or edits one user account. On first load the user comes from the Users page through the
 * typed PreviousPage, or is a new User when none is passed, and is kept in ViewState across
 * postbacks. InitFieldUser copies it into the controls, and ButtonApply_Click copies the controls
 * back and packs the check boxes into UserFlag. It then inserts or updates through UsersManager,
 * logs the outcome and returns to Users on success.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using LANNOFEN.Contents;
using LANNOFEN.Models;
using LANNOFEN.Authentication;

namespace LANNOFEN.Pages.Admin
{
    /// <summary>
    /// Страница создания и редактирования пользователя
    /// </summary>
    public partial class ChangeUser : System.Web.UI.Page
    {
        /// <summary>
        /// Редактируемый пользователь, ID = -1 - новый
        /// </summary>
        public User FChangeUser
        {
            // Kept in ViewState so the object being edited survives each postback; it is null
            // until Page_Load or a handler assigns it.
            get { return (User)ViewState["CheckedUser"]; }
            set { ViewState["CheckedUser"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Users lUsers = PreviousPage;
                // PreviousPage is null when the page is opened directly rather than by transfer,
                // so FChangeUser stays null until InitFieldUser creates a new user.
                if (lUsers != null) FChangeUser = lUsers.CheckedUser;
                InitFieldUser();
            }
        }

        /// <summary>
        /// Заполнение полей страницы из FChangeUser
        /// </summary>
        private void InitFieldUser()
        {
            if (FChangeUser == null) FChangeUser = new User();

            // Lists are bound before any SelectedValue is set, because a value can be selected
            // only once it exists among the items.
            ddlRole.DataSource = UsersManager.GetRoleList();
            ddlRole.DataBind();
            ddlDepartment.DataSource = ModelsManager.GetDepartmentList();
            ddlDepartment.DataBind();

            tbFamily.Text = FChangeUser.Family;
            tbFirstName.Text = FChangeUser.FirstName;
            tbSecondName.Text = FChangeUser.SecondName;
            tbLogin.Text = FChangeUser.Name;
            tbPassword.Text = FChangeUser.Password;
            // A role or department ID missing from its list is skipped rather than assigned, since
            // setting an absent SelectedValue throws; the first item then stays selected.
            if (ddlRole.Items.FindByValue(FChangeUser.UserRoleID.ToString()) != null) ddlRole.SelectedValue = FChangeUser.UserRoleID.ToString();
            if (ddlDepartment.Items.FindByValue(FChangeUser.UserDepartmentID.ToString()) != null) ddlDepartment.SelectedValue = FChangeUser.UserDepartmentID.ToString();
            tbOfficeName.Text = FChangeUser.OfficeName;
            tbEMail.Text = FChangeUser.EMail;
            tbPhone.Text = FChangeUser.Phone;
            cbCheckAutoPassword.Checked = FChangeUser.CheckAutoPassword;
            cbCheckAddNewReportParameter.Checked = FChangeUser.CheckAddNewReportParameter;
            cbCheckEconomicDepartment.Checked = FChangeUser.CheckEconomicDepartment;
            cbCheckFilialDepartment.Checked = FChangeUser.CheckFilialDepartment;
            cbCheckRegionDirection.Checked = FChangeUser.CheckRegionDirection;
            cbCheckRKCU.Checked = FChangeUser.CheckRKCU;
        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Server.Transfer("~/Pages/Admin/Users.aspx");
        }

        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            bool lResult = false;
            lblExecuteError.Visible = false;
            if (FChangeUser == null) FChangeUser = new User();
            // The ID is read before the fields are overwritten; a value above zero means an
            // existing user to update, and anything else a new one to insert.
            int lOldID = FChangeUser.ID;

            // новый пароль действует с сегодняшнего дня (срок пароля проверяется при входе)
            if (FChangeUser.Password != tbPassword.Text) FChangeUser.DatePassword = DateTime.Today;
            // The password comparison just above must run before Password is overwritten here,
            // otherwise a changed password would never reset DatePassword.
            FChangeUser.Family = tbFamily.Text;
            FChangeUser.FirstName = tbFirstName.Text;
            FChangeUser.SecondName = tbSecondName.Text;
            FChangeUser.Name = tbLogin.Text;
            FChangeUser.Password = tbPassword.Text;
            // Requires both lists to have a selected item with an integer value.
            FChangeUser.UserRoleID = int.Parse(ddlRole.SelectedValue);
            FChangeUser.UserRoleName = ddlRole.SelectedItem.Text;
            FChangeUser.UserDepartmentID = int.Parse(ddlDepartment.SelectedValue);
            FChangeUser.UserDepartmentName = ddlDepartment.SelectedItem.Text;
            FChangeUser.OfficeName = tbOfficeName.Text;
            FChangeUser.EMail = tbEMail.Text;
            FChangeUser.Phone = tbPhone.Text;
            // биты UserFlag, как их разбирает User.SetFlagFields
            FChangeUser.UserFlag = (cbCheckAutoPassword.Checked ? 1 : 0) | (cbCheckAddNewReportParameter.Checked ? 2 : 0)
                | (cbCheckEconomicDepartment.Checked ? (long)Authentication.UserFlag.Economic : 0) | (cbCheckFilialDepartment.Checked ? (long)Authentication.UserFlag.Filial : 0)
                | (cbCheckRegionDirection.Checked ? (long)Authentication.UserFlag.Region : 0) | (cbCheckRKCU.Checked ? 32 : 0);

            // UserFlag now holds 1 for auto password, 2 for the report parameter and 32 for RKCU,
            // plus the enum bits; with only auto password and RKCU checked it is 1 | 32 = 33. Only
            // the save calls are guarded, so an exception leaves lResult false.
            try
            {
                if (lOldID > 0) lResult = UsersManager.UpdateUser(FChangeUser);
                else lResult = UsersManager.InsertUser(FChangeUser);
                if (!lResult) lblExecuteError.Text = LANNOFENConstants.msgUserParameterError;
            }
            catch (Exception ex)
            {
                // A message containing the index marker gets the index-error text; any other
                // exception gets the general update error.
                if (ex.Message.IndexOf(LANNOFENConstants.fndExcpUserIndexError) > -1) lblExecuteError.Text = LANNOFENConstants.msgUserIndexError;
                else lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
            }

            // 3 - обновление, 4 - создание, 2 - ошибка
            ModelsManager.InsertLogOut(ModelsManager.GetLogMessage((lOldID > 0 ? LANNOFENConstants.lgUpdateUser : LANNOFENConstants.lgInsertUser) + " | " + FChangeUser.Name, lResult ? (lOldID > 0 ? 3 : 4) : (int)TypeMessage_Log.Error), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
            // The log call above runs on success and failure alike, with type 3, 4 or the error
            // type; it reads the session user's ID, so a signed-in user is needed.
            if (lResult)
                Server.Transfer("~/Pages/Admin/Users.aspx");
            else
                lblExecuteError.Visible = true;
        }

        /// <summary>
        /// Hides Page.PreviousPage with a typed cast; a null previous page yields null, while a
        /// page of another type throws InvalidCastException.
        /// </summary>
        public new Users PreviousPage
        {
            get
            {
                return (Users)base.PreviousPage;
            }
        }
    }
}
