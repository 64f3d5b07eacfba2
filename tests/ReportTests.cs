using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Report lines (ReportsParameterList, ChangeReportsParameterLine), data entry (MetricsList and its page method
    /// UpdateCellData) and region sign-off (Directorys/ChangeReportParameterBlock), driven over HTTP as a user of role
    /// "Пользователь". What no page of these creates (branch, regions and their inclusion, the user and his rights, the
    /// metric list with a formula) is made by SQL, in the year 2017.
    /// </summary>
    public class ReportTests
    {
        const string Year = "2017";
        static readonly Lazy<Data> Made = new Lazy<Data>(() => new Data());
        static Data D => Made.Value;

        [Fact]
        public void UserCreatesReportLineAndFindsItInList()
        {
            string lComment = "Строка " + Guid.NewGuid().ToString("N");
            var b = NewLine(3, lComment);
            b.Get("/Pages/ReportsParameterList.aspx");
            string lRow = Row(b.Html, lComment);
            Assert.NotNull(lRow);
            Assert.Contains(D.DepartmentName, lRow);
            Assert.Contains("Март", lRow);
            Assert.Contains(Year, lRow);
        }

        [Fact]
        public void FigureIsStoredShownChangedRemovedAndCalculatedMetricFollows()
        {
            string lComment = "Ввод " + Guid.NewGuid().ToString("N");
            var b = NewLine(4, lComment);
            OpenEntry(b, lComment);
            string lCell = "FactMade" + D.RegionB;
            Assert.Equal("", CellValue(b.Html, D.MetricA, lCell));

            // typed: stored, and the calculated metric C = A + B follows
            Assert.Contains(D.MetricA + "~" + lCell + "~12,5_" + D.MetricC + "~" + lCell + "~12,5", SetCell(b, D.MetricA, lCell, "12.5"));
            Assert.Equal(12.5m, Fact(D.MetricA, 4));
            Assert.Equal(12.5m, Fact(D.MetricC, 4));

            // shown after reload; the region choice (btnSelected) keeps the grid filled
            b.Get("/Pages/MetricsList.aspx");
            Assert.Equal("12,5", CellValue(b.Html, D.MetricA, lCell));
            b.Post(b.NameOf("btnSelected"), (b.NameOf("cblRegion$0"), null));
            Assert.Equal("12,5", CellValue(b.Html, D.MetricA, lCell));
            Assert.Equal("12,5", CellValue(b.Html, D.MetricC, lCell));
            Assert.Null(CellValue(b.Html, D.MetricA, "FactMade" + D.RegionA));

            // changed
            SetCell(b, D.MetricA, lCell, "20");
            SetCell(b, D.MetricB, lCell, "5");
            Assert.Equal(20m, Fact(D.MetricA, 4));
            Assert.Equal(25m, Fact(D.MetricC, 4));

            // emptied: the row goes, the calculated metric follows
            SetCell(b, D.MetricA, lCell, "");
            Assert.Null(Fact(D.MetricA, 4));
            Assert.Equal(5m, Fact(D.MetricC, 4));
            b.Get("/Pages/MetricsList.aspx");
            Assert.Equal("", CellValue(b.Html, D.MetricA, lCell));
            Assert.Equal("5", CellValue(b.Html, D.MetricC, lCell));
        }

        [Fact]
        public void RegionSignOffShowsInHistoryAndBlocksThatRegionsCells()
        {
            string lComment = "Подпись " + Guid.NewGuid().ToString("N");
            var b = NewLine(5, lComment);
            // opened with no report chosen: the page shows no action buttons
            b.Get("/Pages/Directorys/ChangeReportParameterBlock.aspx");
            Assert.EndsWith("Directorys/ChangeReportParameterBlock.aspx", b.Url.AbsolutePath);
            Assert.DoesNotContain("btnOne", b.Html);

            b.Get("/Pages/ReportsParameterList.aspx");
            string lBlock = Regex.Match(Row(b.Html, lComment), "name=\"([^\"]*ibBlockReport)\"").Groups[1].Value;
            b.Post(null, (lBlock + ".x", "1"), (lBlock + ".y", "1"));
            Assert.EndsWith("Directorys/ChangeReportParameterBlock.aspx", b.Url.AbsolutePath);
            Assert.DoesNotContain("Подписан: ", b.Html);

            b.Post(b.NameOf("btnOne"));
            Assert.Contains("Заполнено региональной дирекцией", b.Html);
            Assert.Contains("Отчетов" + D.Suffix, b.Html);
            Assert.Contains("Подписан: региональной дирекцией", b.Html);

            // the user may sign region A only: its cells are closed (FactFlag 1), region B stays open
            OpenEntry(b, lComment);
            Assert.Equal("1", RowLabel(b.Html, D.MetricA, "FactFlag" + D.RegionA));
            Assert.Equal("0", RowLabel(b.Html, D.MetricA, "FactFlag" + D.RegionB));
            // nor does the page method write into the closed region
            Assert.DoesNotContain("FactMade" + D.RegionA, SetCell(b, D.MetricA, "FactMade" + D.RegionA, "7"));
            Assert.Null(Sql("SELECT Made FROM Fact WHERE MetricID = @p0 AND RegionID = @p1 AND DepartmentID = @p2 AND MonthID = 5 AND YearID = @p3",
                D.MetricA, D.RegionA, D.DepartmentID, D.YearID));
        }

        /// <summary>Signs in as the test user and creates a report line of the month through the pages.</summary>
        static Browser NewLine(int AMonth, string AComment)
        {
            var b = new Browser();
            b.SignIn(D.Login, "pw");
            b.Get("/Pages/ReportsParameterList.aspx");
            string lNew = b.NameOf("NewUser");
            b.Post(null, (lNew + ".x", "1"), (lNew + ".y", "1"));
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("ddDepartment"), D.DepartmentID.ToString()), (b.NameOf("ddMounth"), AMonth.ToString()),
                (b.NameOf("ddYear"), D.YearID.ToString()), (b.NameOf("ddTypeID"), "1"), (b.NameOf("tbReportComment"), AComment));
            return b;
        }

        /// <summary>Selects the line in the list, which opens its data entry.</summary>
        static void OpenEntry(Browser b, string AComment)
        {
            b.Get("/Pages/ReportsParameterList.aspx");
            var m = Regex.Match(Row(b.Html, AComment), @"__doPostBack\((?:'|&#39;)([^'&]+)(?:'|&#39;),(?:'|&#39;)(Select\$\d+)");
            b.PostBack(m.Groups[1].Value, m.Groups[2].Value);
            Assert.EndsWith("/MetricsList.aspx", b.Url.AbsolutePath);
        }

        /// <summary>Calls the page method as the page's script does: PageMethods.UpdateCellData(metric, value, "tb" + field).</summary>
        static string SetCell(Browser b, int AMetric, string AField, string AValue) =>
            b.PostJson("/Pages/MetricsList.aspx/UpdateCellData",
                "{\"AMetricID\":" + AMetric + ",\"ANewValue\":\"" + AValue + "\",\"ATExtBoxName\":\"tb" + AField + "\"}");

        static string Row(string AHtml, string AText)
        {
            foreach (string r in AHtml.Split(new[] { "<tr" }, StringSplitOptions.None)) if (r.Contains(AText)) return r;
            return null;
        }

        static string MetricRow(string AHtml, int AMetric) => Regex.Match(AHtml, "<tr((?!</tr>).)*_lblMetricID(_\\d+)?\"[^>]*>" + AMetric + "<.*?</tr>", RegexOptions.Singleline).Value;

        static string RowLabel(string AHtml, int AMetric, string AField) =>
            Regex.Match(MetricRow(AHtml, AMetric), "_lbl" + AField + "(_\\d+)?\"[^>]*>([^<]*)<").Groups[2].Value;

        /// <summary>The value in the grid's TextBox tb{AField} of the metric's row ("" when empty), null when there is no such box.</summary>
        static string CellValue(string AHtml, int AMetric, string AField)
        {
            var m = Regex.Match(MetricRow(AHtml, AMetric), "<input[^>]*name=\"[^\"]*\\$tb" + AField + "\"[^>]*>");
            return m.Success ? Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value : null;
        }

        /// <summary>Fact.Made of the metric in region B for the test branch's line of the month, null without a row.</summary>
        static decimal? Fact(int AMetric, int AMonth)
        {
            object lValue = Sql("SELECT Made FROM Fact WHERE MetricID = @p0 AND RegionID = @p1 AND DepartmentID = @p2 AND MonthID = @p3 AND YearID = @p4",
                AMetric, D.RegionB, D.DepartmentID, AMonth, D.YearID);
            return lValue == null || lValue is DBNull ? (decimal?)null : Convert.ToDecimal(lValue);
        }

        /// <summary>Test data and read-backs through the SQL Server stand-in (Db); values go as parameters @p0, @p1, ...</summary>
        static object Sql(string AText, params object[] AValues) => Db.Scalar(AText, AValues.Select((v, i) => ("@p" + i, v)).ToArray());

        static int Id(string AText, params object[] AValues) => Convert.ToInt32(Sql(AText, AValues));

        class Data
        {
            public readonly string Suffix = DateTime.Now.Ticks.ToString();
            public readonly string Login, DepartmentName;
            public readonly int DepartmentID, YearID, RegionA, RegionB, MetricA, MetricB, MetricC;

            public Data()
            {
                DepartmentName = "Филиал " + Suffix;
                Sql("INSERT INTO Department (DepartmentName, DepartmentSort, DepartmentCode, DepartmentCategory) VALUES (@p0, '9', '9', 0)", DepartmentName);
                DepartmentID = Id("SELECT ID FROM Department WHERE DepartmentName = @p0", DepartmentName);
                YearID = Id("SELECT ID FROM YearName WHERE YearName = @p0", Year);
                RegionA = NewRegion("Дирекция А " + Suffix, "1");
                RegionB = NewRegion("Дирекция Б " + Suffix, "2");

                // the branch's regions from January 2017
                Sql("INSERT INTO DepPeriodIncludeRegion (DepartmentID, MounthID, YearID, Flag) VALUES (@p0, 1, @p1, 1)", DepartmentID, YearID);
                int lInclude = Id("SELECT ID FROM DepPeriodIncludeRegion WHERE DepartmentID = @p0", DepartmentID);
                Sql("INSERT INTO RegionDirectionsInPeriod (DepPerInclRegID, RegionID, Flag) VALUES (@p0, @p1, 1), (@p0, @p2, 1)", lInclude, RegionA, RegionB);

                // the user: new lines (UserFlag 2) and region sign-off (16); reads and writes both regions (1, 2), signs region A only (8)
                Login = "rep" + Suffix;
                Sql("INSERT INTO Users (Family, FirstName, UserName, UserPassword, UserRoleID, UserDepartmentID, OfficeName, UserFlag, DatePassword, IsDeleted) " +
                    "VALUES (@p0, 'Тест', @p1, 'pw', 2, @p2, 'Экономист', 18, CURDATE(), 0)", "Отчетов" + Suffix, Login, DepartmentID);
                int lUser = Id("SELECT UserID FROM Users WHERE UserName = @p0", Login);
                Sql("INSERT INTO UsersBalanceCheck (UserID, RegionID, Flag) VALUES (@p0, @p1, 11), (@p0, @p2, 3)", lUser, RegionA, RegionB);

                // the metric list of January 2017, refilled on each run: A and B are entered, C = A + B is calculated
                Sql("INSERT IGNORE INTO MetricListInPeriod (MounthID, YearID, Flag) VALUES (1, @p0, 0)", YearID);
                int lList = Id("SELECT ID FROM MetricListInPeriod WHERE MounthID = 1 AND YearID = @p0", YearID);
                Sql("DELETE FROM MetricFunctionInPeriod WHERE MetricListInPeriodID = @p0", lList);
                Sql("DELETE FROM MetricIDInPeriod WHERE MetricListInPeriodID = @p0", lList);
                MetricA = NewMetric("Показатель А " + Suffix, "1", 1, lList);
                MetricB = NewMetric("Показатель Б " + Suffix, "2", 1, lList);
                MetricC = NewMetric("Итого А+Б " + Suffix, "3", 2, lList);
                Sql("INSERT INTO MetricFunctionInPeriod (MetricListInPeriodID, CalcMetricID, SumMetricID, DK) VALUES (@p0, @p1, @p2, 1), (@p0, @p1, @p3, 1)",
                    lList, MetricC, MetricA, MetricB);
            }

            static int NewRegion(string AName, string ASort)
            {
                Sql("INSERT INTO Region (RegionName, RegionCode, RegionSort) VALUES (@p0, @p1, @p1)", AName, ASort);
                return Id("SELECT ID FROM Region WHERE RegionName = @p0", AName);
            }

            static int NewMetric(string AName, string ASort, int AFlag, int AList)
            {
                Sql("INSERT INTO Metrics (MetricName, MetricCode, MetricSort, MetricScreenCode, FarmID, MetricCategoryID, Flag) VALUES (@p0, @p1, @p1, @p1, 1, 1, @p2)",
                    AName, ASort, AFlag);
                int lMetric = Id("SELECT ID FROM Metrics WHERE MetricName = @p0", AName);
                Sql("INSERT INTO MetricIDInPeriod (MetricListInPeriodID, MetricID, Flag) VALUES (@p0, @p1, 1)", AList, lMetric);
                return lMetric;
            }
        }
    }
}
