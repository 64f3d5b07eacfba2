using System.Configuration;
using System.Data.SqlClient;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Test data and read-backs through the SQL Server stand-in, with parameters only.
    /// </summary>
    public static class Db
    {
        public static object Scalar(string ASql, params (string Name, object Value)[] AParameters)
        {
            using (var lConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var lCommand = new SqlCommand(ASql, lConnection);
                foreach (var p in AParameters) lCommand.Parameters.AddWithValue(p.Name, p.Value);
                lConnection.Open();
                return lCommand.ExecuteScalar();
            }
        }

        /// <summary>A signed-in-able user of the given role name and flag bits, made by SQL; returns its login.</summary>
        public static string NewUser(string ARoleName, long AFlag, string APassword = "pass", int AYearsAgo = 0)
        {
            string lLogin = "u" + System.Guid.NewGuid().ToString("N").Substring(0, 10);
            Scalar("INSERT INTO Users (Family, FirstName, UserName, UserPassword, UserRoleID, UserDepartmentID, UserFlag, DatePassword, IsDeleted) " +
                   "SELECT 'Тестов', 'Тест', @Login, @Password, R.RoleID, 1, @Flag, DATE_SUB(CURDATE(), INTERVAL @Years YEAR), 0 FROM Roles R WHERE R.RoleName = @Role",
                   ("@Login", lLogin), ("@Password", APassword), ("@Flag", AFlag), ("@Years", AYearsAgo), ("@Role", ARoleName));
            return lLogin;
        }
    }
}
