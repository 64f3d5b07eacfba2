using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;

namespace LANNOFEN.Pages.ErrorPage
{
    /// <summary>
    /// Страница, на которую перекидывает при ошибке сессии.
    /// </summary>
    public partial class Error504 : System.Web.UI.Page
    {
        #region Методы

        /// <summary>
        /// Действие при загрузке страницы.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Exception lError = Session["ErrorException"] as Exception;
            if (lError != null) lblResult.Text = Server.HtmlEncode(lError.Message);
        }

        #endregion
    }
}
