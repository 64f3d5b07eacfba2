/*
 * Checks the entered credentials through AuthenticationManager and then the age of the user's
 * password. An expired password shows a message and replaces the session user with an empty User.
 * Otherwise the user goes to the change-password page when bit 0 of UserFlag is set, or to the
 * navigation page when it is not. Failed credentials only show an error label.
 */
using System;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;

namespace LANNOFEN.Pages
{
    /// <summary>
    /// Страница, с которой осуществляется аутентификация пользователя.
    /// </summary>
    public partial class Login : System.Web.UI.Page
    {
        #region Методы

        /// <summary>
        /// Действие при загрузке страницы.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Действие при нажатии на кнопку Login.
        /// </summary>
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            User user;
            if (AuthenticationManager.LoginUser(Session, txtUserName.Text, txtPassword.Text, out user))
            {
                // A password counts as expired once its date plus DatePasswordPeriodExecuting
                // years has passed. For example, with a period of 1, a password set two years ago
                // is expired.
                if (user.DatePassword.AddYears(LANNOFENConstants.DatePasswordPeriodExecuting) < DateTime.Now)
                {
                    lblPasswordDateFailed.Visible = true;
                    AuthenticationManager.AddAuthenticationUserInSession(Session, new User());
                }
                else
                {
                    // Tests only the lowest bit. UserFlag 3 (binary 11) leads to the
                    // change-password page, while 2 (binary 10) leads to navigation.
                    if ((user.UserFlag & 1) == 1)
                        Response.Redirect("~/Pages/Admin/ChangePassword.aspx");
                    else
                        Response.Redirect("~/Pages/Navigation.aspx");
                }
            }
            else
            {
                lblAuthenticationError.Visible = true;
            }
        }
        #endregion
    }
}
