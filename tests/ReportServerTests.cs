/*
 * Drives a user with UserFlag bit 32 through the report-parameter page over HTTP and checks where
 * Apply leads. SQL first inserts a branch on the January 2019 branch list, a region included for
 * that branch with a region directorate, and the user's right to that region. The browser then
 * signs in and follows btnFour. It applies a year this test gives no data, expecting the error
 * label. It then applies June 2019, expecting the viewer address with the year, month and new
 * branch in its query.
 */
using System;
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// The report link of a user with UserFlag bit 32: GetReportParameterForRKCU builds the viewer address
    /// on the report-server stand-in from the period and the user's branches in force then.
    /// </summary>
    public class ReportServerTests
    {
        /// <summary>
        /// A query that finds no row returns null, which Convert.ToInt32 turns into 0, so a missing
        /// lookup shows up as ID 0 rather than an exception.
        /// </summary>
        static int Id(string ASql, params (string, object)[] AParameters) => Convert.ToInt32(Db.Scalar(ASql, AParameters));

        [Fact]
        public void ApplyLeadsToTheViewerWithThePeriodsBranchesOrShowsTheError()
        {
            string lLogin = Db.NewUser("Пользователь", 32);
            int lUserID = Id("SELECT UserID FROM Users WHERE UserName = @Login", ("@Login", lLogin));
            int lYearID = Id("SELECT ID FROM YearName WHERE YearName = '2019'");
            int lEmptyYearID = Id("SELECT ID FROM YearName WHERE YearName = '2016'");
            // Eight hex characters of a new GUID make the name unique per run, so the lookups by
            // name below find only this run's rows.
            string lName = "РКЦУ " + Guid.NewGuid().ToString("N").Substring(0, 8);

            // a branch in the branch list of January 2019, with a region directorate the user may read
            Db.Scalar("INSERT INTO Department (DepartmentName, DepartmentSort, DepartmentCode) VALUES (@Name, '99', '99')", ("@Name", lName));
            int lDepartmentID = Id("SELECT ID FROM Department WHERE DepartmentName = @Name", ("@Name", lName));
            // The NOT EXISTS guard adds the January 2019 list only when none exists, so reruns
            // reuse one list, and the next insert attaches the new branch to whichever list is
            // there.
            Db.Scalar("INSERT INTO DepListInPeriod (MounthID, YearID, Flag) SELECT 1, @Year, 1 FROM DUAL " +
                      "WHERE NOT EXISTS (SELECT 1 FROM DepListInPeriod WHERE MounthID = 1 AND YearID = @Year)", ("@Year", lYearID));
            Db.Scalar("INSERT INTO DepartmentIDInPeriod (DepListInPeriodID, DepartmentID, Flag) " +
                      "SELECT ID, @Department, 1 FROM DepListInPeriod WHERE MounthID = 1 AND YearID = @Year", ("@Department", lDepartmentID), ("@Year", lYearID));
            Db.Scalar("INSERT INTO Region (RegionName, RegionCode, RegionSort) VALUES (@Name, '99', '99')", ("@Name", lName));
            int lRegionID = Id("SELECT ID FROM Region WHERE RegionName = @Name", ("@Name", lName));
            Db.Scalar("INSERT INTO DepPeriodIncludeRegion (DepartmentID, MounthID, YearID, Flag) VALUES (@Department, 1, @Year, 1)",
                      ("@Department", lDepartmentID), ("@Year", lYearID));
            // Selecting by the new branch's ID matches only the inclusion row inserted just above.
            Db.Scalar("INSERT INTO RegionDirectionsInPeriod (DepPerInclRegID, RegionID, RegionDirectionName, Flag) " +
                      "SELECT ID, @Region, @Name, 1 FROM DepPeriodIncludeRegion WHERE DepartmentID = @Department",
                      ("@Region", lRegionID), ("@Name", lName), ("@Department", lDepartmentID));
            Db.Scalar("INSERT INTO UsersBalanceCheck (UserID, RegionID, Flag) VALUES (@User, @Region, 1)", ("@User", lUserID), ("@Region", lRegionID));

            var lBrowser = new Browser();
            lBrowser.SignIn(lLogin, "pass");
            lBrowser.Post(lBrowser.NameOf("btnFour"));
            Assert.EndsWith("/Pages/Directorys/GetReportParameterForRKCU.aspx", lBrowser.Url.AbsolutePath);

            // Year 2016 gets no branch list from this test, so Apply stays on the page and renders
            // _lblExecuteError.
            lBrowser.Post(lBrowser.NameOf("ButtonApply"), (lBrowser.NameOf("ddMounth"), "1"), (lBrowser.NameOf("ddYear"), lEmptyYearID.ToString()));
            Assert.Contains("_lblExecuteError\"", lBrowser.Html);

            // The list dated January 2019 is expected to cover June as well, so departmentList
            // carries the new branch's ID.
            lBrowser.Post(lBrowser.NameOf("ButtonApply"), (lBrowser.NameOf("ddMounth"), "6"), (lBrowser.NameOf("ddYear"), lYearID.ToString()));
            // The viewer is on port 8081, not the application's 8080.
            Assert.Equal("127.0.0.1:8081", lBrowser.Url.Authority);
            Assert.Equal("/ReportServer/Pages/ReportViewer.aspx", lBrowser.Url.AbsolutePath);
            Assert.Contains("&year=" + lYearID + "&month=6&departmentList=" + lDepartmentID, lBrowser.Url.Query);
            Assert.Contains("/LANNOFEN/allDataOnlyActive", lBrowser.Text("report"));
        }
    }
}
