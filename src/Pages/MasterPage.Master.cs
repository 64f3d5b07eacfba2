using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;

namespace LANNOFEN.Pages
{
    /// <summary>
    /// Мастер-страница для основных страниц.
    /// </summary>
    public partial class MasterPage : System.Web.UI.MasterPage
    {

        #region Поля и свойства

        /// <summary>
        /// Активный пользователь.
        /// </summary>
        public User FActiveUser
        {
            get;
            set;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Действие при загрузке страницы.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Authentication must run first, because ProtectAdminPages reads FActiveUser, which it
            // sets.
            CheckAuthentication();
            ProtectAdminPages(FActiveUser);

            // The navigation link is hidden only on the login page.
            if (!this.Request.Url.ToString().Contains("Login.aspx", StringComparison.InvariantCultureIgnoreCase))
                lbNavigation.Visible = true;
        }

        /// <summary>
        /// Проверка аутентификации и авторизации пользователя.
        /// </summary>
        private void CheckAuthentication()
        {
            // The login page is skipped, otherwise an unauthenticated user would be sent back to
            // it endlessly.
            if (!RequestContains("Login"))
            {
                User user;
                if (AuthenticationManager.IsUserAuthenticated(this.Session, out user))
                {
                    FActiveUser = user;
                    // Only a user with a positive ID shows a name and the logout link.
                    if (FActiveUser.ID > 0)
                    {
                        lblName.Text = FActiveUser.Name;
                        lbLogout.Visible = true;
                    }
                }
                else
                {
                    // The out value is stored even when the check fails, before the redirect.
                    FActiveUser = user;
                    this.Response.Redirect("~/Pages/Login.aspx");
                }
            }
        }
 
        /// <summary>
        /// Проверка доступа к запрошенной странице для аутентифицированного пользователя.
        /// </summary>
        /// <param name="AActiveUser">Пользователь, который запросил доступ.</param>
        private void ProtectAdminPages(User AActiveUser)
        {
            if (AuthenticationManager.IsPageProtectedChecked(AActiveUser, this.Request.Url.ToString()))
            {
                this.Response.Redirect("~/Pages/Login.aspx");
            }
        }
  
        /// <summary>
        /// Проверка текущей адресной строки на вхождение искомой строки.
        /// </summary>
        /// <param name="pageName">Строка.</param>
        /// <returns>Возвращает true если строка входит, иначе false.</returns>
        private bool RequestContains(string pageName)
        {
            string requestedPage = this.Request.Url.ToString();
            // Only the part before ".aspx" is matched. For example, "/Pages/Login.aspx?x=1" is cut
            // to "/Pages/Login", so text in the query string does not count.
            int extensionIndex = requestedPage.IndexOf(".aspx", StringComparison.OrdinalIgnoreCase);
            string requestPath = extensionIndex >= 0 ? requestedPage.Substring(0, extensionIndex) : requestedPage;

            return requestPath.Contains(pageName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Действие при нажатии на кнопку выхода.
        /// </summary>
        protected void lbLogout_Click(object sender, EventArgs e)
        {
            AuthenticationManager.LogoutUser(this.Response, this.Session);
        }

        /// <summary>
        /// Действие при нажатии на кнопку возврата на старницу навигации по метрикам.
        /// </summary>
        protected void lbNavigation_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("~/Pages/Navigation.aspx");
        }

        #endregion
    }
}
