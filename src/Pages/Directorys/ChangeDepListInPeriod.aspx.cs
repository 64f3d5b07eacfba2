/*
 * Edits which departments are included in a month-and-year period list. The page receives the
 * selected period line from the list page that posted or transferred to it and keeps it in
 * ViewState across postbacks. It fills the month and year drop-downs and binds a grid with one row
 * per department, built by GetActualDepartmentIDInPeriodList. The List fields are plain instance
 * fields and start empty on every request. On Apply the department list is therefore rebuilt, each
 * grid checkbox is copied onto its matching entry, and the period is updated or inserted, logged,
 * and the user is sent back to the list page.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LANNOFEN.Models;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;

namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeDepListInPeriod : System.Web.UI.Page
    {
        #region Properties

        /// <summary>
        /// Typed view of the page that transferred or cross-posted here; it is null when there was
        /// none, and Page_Load checks for that.
        /// </summary>
        public DepListInPeriodList PreviousPage
        {
            get { return (DepListInPeriodList)base.PreviousPage; }
        }

        public DepListInPeriodLine FChangeDepListInPeriod
        {
            // Stored in ViewState so the period being edited survives postbacks, including its ID,
            // which decides between update and insert.
            get { return (DepListInPeriodLine)ViewState["CheckedDepListInPeriod"]; }
            set { ViewState["CheckedDepListInPeriod"] = value; }
        }

        /// <summary>
        /// Cached department directory; as an ordinary field it lives only for the current request
        /// and is loaded lazily in GetActualDepartmentIDInPeriodList.
        /// </summary>
        private List<DepartmentLine> FAllDepartmentList;

        private List<DepartmentIDInPeriodLine> FOldDepartmentIDInPeriodList;

        /// <summary>
        /// Grid source for the current request; ButtonApply_Click rebuilds it when null and writes
        /// the checkbox states into its entries before saving.
        /// </summary>
        private List<DepartmentIDInPeriodLine> FActualDepartmentIDInPeriodList;

        #endregion Properties

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on first load: on postbacks the drop-downs and grid restore from their own
            // view state, and the edited line comes from ViewState.
            if (!Page.IsPostBack)
            {

                DepListInPeriodList lDepListInPeriodList = PreviousPage;
                if (lDepListInPeriodList != null)
                    FChangeDepListInPeriod = lDepListInPeriodList.CheckedDepListInPeriod;

                InitFieldDepListInPeriod();
            }
        }

        private void InitFieldDepListInPeriod()
        {
            // A missing line is replaced by a new one, which the code then treats as a new period
            // whenever its ID is not above zero.
            if (FChangeDepListInPeriod == null)
                FChangeDepListInPeriod = new DepListInPeriodLine();

            ddlMounth.DataSource = ModelsManager.GetMounthList();
            ddlMounth.DataBind();

            List<YearLine> lYearLineList = ModelsManager.GetYearList(false);
            ddlYear.DataSource = lYearLineList;
            ddlYear.DataBind();

            // Existing periods show their stored month and year; new ones default to today's month
            // and to the year entry whose YearName equals today's year.
            if (FChangeDepListInPeriod.ID > 0)
            {
                ddlMounth.SelectedValue = FChangeDepListInPeriod.MounthID.ToString();
                ddlYear.SelectedValue = FChangeDepListInPeriod.YearID.ToString();
            }
            else
            {
                // Find returns null when no year entry matches today's year, and setting
                // SelectedValue to a value not in the list throws, so either case lands in the
                // catch, which falls back to the line's own month and year IDs.
                try
                {
                    DateTime lToday = DateTime.Today;
                    int lMounth = lToday.Month;
                    int lYear = lToday.Year;
                    ddlMounth.SelectedValue = lMounth.ToString();
                    ddlYear.SelectedValue = lYearLineList.Find(delegate(YearLine Item) { return Item.YearName == lYear.ToString(); }).YearID.ToString();
                }
                catch
                {
                    ddlMounth.SelectedValue = FChangeDepListInPeriod.MounthID.ToString();
                    ddlYear.SelectedValue = FChangeDepListInPeriod.YearID.ToString();
                }
            }

            // Must run after the drop-down selections above, because for periods without saved
            // rows the department flags are looked up by the selected month and year.
            FActualDepartmentIDInPeriodList = GetActualDepartmentIDInPeriodList();
            gvDepListInPeriodCheckList.DataSource = FActualDepartmentIDInPeriodList;
            gvDepListInPeriodCheckList.DataBind();
        }

        /// <summary>
        /// Produces one entry per department in the directory, in directory order, with Flag
        /// carrying the included state. Saved rows of an existing period are reused as they are.
        /// Otherwise, and for new periods, new entries with ID -1 copy only the Flag of the
        /// department rows in effect on the selected month, and departments with no such row get
        /// Flag 0.
        /// </summary>
        private List<DepartmentIDInPeriodLine> GetActualDepartmentIDInPeriodList()
        {
            DateTime lActualDate = DateTime.Today;

            List<DepartmentIDInPeriodLine> lActualDepartmentIDInPeriodList = new List<DepartmentIDInPeriodLine>();
            if (FAllDepartmentList == null)
                FAllDepartmentList = ModelsManager.GetDepartmentList();

            DepartmentIDInPeriodLine lDepartmentIDInPeriodLine;

            // An existing period with saved rows ignores the drop-downs; only a period with no
            // saved rows falls through to the date-based lookup.
            if (FChangeDepListInPeriod.ID > 0)
            {
                FOldDepartmentIDInPeriodList = ModelsManager.GetDepartmentIDInPeriodByDepListInPeriodID(FChangeDepListInPeriod.ID);
                if (FOldDepartmentIDInPeriodList.Count > 0)
                {
                    foreach (DepartmentLine lDepartmentLine in FAllDepartmentList)
                    {
                        lDepartmentIDInPeriodLine = FOldDepartmentIDInPeriodList.Find(delegate(DepartmentIDInPeriodLine x) { return x.DepartmentID == lDepartmentLine.DepartmentID; });
                        // Departments with no saved row in this period get a placeholder entry
                        // with ID -1, this period's ID and Flag 0, so they appear unchecked.
                        if (lDepartmentIDInPeriodLine != null)
                            lActualDepartmentIDInPeriodList.Add(lDepartmentIDInPeriodLine);
                        else
                            lActualDepartmentIDInPeriodList.Add(new DepartmentIDInPeriodLine(-1, FChangeDepListInPeriod.ID, lDepartmentLine.DepartmentID, lDepartmentLine.DepartmentName, lDepartmentLine.DepartmentSort, lDepartmentLine.DepartmentCode, 0));
                    }
                }
                else
                {
                    // Year comes from the selected item's text (ListItem.ToString returns Text)
                    // and the month from its position in the list, so index 0 is month 1; with the
                    // fourth month entry selected, the lookup date is day 2 of month 4.
                    lActualDate = new DateTime(Int32.Parse(ddlYear.SelectedItem.ToString()), ddlMounth.SelectedIndex + 1, 2);
                    FOldDepartmentIDInPeriodList = ModelsManager.GetDepartmentIDInPeriodListByActualDate(lActualDate);

                    foreach (DepartmentLine lDepartmentLine in FAllDepartmentList)
                    {
                        lDepartmentIDInPeriodLine = FOldDepartmentIDInPeriodList.Find(delegate(DepartmentIDInPeriodLine x) { return x.DepartmentID == lDepartmentLine.DepartmentID; });
                        // Both IDs are -1 because these entries are not saved rows of any period
                        // yet; only the Flag is taken from the dated lookup.
                        if (lDepartmentIDInPeriodLine != null)
                            lActualDepartmentIDInPeriodList.Add(new DepartmentIDInPeriodLine(-1, -1, lDepartmentLine.DepartmentID, lDepartmentLine.DepartmentName, lDepartmentLine.DepartmentSort, lDepartmentLine.DepartmentCode, lDepartmentIDInPeriodLine.Flag));
                        else
                            lActualDepartmentIDInPeriodList.Add(new DepartmentIDInPeriodLine(-1, -1, lDepartmentLine.DepartmentID, lDepartmentLine.DepartmentName, lDepartmentLine.DepartmentSort, lDepartmentLine.DepartmentCode, 0));
                    }
                }
            }
            else
            {                
                // Same dated lookup as above, for a period that has no ID yet.
                lActualDate = new DateTime(Int32.Parse(ddlYear.SelectedItem.ToString()), ddlMounth.SelectedIndex + 1, 2);
                FOldDepartmentIDInPeriodList = ModelsManager.GetDepartmentIDInPeriodListByActualDate(lActualDate);

                foreach (DepartmentLine lDepartmentLine in FAllDepartmentList)
                {
                    lDepartmentIDInPeriodLine = FOldDepartmentIDInPeriodList.Find(delegate(DepartmentIDInPeriodLine x) { return x.DepartmentID == lDepartmentLine.DepartmentID; });
                    if (lDepartmentIDInPeriodLine != null)
                        lActualDepartmentIDInPeriodList.Add(new DepartmentIDInPeriodLine(-1, -1, lDepartmentLine.DepartmentID, lDepartmentLine.DepartmentName, lDepartmentLine.DepartmentSort, lDepartmentLine.DepartmentCode, lDepartmentIDInPeriodLine.Flag));
                    else
                        lActualDepartmentIDInPeriodList.Add(new DepartmentIDInPeriodLine(-1, -1, lDepartmentLine.DepartmentID, lDepartmentLine.DepartmentName, lDepartmentLine.DepartmentSort, lDepartmentLine.DepartmentCode, 0));
                }
            }

            return lActualDepartmentIDInPeriodList;
        }

        protected void gvDepListInPeriodCheckList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Adds a second header row above the grid's own header, with captions for the
            // department name, code and included columns.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GridViewRow lGridViewRowTop = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);

                TableHeaderCell lHeaderCell = new TableHeaderCell();
                lHeaderCell.Text = "Наименование филиала";
                lHeaderCell.Width = 300;
                lHeaderCell.RowSpan = 1;
                lGridViewRowTop.Controls.Add(lHeaderCell);

                lHeaderCell = new TableHeaderCell();
                lHeaderCell.Text = "Код";
                lHeaderCell.Width = 100;
                lHeaderCell.ColumnSpan = 1;              
                lGridViewRowTop.Controls.Add(lHeaderCell);

                lHeaderCell = new TableHeaderCell();
                lHeaderCell.Text = "Включен";
                lHeaderCell.Width = 90;
                lHeaderCell.ColumnSpan = 1;
                lGridViewRowTop.Controls.Add(lHeaderCell);

                lGridViewRowTop.CssClass = "ssHeaderSecond";

                // Controls[0] is the table the GridView renders; inserting at index 0 places the
                // new row before the built-in header.
                gvDepListInPeriodCheckList.Controls[0].Controls.AddAt(0, lGridViewRowTop);
            }
        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Returns to the list page without saving anything.
            Server.Transfer("~/Pages/Directorys/DepListInPeriodList.aspx");
        }

        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            bool lCheckField = true;
            lblExecuteError.Visible = false;

            // Copies the drop-down choices onto the edited line first, so that both the save and
            // the log use the selected month and year names.
            FChangeDepListInPeriod.MounthID = Int32.Parse(ddlMounth.SelectedValue);
            FChangeDepListInPeriod.MounthName = ddlMounth.SelectedItem.Text;
            FChangeDepListInPeriod.YearID = Int32.Parse(ddlYear.SelectedValue);
            FChangeDepListInPeriod.YearName = ddlYear.SelectedItem.Text;
            
            // Both IDs must be positive and the grid must have rows; otherwise lCheckField stays
            // false and only the generic error is shown.
            if (FChangeDepListInPeriod.MounthID > 0 && FChangeDepListInPeriod.YearID > 0)
            {
                // The field is empty on every postback, so the list is rebuilt here from the
                // current drop-down selection before checkbox states are copied into it.
                if (FActualDepartmentIDInPeriodList == null)
                    FActualDepartmentIDInPeriodList = GetActualDepartmentIDInPeriodList();

                if (gvDepListInPeriodCheckList != null && gvDepListInPeriodCheckList.Rows.Count > 0)
                {
                    int lDepartmentID;
                    bool lChekDepartmentID;
                    CheckBox lCheckBoxObject;
                    Label lLabelObject;
                    DepartmentIDInPeriodLine lDepartmentIDInPeriodLine;

                    foreach (GridViewRow lGridViewRow in gvDepListInPeriodCheckList.Rows)
                    {
                        if (lGridViewRow.RowType == DataControlRowType.DataRow)
                        {
                            lDepartmentID = 0;
                            lChekDepartmentID = false;
                            lCheckBoxObject = null;
                            lLabelObject = null;
                            lDepartmentIDInPeriodLine = null;

                            try
                            {
                                // The hidden label carries the department ID that ties a grid row
                                // to its list entry; a missing or empty label gives -1, which
                                // matches no entry.
                                lLabelObject = (Label)lGridViewRow.FindControl("lblDepartmentID");
                                if (lLabelObject != null && lLabelObject.Text.Length > 0)
                                    lDepartmentID = Int32.Parse(lLabelObject.Text);
                                else
                                    lDepartmentID = -1;

                                lCheckBoxObject = (CheckBox)lGridViewRow.FindControl("cbCheckDepartment");
                                if (lCheckBoxObject != null && lCheckBoxObject.Checked)
                                    lChekDepartmentID = true;

                                // If Find returns null, the call below throws and the empty catch
                                // skips that row, leaving its entry with the Flag it was built
                                // with.
                                lDepartmentIDInPeriodLine = FActualDepartmentIDInPeriodList.Find(delegate(DepartmentIDInPeriodLine x) { return x.DepartmentID == lDepartmentID; });
                                lDepartmentIDInPeriodLine.SetDepartmentIDCheckedInPeriod(lChekDepartmentID);                                
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else
                {
                    lCheckField = false;
                }
            }
            else
            {                
                lCheckField = false;
            }

            // Captured before saving, so the log below chooses between insert and update by the ID
            // the line had before the save ran.
            int lDepListInPeriodID = FChangeDepListInPeriod.ID;

            if (lCheckField)
            {
                lCheckField = false;
                try
                {
                    if (FChangeDepListInPeriod.ID > 0)
                        lCheckField = ModelsManager.UpdateDepListInPeriodCheck(FChangeDepListInPeriod, FActualDepartmentIDInPeriodList);
                    else
                    {
                        try
                        {
                            lCheckField = ModelsManager.InsertDepListInPeriod(FChangeDepListInPeriod, FActualDepartmentIDInPeriodList);
                        }
                        catch (Exception lInsertException)
                        {
                            // A failed insert resets the ID to -1, so a retry from this page is
                            // again treated as an insert; the exception then goes on to the outer
                            // catch.
                            FChangeDepListInPeriod.SetID(-1);
                            throw lInsertException;
                        }
                    }

                    if (!lCheckField)
                        lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains the index-error marker gets its own
                    // message; any other failure gets the generic update error.
                    if (ex.Message.IndexOf(LANNOFENConstants.fndExcpDepListInPeriodIndexError) > -1)
                        lblExecuteError.Text = LANNOFENConstants.msgDepListInPeriodIndexError;
                    else
                        lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                }

                if (lCheckField)
                {
                    // On success, writes a log entry tagged with the month and year names and the
                    // signed-in user's ID, passing 3 for an update and 4 for an insert, then
                    // returns to the list page.
                    if(lDepListInPeriodID > 0)
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgUpdateDepListInPeriod + " | " + FChangeDepListInPeriod.MounthName + " | " + FChangeDepListInPeriod.YearName, 3), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    else
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertDepListInPeriod + " | " + FChangeDepListInPeriod.MounthName + " | " + FChangeDepListInPeriod.YearName, 4), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);

                    Server.Transfer("~/Pages/Directorys/DepListInPeriodList.aspx");
                }
                else
                {
                    // On failure, logs the same text with the Error log type and keeps the user on
                    // the page with the error label shown.
                    if(lDepListInPeriodID > 0)
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgUpdateDepListInPeriod + " | " + FChangeDepListInPeriod.MounthName + " | " + FChangeDepListInPeriod.YearName, (int)TypeMessage_Log.Error), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    else
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertDepListInPeriod + " | " + FChangeDepListInPeriod.MounthName + " | " + FChangeDepListInPeriod.YearName, (int)TypeMessage_Log.Error), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);

                    lblExecuteError.Visible = true;
                }
            }
            else
            {
                lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                lblExecuteError.Visible = true;
            }
        }

        protected void ButtonUndo_Click(object sender, EventArgs e)
        {
            // Rebinds the drop-downs and grid from the line kept in ViewState, discarding unsaved
            // selections and checkbox changes.
            InitFieldDepListInPeriod();
        }

        protected void btnGenLastDepartment_Click(object sender, EventArgs e)
        {
            // Rebuilds the grid from the current drop-down month and year, dropping unsaved
            // checkbox changes; an existing period with saved rows still shows those rows.
            FActualDepartmentIDInPeriodList = GetActualDepartmentIDInPeriodList();
            gvDepListInPeriodCheckList.DataSource = FActualDepartmentIDInPeriodList;
            gvDepListInPeriodCheckList.DataBind();
        }

        #endregion
    }
}
