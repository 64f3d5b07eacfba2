/*
 * Drives the branch, region, make-up and directorate pages through Browser as the admin user.
 * Small helpers scrape the current Browser.Html: grid rows as cell texts, dropdown options, input
 * names within a row, and checkbox state. Each test creates a record, finds it in its grid, opens
 * it with the row's Select command and edits it. It then checks that the new row appears and the
 * old one is gone. Unique names and free periods keep repeated runs from colliding with rows
 * already in the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using LANNOFEN.Contents;
using Xunit;

namespace LANNOFEN.Tests
{
    /// <summary>
    /// Reference lists through the real pages: branches, branch make-up by period, regions and the regional
    /// directorates of a branch. Make-up periods are free months of the last years of the year list;
    /// directorates are made for a branch the test creates itself.
    /// </summary>
    public class DirectoryTests
    {
        /// <summary>
        /// Ticks has 18 digits here, so Substring(8) keeps the last ten, which change every 100 ns;
        /// Create later takes the last four of these for a code.
        /// </summary>
        static string Unique() => DateTime.Now.Ticks.ToString().Substring(8);

        /// <summary>Signs in as admin and opens a list from the main menu.</summary>
        static Browser Menu(string AButton, Browser ABrowser = null)
        {
            // Without a browser, a fresh session signs in and lands on the menu; with one, the
            // session is reused and just returns to the navigation page.
            var b = ABrowser ?? new Browser();
            if (ABrowser == null) b.SignIn("admin", "admin"); else b.Get("/Pages/Navigation.aspx");
            // Posting with the button's name sends its own value, which is how the page tells
            // which menu item was pressed.
            b.Post(b.NameOf(AButton));
            return b;
        }

        /// <summary>Presses the "new" image in a list's header.</summary>
        static void New(Browser b, string AImage)
        {
            // Image inputs are skipped when Browser collects fields and submit the click as name.x
            // and name.y. Both coordinates are added by hand, and the button argument stays null.
            var lName = b.NameOf(AImage);
            b.Post(null, (lName + ".x", "5"), (lName + ".y", "5"));
        }

        /// <summary>The data rows of a grid: the text of each cell, and the row's markup.</summary>
        static List<(string[] Cells, string Html)> Rows(Browser b, string AGrid)
        {
            // The grid id is matched by suffix because the rendered id carries the page's
            // naming-container prefix.
            var lTable = Regex.Match(b.Html, "<table[^>]*id=\"[^\"]*" + AGrid + "\"[^>]*>(.*?)</table>", RegexOptions.Singleline).Groups[1].Value;
            // Each cell is stripped of tags, decoded and trimmed. Header rows use no td cells, so
            // they have zero cells and are dropped by the Length filter.
            return Regex.Matches(lTable, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(r => (Regex.Matches(r.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]*>", "")).Trim()).ToArray(), r.Value))
                .Where(r => r.Item1.Length > 0).ToList();
        }

        /// <summary>
        /// Array Contains compares whole cell texts, so each wanted value must equal some cell
        /// exactly, in any order. With no match the result is the default tuple, whose Html is
        /// null; tests assert that null to prove a row is gone.
        /// </summary>
        static (string[] Cells, string Html) Row(Browser b, string AGrid, params string[] ACells) =>
            Rows(b, AGrid).FirstOrDefault(r => ACells.All(r.Cells.Contains));

        /// <summary>Chooses the row holding ACells: the grid's Select command, which hands it to the edit page.</summary>
        static void Open(Browser b, string AGrid, params string[] ACells)
        {
            // The empty-string fallback lets a missing row end in the assertion's message below
            // rather than an exception. Groups 1 and 2 become the postback target and the Select$n
            // argument.
            var m = Regex.Match(Row(b, AGrid, ACells).Html ?? "", "__doPostBack\\((?:'|&#39;)([^'&]*)(?:'|&#39;),(?:'|&#39;)(Select\\$\\d+)");
            Assert.True(m.Success, string.Join("|", ACells) + " not in " + AGrid);
            b.PostBack(m.Groups[1].Value, m.Groups[2].Value);
        }

        /// <summary>Options of a dropdown as (value, text).</summary>
        static List<(string Value, string Text)> Options(Browser b, string ASelect) =>
            Regex.Matches(Regex.Match(b.Html, "<select[^>]*name=\"[^\"]*" + ASelect + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value,
                "<option([^>]*)>(.*?)</option>").Cast<Match>()
                .Select(o => (Regex.Match(o.Groups[1].Value, "value=\"([^\"]*)\"").Groups[1].Value, WebUtility.HtmlDecode(o.Groups[2].Value).Trim())).ToList();

        /// <summary>
        /// Returns the text of the option marked selected, or an empty string when none is.
        /// </summary>
        static string Selected(Browser b, string ASelect) =>
            WebUtility.HtmlDecode(Regex.Match(Regex.Match(b.Html, "<select[^>]*name=\"[^\"]*" + ASelect + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value,
                "<option[^>]*selected[^>]*>(.*?)</option>").Groups[1].Value);

        /// <summary>The name of the input ending with ASuffix in the grid row holding ACell.</summary>
        static string InRow(Browser b, string AGrid, string ACell, string ASuffix) =>
            Regex.Match(Row(b, AGrid, ACell).Html, "name=\"([^\"]*" + ASuffix + ")\"").Groups[1].Value;

        /// <summary>
        /// Looks anywhere in the input's tag, so any attribute containing "checked" counts as
        /// ticked.
        /// </summary>
        static bool Checked(Browser b, string AName) =>
            Regex.Match(b.Html, "<input[^>]*name=\"" + Regex.Escape(AName) + "\"[^>]*>").Value.Contains("checked");

        /// <summary>A month and year of the last five years of the year list that no make-up list uses yet.</summary>
        static ((string Value, string Text) Mounth, (string Value, string Text) Year) FreePeriod(Browser b, HashSet<string> ATaken)
        {
            // Years are walked from the end of the list and months from last to first, so the
            // latest free month comes first. For example, if the last year's final month is taken,
            // the month before it is returned.
            var lYears = Options(b, "ddlYear");
            // HashSet.Add both tests and records the key, so two calls sharing one set return two
            // different periods.
            foreach (var y in Enumerable.Reverse(lYears).Take(5))
                foreach (var m in Enumerable.Reverse(Options(b, "ddlMounth")))
                    if (ATaken.Add(y.Text + "|" + m.Text)) return (m, y);
            // Reached only when all months of the five years are in the set.
            throw new InvalidOperationException("no free period left");
        }

        /// <summary>
        /// Cells 1 and 2 are joined as in FreePeriod's year|month key, so existing lists are
        /// skipped by the same comparison.
        /// </summary>
        static HashSet<string> TakenPeriods(Browser b) =>
            new HashSet<string>(Rows(b, "gvDepListInPeriodsList").Select(r => r.Cells[1] + "|" + r.Cells[2]));

        /// <summary>Creates a branch (or a region) through its list and edit page; returns its name.</summary>
        static string Create(Browser b, string AMenu, string ANewImage, string AName)
        {
            // Menu reuses this session, so the caller must already be signed in.
            Menu(AMenu, b);
            New(b, ANewImage);
            // The code takes "T" plus the name's last four characters, so names from Unique give
            // codes that differ between runs.
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("tbName"), AName), (b.NameOf("tbCode"), "T" + AName.Substring(AName.Length - 4)), (b.NameOf("tbSort"), "9"));
            return AName;
        }

        [Fact]
        public void BranchIsCreatedThenEdited()
        {
            // The branch list is reached through the btnFour menu item.
            var b = Menu("btnFour");
            var lName = "Филиал " + Unique();
            New(b, "NewDepartment");
            // Shows that the new image led to the branch edit page before its fields are posted.
            Assert.Contains("ChangeDepartment", b.Html);
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("tbName"), lName), (b.NameOf("tbCode"), "K1"), (b.NameOf("tbSort"), "77"));
            // Name, code and sort are matched as three separate cells of one row.
            Assert.NotNull(Row(b, "gvDepartmentsList", lName, "K1", "77").Html);

            Open(b, "gvDepartmentsList", lName);
            Assert.Equal(lName, b.Value(b.NameOf("tbName")));
            // A new branch starts unticked, so ticking it below is a real change.
            Assert.False(Checked(b, b.NameOf("cbOnlyPerformerFlag")));
            // Posting "on" for the checkbox adds it even though the form left it out as unchecked.
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("tbName"), lName + " изм"), (b.NameOf("tbCode"), "K2"), (b.NameOf("cbOnlyPerformerFlag"), "on"));
            Assert.NotNull(Row(b, "gvDepartmentsList", lName + " изм", "K2", "77").Html);
            // The old name no longer matches any whole cell, so the edit replaced the record
            // rather than adding one.
            Assert.Null(Row(b, "gvDepartmentsList", lName).Html);

            // Reopening reads the flag from the stored record, not from the page just posted.
            Open(b, "gvDepartmentsList", lName + " изм");
            Assert.True(Checked(b, b.NameOf("cbOnlyPerformerFlag")));
        }

        [Fact]
        public void RegionIsCreatedThenEdited()
        {
            // The region list is reached through the btnSix menu item.
            var b = Menu("btnSix");
            var lName = "Регион " + Unique();
            New(b, "NewRegion");
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("tbName"), lName), (b.NameOf("tbCode"), "R1"), (b.NameOf("tbSort"), "55"));
            Assert.NotNull(Row(b, "gvRegionsList", lName, "R1", "55").Html);

            Open(b, "gvRegionsList", lName);
            Assert.Equal("R1", b.Value(b.NameOf("tbCode")));
            // The code field is not overridden, so the value on the page (R1) is posted back and
            // must survive, as the next line checks.
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("tbName"), lName + " изм"), (b.NameOf("tbSort"), "56"));
            Assert.NotNull(Row(b, "gvRegionsList", lName + " изм", "R1", "56").Html);
            // An exact-cell match means the edited row no longer counts as the original name.
            Assert.Null(Row(b, "gvRegionsList", lName).Html);
        }

        [Fact]
        public void BranchMakeUpIsCreatedThenEdited()
        {
            // The make-up list is reached through the btnFive menu item.
            var b = Menu("btnFive");
            // Taken periods must be read on the list page, before New moves to the edit page where
            // the year and month lists are.
            var lTaken = TakenPeriods(b);
            New(b, "NewDepListInPeriod");
            var p1 = FreePeriod(b, lTaken);
            var p2 = FreePeriod(b, lTaken);
            // The first branch in the check grid is used; its checkbox name is read afresh through
            // Check after each post.
            var lBranch = Rows(b, "gvDepListInPeriodCheckList")[0].Cells[0];
            // A local function, because the row and its input name are looked up in whatever page
            // the browser now shows.
            string Check() => InRow(b, "gvDepListInPeriodCheckList", lBranch, "cbCheckDepartment");
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("ddlMounth"), p1.Mounth.Value), (b.NameOf("ddlYear"), p1.Year.Value), (Check(), "on"));
            Assert.NotNull(Row(b, "gvDepListInPeriodsList", p1.Year.Text, p1.Mounth.Text).Html);

            Open(b, "gvDepListInPeriodsList", p1.Year.Text, p1.Mounth.Text);
            Assert.Equal(p1.Mounth.Text, Selected(b, "ddlMounth"));
            Assert.True(Checked(b, Check()));
            // A null value removes the checkbox field, so the branch is posted as unticked while
            // the period moves to p2.
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("ddlMounth"), p2.Mounth.Value), (b.NameOf("ddlYear"), p2.Year.Value), (Check(), null));
            Assert.NotNull(Row(b, "gvDepListInPeriodsList", p2.Year.Text, p2.Mounth.Text).Html);
            // Moving to p2 replaced the p1 list instead of copying it.
            Assert.Null(Row(b, "gvDepListInPeriodsList", p1.Year.Text, p1.Mounth.Text).Html);

            Open(b, "gvDepListInPeriodsList", p2.Year.Text, p2.Mounth.Text);
            Assert.False(Checked(b, Check()));
        }

        [Fact]
        public void DirectorateListIsCreatedThenEdited()
        {
            // One signed-in session creates the region and branch, then opens the directorate list
            // with the same cookie.
            var b = new Browser();
            b.SignIn("admin", "admin");
            // Fresh names ensure the directorate made below is the first for this branch, so no
            // free-period search is needed.
            var lRegion = Create(b, "btnSix", "NewRegion", "Регион д " + Unique());
            var lBranch = Create(b, "btnFour", "NewDepartment", "Филиал д " + Unique());
            Menu("btnSeven", b);
            New(b, "NewDepIncludeRegion");
            // The last year of the list and the twelfth and eleventh month options (indexes 11 and
            // 10) are used.
            var lYear = Options(b, "ddlYear").Last();
            var lMounths = Options(b, "ddlMounth");
            // Both helpers find inputs in the grid row of the region just created, re-reading the
            // current page each call.
            string Text() => InRow(b, "gvDepIncludeRegionCheckList", lRegion, "tbRegionDirection");
            string Check() => InRow(b, "gvDepIncludeRegionCheckList", lRegion, "cbCheckRegion");
            // The branch dropdown value is found by matching the option text to the created
            // branch's name.
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("ddlDepartment"), Options(b, "ddlDepartment").First(o => o.Text == lBranch).Value),
                (b.NameOf("ddlMounth"), lMounths[11].Value), (b.NameOf("ddlYear"), lYear.Value), (Text(), "Дирекция " + lRegion), (Check(), "on"));
            Assert.NotNull(Row(b, "gvDepIncludeRegionsList", lBranch, lYear.Text, lMounths[11].Text).Html);

            Open(b, "gvDepIncludeRegionsList", lBranch, lYear.Text, lMounths[11].Text);
            // Reopening must select the same branch and show the saved direction text and tick.
            Assert.Equal(lBranch, Selected(b, "ddlDepartment"));
            Assert.Equal("Дирекция " + lRegion, b.Value(Text()));
            Assert.True(Checked(b, Check()));
            // The year is not posted anew, so the page's current year is kept; only the month,
            // text and tick change.
            b.Post(b.NameOf("ButtonApply"), (b.NameOf("ddlMounth"), lMounths[10].Value), (Text(), "Дирекция 2 " + lRegion), (Check(), null));
            Assert.NotNull(Row(b, "gvDepIncludeRegionsList", lBranch, lYear.Text, lMounths[10].Text).Html);
            // The record moved from the twelfth month to the eleventh rather than being
            // duplicated.
            Assert.Null(Row(b, "gvDepIncludeRegionsList", lBranch, lYear.Text, lMounths[11].Text).Html);

            Open(b, "gvDepIncludeRegionsList", lBranch, lYear.Text, lMounths[10].Text);
            Assert.Equal("Дирекция 2 " + lRegion, b.Value(Text()));
            Assert.False(Checked(b, Check()));
        }

        [Fact]
        public void SecondListForTheSamePeriodIsRefused()
        {
            // First half: a second make-up list for an already used period.
            var b = Menu("btnFive");
            var lTaken = TakenPeriods(b);
            New(b, "NewDepListInPeriod");
            var p = FreePeriod(b, lTaken);
            (string, string)[] lPeriod = { (b.NameOf("ddlMounth"), p.Mounth.Value), (b.NameOf("ddlYear"), p.Year.Value) };
            b.Post(b.NameOf("ButtonApply"), lPeriod);
            Assert.NotNull(Row(b, "gvDepListInPeriodsList", p.Year.Text, p.Mounth.Text).Html);
            New(b, "NewDepListInPeriod");
            b.Post(b.NameOf("ButtonApply"), lPeriod);
            // The refusal is shown as the constant's message text in the page.
            Assert.Contains(LANNOFENConstants.msgDepListInPeriodIndexError, b.Html);
            // The browser stays on the edit page instead of returning to the list.
            Assert.Contains("ChangeDepListInPeriod", b.Url.AbsolutePath);

            // Second half: a duplicate directorate record for a new branch, first month and last
            // year.
            Create(b, "btnSix", "NewRegion", "Регион п " + Unique());
            var lBranch = Create(b, "btnFour", "NewDepartment", "Филиал п " + Unique());
            Menu("btnSeven", b);
            New(b, "NewDepIncludeRegion");
            (string, string)[] lRecord = { (b.NameOf("ddlDepartment"), Options(b, "ddlDepartment").First(o => o.Text == lBranch).Value),
                (b.NameOf("ddlMounth"), Options(b, "ddlMounth")[0].Value), (b.NameOf("ddlYear"), Options(b, "ddlYear").Last().Value) };
            // The first post must create the record before the duplicate can be refused.
            b.Post(b.NameOf("ButtonApply"), lRecord);
            Assert.NotNull(Row(b, "gvDepIncludeRegionsList", lBranch).Html);
            New(b, "NewDepIncludeRegion");
            b.Post(b.NameOf("ButtonApply"), lRecord);
            // Repeating the same branch and period is refused with the directorate index message.
            Assert.Contains(LANNOFENConstants.msgDepIncludeRegionIndexError, b.Html);
        }
    }
}
