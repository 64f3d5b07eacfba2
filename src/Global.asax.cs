using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using LANNOFEN.Contents;
using LANNOFEN.Authentication;
using LANNOFEN.Models;

namespace LANNOFEN
{
    /// <summary>
    /// Application hooks. Only Application_Error has behaviour; the others are empty.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
        }

        protected void Session_Start(object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
            try
            {
                Exception exc = Server.GetLastError();
                if (exc != null && Context.Session != null)
                {
                    // Stores only the inner exception, for the error page to read. It is null when
                    // the failure had no inner cause. Session is not available for every request
                    // (a missing page, for one), and then nothing is stored.
                    Session["ErrorException"] = exc.InnerException;
                }
                // Clear the error from the server.
                Server.ClearError();

                // false skips Response.End, so no ThreadAbortException is raised inside this
                // handler. ClearError must run first, otherwise ASP.NET would still render its own
                // error page instead of redirecting.
                Response.Redirect("~/Pages/ErrorPage/Error504.aspx",false);

            }
            catch (Exception)
            {
                // Last resort when the redirect path itself fails; the text is written directly
                // into the response.
                Response.Write("К сожалению произошла критическая ошибка. Нажмите кнопку 'Назад' в браузере и попробуйте ещё раз. ");
            }
        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {
        }
    }
}
