/*
 * Exercises the running program over HTTP with Browser: sign-in per role and the menu it leads to,
 * refused sign-ins, sign-out with its log row, and the error page. Users other than admin come
 * from Db.NewUser. SignOuts counts log rows, so sign-out is checked as a difference of one rather
 * than an absolute total. Page protection is checked by requesting a page and expecting a redirect
 * to Login.aspx.
 */
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Sign-in, sign-out, the menu of each role and the protection of pages, over HTTP on the started program.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Counts LogOut rows of TypeFlag 2 whose message contains the admin sign-out text
        /// anywhere, since the pattern has % on both sides.
        /// </summary>
        static long SignOuts() =>
            System.Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM LogOut WHERE TypeFlag = 2 AND LogMessage LIKE @Message", ("@Message", "%Выход из системы admin%")));

        [Fact]
        public void AdministratorSignsInAndSeesNineSections()
        {
            var lBrowser = new Browser();
            lBrowser.SignIn("admin", "admin");
            Assert.EndsWith("/Pages/Navigation.aspx", lBrowser.Url.AbsolutePath);
            foreach (var lSection in new[] { "Пользователи", "Права пользователей", "Логи приложения", "Филиалы", "Состав филиалов",
                                              "Регионы", "Региональные дирекции", "Показатели", "Активные показатели" })
                Assert.Contains("value=\"" + lSection + "\"", lBrowser.Html);
            // The administrator's menu lacks the data-entry section that a user's menu has.
            Assert.DoesNotContain("value=\"Ввод данных\"", lBrowser.Html);
        }

        [Fact]
        public void UserSeesTwoSections()
        {
            var lBrowser = new Browser();
            lBrowser.SignIn(Db.NewUser("Пользователь", 0), "pass");
            Assert.EndsWith("/Pages/Navigation.aspx", lBrowser.Url.AbsolutePath);
            Assert.Contains("value=\"Ввод данных\"", lBrowser.Html);
            Assert.Contains("value=\"Отчеты\"", lBrowser.Html);
            Assert.DoesNotContain("value=\"Пользователи\"", lBrowser.Html);
        }

        [Fact]
        public void RefusedSignIns()
        {
            var lBrowser = new Browser();
            lBrowser.SignIn("admin", "wrong");
            Assert.EndsWith("/Pages/Login.aspx", lBrowser.Url.AbsolutePath);
            Assert.Contains("_lblAuthenticationError\"", lBrowser.Html);

            // a password older than DatePasswordPeriodExecuting years signs nobody in
            lBrowser.SignIn(Db.NewUser("Пользователь", 0, "pass", 3), "pass");
            Assert.Contains("_lblPasswordDateFailed\"", lBrowser.Html);
            // The refused sign-in left no user in the session, so Navigation sends back to Login.
            lBrowser.Get("/Pages/Navigation.aspx");
            Assert.EndsWith("/Pages/Login.aspx", lBrowser.Url.AbsolutePath);
        }

        [Fact]
        public void SignOutReturnsToLoginAndProtectsPagesAgain()
        {
            var lBrowser = new Browser();
            lBrowser.Get("/Pages/Directorys/RegionList.aspx");
            Assert.EndsWith("/Pages/Login.aspx", lBrowser.Url.AbsolutePath);

            lBrowser.SignIn("admin", "admin");
            // Read before the logout, so the +1 check counts only this sign-out, whatever earlier
            // runs logged.
            long lSignOuts = SignOuts();
            // The logout control is fired through PostBack with its name, as the page's link
            // script would, rather than posted as a button.
            lBrowser.PostBack(lBrowser.NameOf("lbLogout"));
            Assert.EndsWith("/Pages/Login.aspx", lBrowser.Url.AbsolutePath);
            Assert.Equal(lSignOuts + 1, SignOuts());
            lBrowser.Get("/Pages/Navigation.aspx");
            Assert.EndsWith("/Pages/Login.aspx", lBrowser.Url.AbsolutePath);
        }

        [Fact]
        public void UnhandledErrorEndsOnError504WithItsMessage()
        {
            var lBrowser = new Browser();
            lBrowser.Get("/Pages/Login.aspx");
            // A __VIEWSTATE that is not valid Base-64 makes the page fail while reading view
            // state, and the test expects that message in lblResult.
            lBrowser.Post(lBrowser.NameOf("btnLogin"), ("__VIEWSTATE", "not a view state"));
            Assert.EndsWith("/Pages/ErrorPage/Error504.aspx", lBrowser.Url.AbsolutePath);
            Assert.Contains("Base-64", lBrowser.Text("lblResult"));
            // the session now holds the error but no user: protected pages still send to Login
            foreach (string lPage in new[] { "/Pages/Admin/Users.aspx", "/Pages/MetricsList.aspx" })
            {
                lBrowser.Get(lPage);
                Assert.EndsWith("/Pages/Login.aspx", lBrowser.Url.AbsolutePath);
            }

            // an error with no session state (a page that does not exist) ends there too
            lBrowser.Get("/Pages/NoSuchPage.aspx");
            // A request for a page that does not exist also ends on Error504.
            Assert.EndsWith("/Pages/ErrorPage/Error504.aspx", lBrowser.Url.AbsolutePath);
        }
    }
}
