/*
 * Checks which page addresses AuthenticationManager.IsPageProtectedChecked refuses, where true
 * means refused. Each assertion adds a page to the fixed site prefix and passes null, an empty
 * User, or a User with one of two role names. Together they fix which pages are open to anyone,
 * which need either role, which belong to one role, and that unlisted pages are refused.
 */
using System;
using LANNOFEN.Authentication;
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Page protection by role: AuthenticationManager.IsPageProtectedChecked (true = refused).
    /// </summary>
    public class PageProtectionTests
    {
        const string Site = "http://127.0.0.1:8080/Pages/";

        /// <summary>
        /// Only the role name varies between the users this builds.
        /// </summary>
        static User Signed(string ARoleName) =>
            new User(5, "Иванов", "Иван", "Иванович", "ivanov", "p", 1, ARoleName, 1, "Филиал", "", "", "", 0, DateTime.Now);

        static bool Refused(User AUser, string APage) => AuthenticationManager.IsPageProtectedChecked(AUser, Site + APage);

        static readonly User Admin = Signed("Администратор");
        static readonly User Worker = Signed("Пользователь");

        [Fact]
        public void OpenPagesNeedNoSignIn()
        {
            Assert.False(Refused(null, "Login.aspx"));
            // A query string on an open page still passes.
            Assert.False(Refused(new User(), "ErrorPage/Error504.aspx?aspxerrorpath=/x"));
        }

        [Fact]
        public void SignedInPagesAreOpenToBothRolesOnly()
        {
            Assert.True(Refused(new User(), "Navigation.aspx"));
            Assert.False(Refused(Admin, "Navigation.aspx"));
            Assert.False(Refused(Worker, "Admin/ChangePassword.aspx"));
        }

        [Fact]
        public void AdministratorPagesRefuseUsers()
        {
            Assert.False(Refused(Admin, "Directorys/ChangeMetric.aspx"));
            Assert.True(Refused(Worker, "Directorys/ChangeMetric.aspx"));
            Assert.True(Refused(null, "Admin/Users.aspx"));
        }

        [Fact]
        public void UserPagesRefuseAdministrators()
        {
            Assert.False(Refused(Worker, "ReportsParameterList.aspx"));
            Assert.True(Refused(Admin, "ReportsParameterList.aspx"));
        }

        [Fact]
        public void UnlistedPagesAndQueryTextAreRefused()
        {
            Assert.True(Refused(Admin, "Unknown.aspx"));
            // A page name inside the query text does not make the address open.
            Assert.True(Refused(Worker, "Directorys/RegionList.aspx?Login.aspx"));
        }
    }
}
