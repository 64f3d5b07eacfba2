using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Administration over HTTP: users (Users, ChangeUser), password change, region rights (ManagerUsers,
    /// ChangeManagerUser) and the application log (LogOuts), reached from the administrator's menu.
    /// </summary>
    public class AdminTests
    {
        /// <summary>
        /// Eight hex characters of a new Guid keep logins and names apart from rows left by earlier
        /// runs, since the tests never delete what they make. For example "u" gives a
        /// nine-character login.
        /// </summary>
        static string Unique(string APrefix) => APrefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>The administrator signed in, on the page behind the given menu button.</summary>
        static Browser Menu(string AButton)
        {
            var b = new Browser();
            b.SignIn("admin", "admin");
            b.Get("/Pages/Navigation.aspx");
            b.Post(b.NameOf(AButton));
            return b;
        }

        /// <summary>The table row showing AText in a cell, or null.</summary>
        static string Row(string AHtml, string AText) =>
            Regex.Matches(AHtml, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value)
                .FirstOrDefault(r => r.Contains(">" + AText + "<"));

        /// <summary>
        /// An image button is pressed by posting its click coordinates as name.x and name.y. Its
        /// bare name is not enough.
        /// </summary>
        static (string Name, string Value)[] Image(string AName) => new[] { (AName + ".x", "5"), (AName + ".y", "5") };

        /// <summary>Runs the __doPostBack link of the row (a grid's Select).</summary>
        static void SelectRow(Browser b, string ARow)
        {
            // The quotes in the href may be raw or encoded as &#39;. Group 1 is the event target
            // and group 2 the argument. A row without such a link posts two empty strings.
            var m = Regex.Match(ARow, "__doPostBack\\((?:&#39;|')([^&']*)(?:&#39;|'),(?:&#39;|')([^&']*)(?:&#39;|')\\)");
            b.PostBack(m.Groups[1].Value, m.Groups[2].Value);
        }

        /// <summary>Users → new → ChangeUser with these values → Apply; returns the page reached.</summary>
        static string ChangeUser(Browser b, string AFamily, string ALogin, string APassword, bool ATemporary = false)
        {
            b.Get("/Pages/Admin/Users.aspx");
            // No submit button is named; the image coordinates alone raise the click.
            b.Post(null, Image(b.NameOf("NewUser")));
            // Confirms the edit page was reached, since NameOf throws for a control not on the
            // page.
            Assert.Contains("tbFamily", b.Html);
            // A null value removes cbCheckAutoPassword from the form, so it posts unticked. "on"
            // ticks it.
            var lFields = new[] { (b.NameOf("tbFamily"), AFamily), (b.NameOf("tbFirstName"), "Иван"), (b.NameOf("tbLogin"), ALogin),
                (b.NameOf("tbPassword"), APassword), (b.NameOf("ddlRole"), "2"), (b.NameOf("cbCheckAutoPassword"), ATemporary ? "on" : null) };
            return b.Post(b.NameOf("ButtonApply"), lFields);
        }

        /// <summary>
        /// A fresh Browser, so the sign-in runs in its own session and none of the caller's cookies
        /// carry over.
        /// </summary>
        static bool SignsIn(string ALogin, string APassword) => new Browser().SignIn(ALogin, APassword).Contains("Главное меню");

        [Fact]
        public void NewUserIsListedAndSignsIn()
        {
            string lLogin = Unique("u"), lFamily = Unique("Петров");
            var b = Menu("btnOne");
            Assert.Contains("GridViewUsersList", b.Html);
            ChangeUser(b, lFamily, lLogin, "p1");
            // Apply returns to the user list, so the new login's row is looked up there.
            Assert.NotNull(Row(b.Html, lLogin));
            Assert.Contains(lFamily, Row(b.Html, lLogin));
            Assert.True(SignsIn(lLogin, "p1"));
        }

        [Fact]
        public void BlockingStopsSignInAndUnblockingRestoresIt()
        {
            string lLogin = Unique("b");
            var b = Menu("btnOne");
            ChangeUser(b, "Блок", lLogin, "p1");
            // Each grid row has its own ibBlockUser, so the name is taken from this user's row.
            // The same image both blocks and unblocks.
            b.Post(null, Image(Regex.Match(Row(b.Html, lLogin), "name=\"([^\"]*ibBlockUser)\"").Groups[1].Value));
            Assert.Contains("locked.png", Row(b.Html, lLogin));
            Assert.False(SignsIn(lLogin, "p1"));

            b.Post(null, Image(Regex.Match(Row(b.Html, lLogin), "name=\"([^\"]*ibBlockUser)\"").Groups[1].Value));
            Assert.Contains("unlock.png", Row(b.Html, lLogin));
            Assert.True(SignsIn(lLogin, "p1"));

            // another administrator blocks the user meanwhile; blocking from this page, which showed him unblocked, keeps him blocked
            var a = Menu("btnOne");
            a.Post(null, Image(Regex.Match(Row(a.Html, lLogin), "name=\"([^\"]*ibBlockUser)\"").Groups[1].Value));
            // b still holds the page from before a's post, so it presses the button from the
            // unblocked view.
            b.Post(null, Image(Regex.Match(Row(b.Html, lLogin), "name=\"([^\"]*ibBlockUser)\"").Groups[1].Value));
            Assert.False(SignsIn(lLogin, "p1"));
        }

        [Fact]
        public void PasswordChangeLetsSignInWithTheNewPasswordOnly()
        {
            string lLogin = Unique("c");
            // Passing true ticks cbCheckAutoPassword, so the first sign-in is sent to
            // ChangePassword.
            ChangeUser(Menu("btnOne"), "Смена", lLogin, "old1", true);

            var u = new Browser();
            u.SignIn(lLogin, "old1");
            // Url is the address after redirects, so this checks where sign-in landed.
            Assert.EndsWith("Admin/ChangePassword.aspx", u.Url.AbsolutePath);
            u.Post(u.NameOf("ButtonApply"), (u.NameOf("tbLogin"), lLogin), (u.NameOf("tbOldPassword"), "old1"),
                (u.NameOf("tbNewPassword"), "new2"), (u.NameOf("tbConfirmPassword"), "new2"));
            Assert.EndsWith("Navigation.aspx", u.Url.AbsolutePath);

            Assert.False(SignsIn(lLogin, "old1"));
            var n = new Browser();
            n.SignIn(lLogin, "new2");
            Assert.EndsWith("Navigation.aspx", n.Url.AbsolutePath); // the temporary-password bit is cleared
        }

        [Fact]
        public void GrantedRegionRightIsListedAfterReload()
        {
            string lLogin = Unique("r"), lFamily = Unique("Регионов"), lRegion = Unique("Регион ");
            var b = Menu("btnOne");
            ChangeUser(b, lFamily, lLogin, "p1");
            b.Get("/Pages/Directorys/RegionList.aspx");
            // A region made here gives a row in the rights grid that no other test touches.
            b.Post(null, Image(b.NameOf("NewRegion")));
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("tbName"), lRegion), (b.NameOf("tbCode"), "99"), (b.NameOf("tbSort"), "99"));

            b.Get("/Pages/Navigation.aspx");
            b.Post(b.NameOf("btnTwo"));
            SelectRow(b, Row(b.Html, lLogin));
            Assert.Contains(lFamily, b.Html);
            // Each region row has its own cbCheckRead, so the name is taken from that row.
            string lRead = Regex.Match(Row(b.Html, lRegion), "name=\"([^\"]*cbCheckRead)\"").Groups[1].Value;
            b.Post(b.NameOf("ButtonApply"), (lRead, "on"));
            b.Post(b.NameOf("ButtonApply")); // a second Apply saves the same rights again, no duplicate rows
            // After Apply the rights edit page, with its check grid, is still shown.
            Assert.Contains("gvUserBalanceCheckList", b.Html);

            // Cancel returns to the list. Selecting the user again reloads the rights from the
            // database rather than from the posted form.
            b.Post(b.NameOf("ButtonCancel"));
            SelectRow(b, Row(b.Html, lLogin));
            // The pattern needs checked to come after the name inside the same tag.
            Assert.Matches("cbCheckRead\"[^>]*checked", Row(b.Html, lRegion));
            Assert.DoesNotMatch("cbCheckWrite\"[^>]*checked", Row(b.Html, lRegion));
        }

        [Fact]
        public void LogShowsSignInOfTodayAndIsEmptyAfterClearing()
        {
            string lLogin = Unique("l");
            ChangeUser(Menu("btnOne"), "Журнал", lLogin, "p1");
            Assert.True(SignsIn(lLogin, "p1"));

            var b = Menu("btnThree");
            // dd.MM.yyyy is the form's date format. The default begin date is seven days before
            // the test machine's date.
            string lToday = DateTime.Today.ToString("dd.MM.yyyy");
            Assert.Equal(DateTime.Today.AddDays(-7).ToString("dd.MM.yyyy"), b.Value(b.NameOf("tbBeginDate")));
            b.Post(b.NameOf("btnSelect"), (b.NameOf("tbBeginDate"), lToday), (b.NameOf("tbEndDate"), lToday));
            Assert.Contains("Вход в систему " + lLogin, b.Html);

            // The assertions after clearing check both that the login is gone and that the
            // empty-period message appears.
            b.Post(b.NameOf("btnClear"));
            Assert.DoesNotContain(lLogin, b.Html);
            Assert.Contains("Записей за период нет", b.Html);
        }

        [Fact]
        public void RefusalsSaveNothing()
        {
            string lLogin = Unique("x"), lFamily = Unique("Отказ");
            var b = Menu("btnOne");
            // Each tuple blanks one of family, login or password, and each must be refused.
            foreach (var (lF, lL, lP) in new[] { ("", lLogin, "p1"), (lFamily, "", "p1"), (lFamily, lLogin, "") })
            {
                ChangeUser(b, lF, lL, lP);
                Assert.Contains("Не корректные данные", b.Html);
            }
            ChangeUser(b, lFamily, lLogin, "p1");
            ChangeUser(b, lFamily + "2", lLogin, "p1"); // the same login and password (IX_exclusive_user)
            Assert.Contains("Пользователь с таким логином и паролем уже существует", b.Html);
            b.Get("/Pages/Admin/Users.aspx");
            // One row only: neither the refused blanks nor the duplicate were saved.
            Assert.Single(Regex.Matches(b.Html, ">" + lLogin + "<"));

            var u = new Browser();
            u.SignIn(lLogin, "p1");
            // The user has no temporary password, so the change page is opened directly.
            u.Get("/Pages/Admin/ChangePassword.aspx");
            u.Post(u.NameOf("ButtonApply"), (u.NameOf("tbLogin"), lLogin), (u.NameOf("tbOldPassword"), "wrong"),
                (u.NameOf("tbNewPassword"), "n"), (u.NameOf("tbConfirmPassword"), "n"));
            Assert.Contains("Не корректные данные", u.Html);
            // A change with a wrong old password leaves the old password working.
            Assert.True(SignsIn(lLogin, "p1"));
        }
    }
}
