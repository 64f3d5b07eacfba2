/*
 * Shows a navigation menu whose labels and buttons depend on the session user: an anonymous user
 * sees none of them, an admin gets nine buttons leading to directory and administration pages, and
 * any other user gets a data-entry button and a reports button. Page_Load calls Init_Button on
 * every request, including postbacks. Init_Button sets each button's caption and attaches its
 * Click handler. Each handler only redirects, apart from ButtonReport_Click, which picks its
 * target from the user's flag bits.
 */
using LANNOFEN.Authentication;
using LANNOFEN.Contents;
using System;
using System.Web;

namespace LANNOFEN.Pages
{
    public partial class Navigation : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Init_Button();
        }

        /// <summary>
        /// Hides, labels or wires each control for the current request. All ten buttons are handled
        /// in every branch, either hidden or given a caption and a handler, and btnTen ends up
        /// hidden in all three branches.
        /// </summary>
        protected void Init_Button()
        {
            User lAuthenticationUser = AuthenticationManager.GetAuthenticationUserModel(Session);
            // A missing session user, or one whose ID is zero or negative, is treated as not
            // logged in, so every label and button is hidden.
            if ((lAuthenticationUser == null) || (lAuthenticationUser.ID <= 0))
            {
                lblFirst.Visible = false;
                lblSecond.Visible = false;
                lblThree.Visible = false;
                lblFour.Visible = false;

                btnOne.Visible = false;
                btnTwo.Visible = false;
                btnThree.Visible = false;
                btnFour.Visible = false;
                btnFive.Visible = false;
                btnSix.Visible = false;
                btnSeven.Visible = false;
                btnEight.Visible = false;
                btnNine.Visible = false;
                btnTen.Visible = false;
            }
            else
            {
                if (AuthenticationManager.IsAdmin(lAuthenticationUser))
                {
                    lblFirst.Visible = true;
                    lblSecond.Visible = true;
                    lblThree.Visible = true;
                    lblFour.Visible = true;

                    // Click handlers are attached here on each load rather than once, because
                    // delegates added in code are not kept between requests. Without this the
                    // postback from a click would find no handler and nothing would happen.
                    btnOne.Text = "Пользователи";
                    btnOne.Click += new EventHandler(ButtonUsers_Click);

                    btnTwo.Text = "Права пользователей";
                    btnTwo.Click += new EventHandler(ButtonManagerUsers_Click);

                    btnThree.Text = "Логи приложения";
                    btnThree.Click += new EventHandler(ButtonLogOuts_Click);

                    btnFour.Text = "Филиалы";
                    btnFour.Click += new EventHandler(ButtonDepartments_Click);

                    btnFive.Text = "Состав филиалов";
                    btnFive.Click += new EventHandler(ButtonDepListInPeriod_Click);

                    btnSix.Text = "Регионы";
                    btnSix.Click += new EventHandler(ButtonRegions_Click);

                    btnSeven.Text = "Региональные дирекции";
                    btnSeven.Click += new EventHandler(ButtonDepIncludeRegion_Click);

                    btnEight.Text = "Показатели";
                    btnEight.Click += new EventHandler(ButtonMetricList_Click);

                    btnNine.Text = "Активные показатели";
                    btnNine.Click += new EventHandler(ButtonMetricListInPeriod_Click);

                    btnTen.Visible = false;
                }
                else
                {
                    // Only two labels are shown for a regular user, and their texts and CSS class
                    // are overwritten from constants. btnOne and btnFour are the only buttons left
                    // visible.
                    lblFirst.Text = LANNOFENConstants.NAVIGATION_USER_INPUT;
                    lblFirst.CssClass = "lblChangeUser";
                    lblFirst.Visible = true;
                    lblSecond.Text = LANNOFENConstants.NAVIGATION_USER_REPORT;
                    lblSecond.CssClass = "lblChangeUser";
                    lblSecond.Visible = true;
                    lblThree.Visible = false;
                    lblFour.Visible = false;

                    btnOne.Text = "Ввод данных";
                    btnOne.Click += new EventHandler(ButtonReports_Click);

                    btnTwo.Visible = false;
                    btnThree.Visible = false;

                    btnFour.Text = "Отчеты";
                    btnFour.Click += new EventHandler(ButtonReport_Click);                 

                    btnFive.Visible = false;
                    btnSix.Visible = false;
                    btnSeven.Visible = false;
                    btnEight.Visible = false;
                    btnNine.Visible = false;
                    btnTen.Visible = false;
                }
            }
        }

        /// <summary>
        /// Reads the user from the session again, because this runs on a later postback. Flag bit
        /// 32 is tested first, so a user with both bit 32 and the Economic bit goes to the
        /// parameter page. If neither bit is set, or there is no user, no redirect happens and the
        /// menu is simply shown again.
        /// </summary>
        protected void ButtonReport_Click(object sender, EventArgs e)
        {
            User lUser = AuthenticationManager.GetAuthenticationUserModel(Session);
            if (lUser != null)
            {
                if ((lUser.UserFlag & 32L) == 32L)
                {
                    Response.Redirect("~/Pages/Directorys/GetReportParameterForRKCU.aspx");
                }
                else if ((lUser.UserFlag & (long)Authentication.UserFlag.Economic) == (long)Authentication.UserFlag.Economic)
                {
                    // Builds the target from the ReportServerUrl app setting. The folder path is
                    // appended directly, so the setting has to end with a slash.
                    Response.Redirect(System.Configuration.ConfigurationManager.AppSettings["ReportServerUrl"] + "Reports/Pages/Folder.aspx?ItemPath=%2fLANNOFEN");
                }

            }
        }

        /// <summary>
        /// The path has no "~/", so the browser resolves it against the current URL, giving
        /// Pages/Admin/Users.aspx when the request comes from this page.
        /// </summary>
        protected void ButtonUsers_Click(object sender, EventArgs e)
        {
            Response.Redirect("Admin/Users.aspx");
        }

        protected void ButtonReports_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/ReportsParameterList.aspx");
        }

        protected void ButtonManagerUsers_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Admin/ManagerUsers.aspx");
        }

        protected void ButtonLogOuts_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Admin/LogOuts.aspx");
        }

        protected void ButtonDepartments_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Directorys/DepartmentList.aspx");
        }

        protected void ButtonRegions_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Directorys/RegionList.aspx");
        }

        protected void ButtonDepIncludeRegion_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Directorys/DepIncludeRegionList.aspx");
        }

        protected void ButtonDepListInPeriod_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Directorys/DepListInPeriodList.aspx");
        }

        protected void ButtonMetricList_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Directorys/MetricList.aspx");
        }

        protected void ButtonMetricListInPeriod_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Directorys/MetricListInPeriodList.aspx");
        }
    }
}
