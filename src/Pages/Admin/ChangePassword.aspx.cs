/*
 * Lets a signed-in user change their own password. The handler first checks that both new-password
 * boxes match and that the manager accepts the login and old password. It then writes a log entry,
 * reloads the session user with the new password and moves to the navigation page. On any failure
 * it shows one generic error.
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
    /// Смена пароля пользователем, вошедшим в систему (обязательна при временном пароле - бит 1 UserFlag)
    /// </summary>
    public partial class ChangePassword : System.Web.UI.Page
    {
        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            User lUser = AuthenticationManager.GetAuthenticationUserModel(Session);
            lblExecuteError.Visible = false;
            // The && chain stops early, so ChangeUserPassword is called only when a session user
            // exists and the confirmation matches the new password.
            if (lUser != null && tbNewPassword.Text == tbConfirmPassword.Text
                && UsersManager.ChangeUserPassword(lUser, tbLogin.Text, tbOldPassword.Text, tbNewPassword.Text))
            {
                ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgChangePasswordUser + " | " + lUser.Name, 3), 1, lUser.ID);
                // пользователь сессии перечитывается: новый пароль, флаги и дата пароля
                Session[LANNOFENConstants.SESSION_ACTIVE_USER_MODEL] = UsersManager.GetOnlyOneUser(lUser.Name, tbNewPassword.Text);
                Response.Redirect("~/Pages/Navigation.aspx");
            }
            else
            {
                lblExecuteError.Text = LANNOFENConstants.msgUserParameterError;
                lblExecuteError.Visible = true;
            }
        }
    }
}
