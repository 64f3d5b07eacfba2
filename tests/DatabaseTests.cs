/*
 * Checks the sign-in data path against the database in two ways. UsersManager.GetOnlyOneUser must
 * find the seeded administrator only with the right password. AuthenticationManager.LoginUser must
 * refuse an unknown login and write exactly one matching LogOut row, which the test reads back
 * with its own SqlConnection.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using LANNOFEN.Authentication;
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// The sign-in data path through the SQL Server stand-in and the database in db/.
    /// </summary>
    public class DatabaseTests
    {
        [Fact]
        public void SeededAdministratorIsFoundByLoginAndPasswordOnly()
        {
            User lAdmin = UsersManager.GetOnlyOneUser("admin", "admin");
            Assert.NotNull(lAdmin);
            Assert.Equal(1, lAdmin.ID);
            Assert.True(AuthenticationManager.IsAdmin(lAdmin));
            // Compares dates only, so this holds only if the seeded administrator's password date
            // is the current day.
            Assert.Equal(DateTime.Today, lAdmin.DatePassword.Date);
            Assert.False(lAdmin.IsDeleted);

            Assert.Null(UsersManager.GetOnlyOneUser("admin", "wrong"));
        }

        [Fact]
        public void WrongPasswordIsRefusedAndLogged()
        {
            // A fresh login per run keeps the later count at exactly one; with a reused login,
            // earlier runs' rows would also match the LIKE.
            string lLogin = "nobody" + Guid.NewGuid().ToString("N").Substring(0, 8);
            User lUser;
            Assert.False(AuthenticationManager.LoginUser(null, lLogin, "wrong", out lUser));
            Assert.Null(lUser);

            using (var lConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var lCommand = new SqlCommand("SELECT COUNT(*) FROM LogOut WHERE TypeFlag = 2 AND LogMessage LIKE @Message", lConnection);
                lCommand.Parameters.AddWithValue("@Message", "%Ошибка входа в систему | " + lLogin + "%");
                lConnection.Open();
                Assert.Equal(1L, Convert.ToInt64(lCommand.ExecuteScalar()));
            }
        }
    }
}
