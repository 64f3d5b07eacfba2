/*
 * Tests metrics, period metric lists and calculated-metric formulas by mixing direct SQL setup
 * through Db with page actions through Browser. Metrics are inserted by SQL with unique names, and
 * free periods are found by reading MetricListInPeriod and YearName. Pages are driven as the admin
 * user. Results are checked both in the returned HTML and back in the database: the Flag column
 * and MetricIDInPeriod rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Metrics, active metric lists by period and the formulas of calculated metrics, over HTTP on the started program.
    /// Lists are made in free months of the last five years of the year list.
    /// </summary>
    public class MetricTests
    {
        /// <summary>
        /// An 8-character hex suffix makes each name unique, so lookups by name find exactly this
        /// run's metric.
        /// </summary>
        static string Unique(string AName) => AName + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Codes are fixed and farm and category IDs are 1; the new ID is read back by the unique
        /// name.
        /// </summary>
        static int NewMetric(string AName, long AFlag)
        {
            Db.Scalar("INSERT INTO Metrics (MetricName, MetricCode, MetricSort, MetricScreenCode, FarmID, MetricCategoryID, Flag) VALUES (@Name, 'T7', 'T7', 'T7', 1, 1, @Flag)",
                      ("@Name", AName), ("@Flag", AFlag));
            return Convert.ToInt32(Db.Scalar("SELECT ID FROM Metrics WHERE MetricName = @Name", ("@Name", AName)));
        }

        static long Flag(string AName) => Convert.ToInt64(Db.Scalar("SELECT Flag FROM Metrics WHERE MetricName = @Name", ("@Name", AName)));

        /// <summary>ACount free consecutive months (ascending), the latest ones of the last five years.</summary>
        static (int Month, int YearID, string Year)[] FreePeriods(int ACount)
        {
            // The taken YearID-Month pairs are wrapped in commas so each lookup matches a whole
            // token: ",3-1," does not match inside ",3-11,".
            string lTaken = "," + Db.Scalar("SELECT GROUP_CONCAT(CONCAT(L.YearID, '-', L.MounthID)) FROM MetricListInPeriod AS L") + ",";
            // Years come as "ID-Name" ordered by name descending, and the first five are kept as
            // [ID, Name] pairs.
            var lYears = ((string)Db.Scalar("SELECT GROUP_CONCAT(CONCAT(Y.ID, '-', Y.YearName) ORDER BY Y.YearName DESC) FROM YearName AS Y"))
                .Split(',').Take(5).Select(x => x.Split('-'));
            var lFree = new List<(int, int, string)>();
            foreach (var y in lYears)
                for (int m = 12; m >= 1; m--)
                {
                    // A taken month clears the run. A free one is put at the front, so the run
                    // stays in ascending order. With ACount 2, if month 12 is taken and 11 and 10
                    // are free, the result is [10, 11]. After month 1 the walk goes on to month 12
                    // of the previous year, so a run may span two years.
                    if (lTaken.Contains("," + y[0] + "-" + m + ",")) lFree.Clear(); else lFree.Insert(0, (m, int.Parse(y[0]), y[1]));
                    if (lFree.Count == ACount) return lFree.ToArray();
                }
            throw new InvalidOperationException("no free period left");
        }

        /// <summary>
        /// Counts only the given metrics with Flag 1 in that period's list. The IDs are ints joined
        /// into the IN list; month and year are parameters.
        /// </summary>
        static long Included((int Month, int YearID, string Year) APeriod, params int[] AMetricIDs) =>
            Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM MetricIDInPeriod AS I JOIN MetricListInPeriod AS L ON L.ID = I.MetricListInPeriodID " +
                "WHERE L.MounthID = @Month AND L.YearID = @Year AND I.Flag = 1 AND I.MetricID IN (" + string.Join(",", AMetricIDs) + ")",
                ("@Month", APeriod.Month), ("@Year", APeriod.YearID)));

        static Browser Menu(string AButton)
        {
            var lBrowser = new Browser();
            lBrowser.SignIn("admin", "admin");
            lBrowser.Post(lBrowser.NameOf(AButton));
            return lBrowser;
        }

        /// <summary>
        /// Image buttons are clicked by posting name.x and name.y, which Browser does not send by
        /// itself.
        /// </summary>
        static (string, string)[] Image(string AName) => new[] { (AName + ".x", "1"), (AName + ".y", "1") };

        /// <summary>
        /// Takes the text after the first occurrence of the grid name followed by a quote, up to
        /// the next &lt;/table&gt;, and splits it on "&lt;tr". Element 0 is the part before the
        /// first row.
        /// </summary>
        static string[] Rows(Browser ABrowser, string AGrid) => Regex.Split(ABrowser.Html.Split(new[] { AGrid + "\"" }, 2, StringSplitOptions.None)[1].Split(new[] { "</table>" }, 2, StringSplitOptions.None)[0], "<tr");

        /// <summary>The row of a metric (by its hidden ID label) in the check grid.</summary>
        static string Row(Browser ABrowser, int AMetricID) => Rows(ABrowser, "CheckList").Single(r => r.Contains("ssRowLabelHiddenID\">" + AMetricID + "</span>"));

        /// <summary>
        /// Finds the input whose name ends with the suffix in that metric's row; Single in Row
        /// throws unless the metric appears exactly once.
        /// </summary>
        static string Input(Browser ABrowser, int AMetricID, string ASuffix) =>
            Regex.Match(Row(ABrowser, AMetricID), "<input[^>]*name=\"([^\"]*" + ASuffix + ")\"[^>]*>").Groups[1].Value;

        /// <summary>
        /// The first image input in the row is pressed to open that metric's formula page.
        /// </summary>
        static string Formula(Browser ABrowser, int AMetricID) => Regex.Match(Row(ABrowser, AMetricID), "<input type=\"image\" name=\"([^\"]*)\"").Groups[1].Value;

        /// <summary>
        /// Requires "checked" after the name inside the same tag.
        /// </summary>
        static bool Checked(Browser ABrowser, int AMetricID, string ASuffix) =>
            Regex.IsMatch(Row(ABrowser, AMetricID), "<input[^>]*name=\"[^\"]*" + ASuffix + "\"[^>]*checked");

        /// <summary>
        /// Reads the value of the option written as selected="selected" followed by value, in the
        /// first select whose name ends with AList.
        /// </summary>
        static string Selected(Browser ABrowser, string AList) =>
            Regex.Match(Regex.Match(ABrowser.Html, "name=\"[^\"]*" + AList + "\".*?</select>", RegexOptions.Singleline).Value, "selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;

        /// <summary>On the list page: a new list for the period with exactly the given metrics ticked.</summary>
        static void NewList(Browser ABrowser, (int Month, int YearID, string Year) APeriod, params int[] AMetricIDs)
        {
            // Starts a new list from the list page.
            ABrowser.Post(null, Image(ABrowser.NameOf("NewMetricListInPeriod")));
            var lFields = new List<(string, string)> { (ABrowser.NameOf("ddlMounth"), APeriod.Month.ToString()), (ABrowser.NameOf("ddlYear"), APeriod.YearID.ToString()) };
            // Every metric checkbox is first listed with null so Post drops any that came
            // pre-ticked. The next loop then adds "on" only for the wanted IDs. Post applies the
            // pairs in order, so the removals must come first.
            foreach (Match m in Regex.Matches(ABrowser.Html, "name=\"([^\"]*cbCheckMetric)\"")) lFields.Add((m.Groups[1].Value, null));
            foreach (int id in AMetricIDs) lFields.Add((Input(ABrowser, id, "cbCheckMetric"), "on"));
            ABrowser.Post(ABrowser.NameOf("ButtonApply"), lFields.ToArray());
            // The page's execute-error label must not be rendered.
            Assert.DoesNotContain("lblExecuteError", ABrowser.Html);
        }

        [Fact]
        public void MetricCreatedAndEdited()
        {
            // The metric list is reached through the btnEight menu item.
            var lBrowser = Menu("btnEight");
            string lName = Unique("Показатель");
            lBrowser.Post(null, Image(lBrowser.NameOf("NewMetric")));
            lBrowser.Post(lBrowser.NameOf("ButtonApply"), (lBrowser.NameOf("tbName"), lName), (lBrowser.NameOf("tbSort"), "T7"), (lBrowser.NameOf("tbCode"), "K7"),
                          (lBrowser.NameOf("tbScreenCode"), "7.1"), (lBrowser.NameOf("rbParameter"), "2"), (lBrowser.NameOf("rbColor"), "32"));
            Assert.Contains(lName, lBrowser.Html);
            // The two chosen radio values are stored ORed into Flag: 2 | 32 = 34.
            Assert.Equal(2 | 32, Flag(lName));

            // Subtracting one from the split index gives the number used in the grid's Select$
            // command for that row.
            int lRow = Array.FindIndex(Rows(lBrowser, "gvMetricsList"), r => r.Contains(lName)) - 1;
            lBrowser.PostBack(lBrowser.NameOf("gvMetricsList"), "Select$" + lRow);
            Assert.Equal(lName, lBrowser.Value(lBrowser.NameOf("tbName")));
            // The edit page must show both stored radio choices as checked.
            Assert.Matches("value=\"2\" checked", lBrowser.Html);
            Assert.Matches("value=\"32\" checked", lBrowser.Html);
            lBrowser.Post(lBrowser.NameOf("ButtonApply"), (lBrowser.NameOf("tbName"), lName + " изм"), (lBrowser.NameOf("rbParameter"), "1"), (lBrowser.NameOf("rbColor"), "128"));
            Assert.Contains(lName + " изм", lBrowser.Html);
            // After the edit Flag is 1 | 128 = 129, so both radio groups replaced their old bits.
            Assert.Equal(1 | 128, Flag(lName + " изм"));
        }

        [Fact]
        public void ActiveListForAPeriodThenForALaterOne()
        {
            // Two metrics with Flag 1 are made for each run; the period lists are built from them.
            int lFirst = NewMetric(Unique("Вводимый"), 1), lSecond = NewMetric(Unique("Вводимый"), 1);
            // Two consecutive free months: the first gets a list, the second the list generated
            // from it.
            var lPeriods = FreePeriods(2);
            var lBrowser = Menu("btnNine");
            NewList(lBrowser, lPeriods[0], lFirst, lSecond);
            // Both metrics are in the first period's list with Flag 1.
            Assert.Equal(2, Included(lPeriods[0], lFirst, lSecond));

            // the later list starts from the list in force then, i.e. the one just made
            lBrowser.Post(lBrowser.NameOf("ButtonCancel"));
            lBrowser.Post(null, Image(lBrowser.NameOf("NewMetricListInPeriod")));
            // The generate button is posted with the later period, filling the ticks from the list
            // in force.
            lBrowser.Post(lBrowser.NameOf("btnGenLastMetric"), (lBrowser.NameOf("ddlMounth"), lPeriods[1].Month.ToString()), (lBrowser.NameOf("ddlYear"), lPeriods[1].YearID.ToString()));
            // Both metrics come pre-ticked from the first list without being chosen by hand.
            Assert.True(Checked(lBrowser, lFirst, "cbCheckMetric") && Checked(lBrowser, lSecond, "cbCheckMetric"));
            // The form is saved as generated, with no extra fields.
            lBrowser.Post(lBrowser.NameOf("ButtonApply"));
            Assert.DoesNotContain("lblExecuteError", lBrowser.Html);
            Assert.Equal(2, Included(lPeriods[1], lFirst, lSecond));

            lBrowser.Post(lBrowser.NameOf("ButtonCancel"));
            // The list page shows a row for each period: the year cell followed by the month name
            // read from MonthName.
            foreach (var p in lPeriods)
                Assert.Matches(">" + p.Year + "</td><td[^>]*>" + Db.Scalar("SELECT MonthName FROM MonthName WHERE ID = @ID", ("@ID", p.Month)) + "<", lBrowser.Html);

            // another session shows only the list in force (not these later ones); the list chosen here still opens
            var lOther = Menu("btnNine");
            // The other session ticks cbOnlyActualDate with a postback that also posts the
            // checkbox as on.
            lOther.PostBack(lOther.NameOf("cbOnlyActualDate"), "", (lOther.NameOf("cbOnlyActualDate"), "on"));
            string lMonth = (string)Db.Scalar("SELECT MonthName FROM MonthName WHERE ID = @ID", ("@ID", lPeriods[1].Month));
            // The row is looked up in the first session's page, found by year and month name
            // cells.
            int lRow = Array.FindIndex(Rows(lBrowser, "gvMetricListInPeriodsList"), r => Regex.IsMatch(r, ">" + lPeriods[1].Year + "</td><td[^>]*>" + lMonth + "<")) - 1;
            lBrowser.PostBack(lBrowser.NameOf("gvMetricListInPeriodsList"), "Select$" + lRow);
            // Opening that row selects the later period's month and year IDs.
            Assert.Equal(lPeriods[1].Month.ToString(), Selected(lBrowser, "ddlMounth"));
            Assert.Equal(lPeriods[1].YearID.ToString(), Selected(lBrowser, "ddlYear"));
        }

        [Fact]
        public void CalculatedMetricFormulaSavedAndShownAgain()
        {
            // Two input metrics (Flag 1) and one calculated metric (Flag 2) are made.
            int lPlus = NewMetric(Unique("Слагаемое"), 1), lMinus = NewMetric(Unique("Вычитаемое"), 1), lCalc = NewMetric(Unique("Вычисляемый"), 2);
            var lPeriod = FreePeriods(1)[0];
            var lBrowser = Menu("btnNine");
            // All three must be in the period's list before the calculated one's formula can be
            // opened.
            NewList(lBrowser, lPeriod, lPlus, lMinus, lCalc);

            // The formula image in the calculated metric's row opens its formula page.
            lBrowser.Post(null, Image(Formula(lBrowser, lCalc)));
            // The page must name the year of the list's period.
            Assert.Equal(lPeriod.Year, lBrowser.Text("ctl00_ContentPlaceFrameMain_lblBaseYearName"));
            // Both operands are ticked, and only the second also gets cbMetricDK.
            lBrowser.Post(lBrowser.NameOf("ButtonApply"), (Input(lBrowser, lPlus, "cbCheckMetric"), "on"),
                          (Input(lBrowser, lMinus, "cbCheckMetric"), "on"), (Input(lBrowser, lMinus, "cbMetricDK"), "on"));

            // back on the saved list, not on a blank new one
            Assert.Equal(lPeriod.Month.ToString(), Selected(lBrowser, "ddlMounth"));
            Assert.Equal(lPeriod.YearID.ToString(), Selected(lBrowser, "ddlYear"));
            // The formula page is reopened to read what was stored.
            lBrowser.Post(null, Image(Formula(lBrowser, lCalc)));
            Assert.True(Checked(lBrowser, lPlus, "cbCheckMetric") && !Checked(lBrowser, lPlus, "cbMetricDK"));
            // The saved formula keeps the first operand without cbMetricDK and the second with it.
            Assert.True(Checked(lBrowser, lMinus, "cbCheckMetric") && Checked(lBrowser, lMinus, "cbMetricDK"));
        }
    }
}
