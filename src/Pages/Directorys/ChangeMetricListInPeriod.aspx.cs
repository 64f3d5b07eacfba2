/*
 * Edits which metrics belong to a monthly set (a MetricListInPeriodLine) and saves it. On first
 * load the set comes from the session and is then kept in ViewState across postbacks. The three
 * lists are ordinary fields that GetActualMetricIDInPeriodList rebuilds on each request: it merges
 * all metrics from ModelsManager.GetMetricList(false) with either the set's stored rows or, for a
 * set with none, the rows found for the chosen month and year. The grid shows one row per metric.
 * Apply reads each row's checkbox back into the rebuilt list, then updates the set or inserts it
 * with formulas copied from the source set, logs the outcome and rebinds. Selecting a row of a
 * saved set hands that metric to the formula page through Server.Transfer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LANNOFEN.Contents;
using LANNOFEN.Models;
using LANNOFEN.Authentication;


namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeMetricListInPeriod : System.Web.UI.Page
    {
        /// <summary>
        /// One grid row is built per item of this list. Like the two lists below it is a plain
        /// field, so it is null at the start of every request, postbacks included, and is loaded
        /// again when needed.
        /// </summary>
        private List<MetricLine> FAllMetricList;
        /// <summary>
        /// The rows the grid was built from: the set's stored rows, or those found for the chosen
        /// date. When a new set is inserted, the first item's MetricListInPeriodID names the set
        /// whose formulas are copied.
        /// </summary>
        private List<MetricIDInPeriodLine> FOldMetricIDInPeriodList;
        /// <summary>
        /// The rows bound to the grid; on Apply they receive the checkbox states before being
        /// saved.
        /// </summary>
        private List<MetricIDInPeriodLine> FActualMetricIDInPeriodList;

        //Для запроса при переходе к так == null
        public MetricListInPeriodLine FChangeMetricListInPeriod
        {
            get
            {
                // Kept in ViewState so the set survives postbacks without rereading the session;
                // the stored value must therefore be something ViewState can serialize.
                return (MetricListInPeriodLine)ViewState["CheckedMetricListInPeriod"];
            }
            set
            {
                ViewState["CheckedMetricListInPeriod"] = value;
            }
        }


        /// <summary>
        /// The set and metric handed to the formula page, filled just before Server.Transfer in
        /// gvMetricListInPeriodCheckList_SelectedIndexChanged; being public, it can be read there
        /// through PreviousPage.
        /// </summary>
        public MetricFunctionInPeriodBaseLine FChangeMetricFunctionInPeriodBase
        {
            get
            {
                return (MetricFunctionInPeriodBaseLine)ViewState["CheckedMetricFunctionInPeriodBase"];
            }
            set
            {
                ViewState["CheckedMetricFunctionInPeriodBase"] = value;
            }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Only the first GET reads the session; postbacks use the ViewState copy, so later
                // session changes are not seen by this page.
                FChangeMetricListInPeriod = ModelsManager.GetChangeMetricListInPeriodLineFromSession(Session);

                InitFieldMetricListInPeriod();
            }
        }

        private void InitFieldMetricListInPeriod()
        {
            // A missing session entry is replaced by a set from the parameterless constructor.
            if (FChangeMetricListInPeriod == null)
                FChangeMetricListInPeriod = new MetricListInPeriodLine();

            ddlMounth.DataSource = ModelsManager.GetMounthList();
            ddlMounth.DataBind();
            List<YearLine> YearList = ModelsManager.GetYearList(false);
            ddlYear.DataSource = YearList;
            ddlYear.DataBind();

            // A saved set shows its own month and year. Otherwise the current ones are
            // preselected: in March, month value 3, and the year item whose YearName equals the
            // current year as text.
            if (FChangeMetricListInPeriod.ID > 0)
            {
                ddlMounth.SelectedValue = FChangeMetricListInPeriod.MounthID.ToString();
                ddlYear.SelectedValue = FChangeMetricListInPeriod.YearID.ToString();
            }
            else
            {
                try
                {
                    DateTime actdate = DateTime.Today;
                    int actmount = actdate.Month;
                    int lYear = actdate.Year;
                    // Setting SelectedValue to a value absent from the list throws, which also
                    // leads to the catch.
                    ddlMounth.SelectedValue = actmount.ToString();
                    // Find returns null when the current year is not in the list, and reading its
                    // YearID then fails. The catch falls back to the set's own month and year values.
                    ddlYear.SelectedValue = YearList.Find(delegate(LANNOFEN.Models.YearLine Item) { return Item.YearName == lYear.ToString(); }).YearID.ToString();
                }
                catch
                {
                    ddlMounth.SelectedValue = FChangeMetricListInPeriod.MounthID.ToString();
                    ddlYear.SelectedValue = FChangeMetricListInPeriod.YearID.ToString();
                }
            }

            // Built only after both selections are set, because for a set without stored rows the
            // lookup date is read from these two lists.
            FActualMetricIDInPeriodList = GetActualMetricIDInPeriodList();                                     
            gvMetricListInPeriodCheckList.DataSource = FActualMetricIDInPeriodList;
            gvMetricListInPeriodCheckList.DataBind();
        }

        /// <summary>
        /// Builds one row per metric in FAllMetricList, in that list's order, and sets
        /// FOldMetricIDInPeriodList to the source rows. A saved set with stored rows reuses each
        /// stored row as it is, and adds a row with ID -1 and last argument 0 for any metric it
        /// lacks. Otherwise the source is the rows for the selected month and year. Every row then
        /// gets -1 for both IDs and the source row's Flag as its last argument, or 0 when the
        /// metric is absent there. Example: metrics A, B and C with source rows for A and C give A
        /// and C their Flag, and B gets 0.
        /// </summary>
        private List<MetricIDInPeriodLine> GetActualMetricIDInPeriodList()
        {                                    
            DateTime actDate = DateTime.Today;

            List<MetricIDInPeriodLine> lNewMetricIDInPeriodList = new List<MetricIDInPeriodLine>();

            // Loaded at most once per request; later calls in the same request reuse it.
            if (FAllMetricList == null)
                FAllMetricList = ModelsManager.GetMetricList(false);

            MetricIDInPeriodLine lOldMetricIDInPeriodLine = null;

            //если метрики привязаны к считанному периоду
            //то проверим требуется ли добавить метрики        
            if (FChangeMetricListInPeriod.ID > 0)
            {
                FOldMetricIDInPeriodList = ModelsManager.GetMetricIDInPeriodByMetricListInPeriodID(FChangeMetricListInPeriod.ID);
                // A saved set with no stored rows falls through to the date lookup, as a new set
                // does.
                if (FOldMetricIDInPeriodList.Count > 0)
                {
                    foreach (MetricLine lMetricLine in FAllMetricList)
                    {
                        lOldMetricIDInPeriodLine = FOldMetricIDInPeriodList.Find(delegate(MetricIDInPeriodLine x) { return x.MetricID == lMetricLine.MetricID; });
                        if (lOldMetricIDInPeriodLine != null)
                            lNewMetricIDInPeriodList.Add(lOldMetricIDInPeriodLine);
                        else
                            lNewMetricIDInPeriodList.Add(new MetricIDInPeriodLine(
                                -1, FChangeMetricListInPeriod.ID, lMetricLine.MetricID, lMetricLine.MetricName,
                                lMetricLine.MetricSort, lMetricLine.MetricCode, lMetricLine.MetricScreenCode,
                                lMetricLine.Flag, 0));


                    }
                }
                else
                {                    
                    // The date is the 2nd of the selected month. The year is the selected item's
                    // text parsed as a number; the month is the item's position plus one, so the
                    // month list must be in calendar order from index 0.
                    actDate = new DateTime(int.Parse(ddlYear.SelectedItem.ToString()), ddlMounth.SelectedIndex + 1, 2);

                    FOldMetricIDInPeriodList = ModelsManager.GetMetricIDInPeriodListByActualDate(actDate);

                    foreach (MetricLine lMetricLine in FAllMetricList)
                    {
                        lOldMetricIDInPeriodLine = FOldMetricIDInPeriodList.Find(delegate(MetricIDInPeriodLine x) { return x.MetricID == lMetricLine.MetricID; });
                        if (lOldMetricIDInPeriodLine != null)
                            lNewMetricIDInPeriodList.Add(new MetricIDInPeriodLine(
                                       -1,
                                       -1,
                                       lMetricLine.MetricID,
                                       lMetricLine.MetricName,
                                       lMetricLine.MetricSort,
                                       lMetricLine.MetricCode,
                                       lMetricLine.MetricScreenCode,
                                       lMetricLine.Flag,
                                       lOldMetricIDInPeriodLine.Flag));
                        else
                            lNewMetricIDInPeriodList.Add(new MetricIDInPeriodLine(
                                       -1,
                                       -1,
                                       lMetricLine.MetricID,
                                       lMetricLine.MetricName,
                                       lMetricLine.MetricSort,
                                       lMetricLine.MetricCode,
                                       lMetricLine.MetricScreenCode,
                                       lMetricLine.Flag,
                                       0));
                    }
                }
            }
            else
            {
                // Same date lookup as for a saved set without rows; the set ID stays -1 because
                // this set has no positive ID.
                actDate = new DateTime(int.Parse(ddlYear.SelectedItem.ToString()), ddlMounth.SelectedIndex + 1, 2);

                FOldMetricIDInPeriodList = ModelsManager.GetMetricIDInPeriodListByActualDate(actDate);


                foreach (MetricLine lMetricLine in FAllMetricList)
                {
                    lOldMetricIDInPeriodLine = FOldMetricIDInPeriodList.Find(delegate(MetricIDInPeriodLine x) { return x.MetricID == lMetricLine.MetricID; });
                    if (lOldMetricIDInPeriodLine != null)
                        lNewMetricIDInPeriodList.Add(new MetricIDInPeriodLine(
                                    -1,
                                    -1,
                                    lMetricLine.MetricID,
                                    lMetricLine.MetricName,
                                    lMetricLine.MetricSort,
                                    lMetricLine.MetricCode,
                                    lMetricLine.MetricScreenCode,
                                    lMetricLine.Flag,
                                    lOldMetricIDInPeriodLine.Flag));
                    else
                        lNewMetricIDInPeriodList.Add(new MetricIDInPeriodLine(
                                    -1,
                                    -1,
                                    lMetricLine.MetricID,
                                    lMetricLine.MetricName,
                                    lMetricLine.MetricSort,
                                    lMetricLine.MetricCode,
                                    lMetricLine.MetricScreenCode,
                                    lMetricLine.Flag,
                                    0));
                }
            }


            return lNewMetricIDInPeriodList;
        }

        /// <summary>
        /// Fires whenever the grid creates its header row, both on binding and when the grid is
        /// rebuilt from ViewState on postback. It inserts an extra header row of six captioned
        /// cells above that row. Controls[0] is the table the GridView renders into, and AddAt(0,
        /// ...) puts the new row first.
        /// </summary>
        protected void gvMetricListInPeriodCheckList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GridViewRow lGridViewRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);

                TableHeaderCell lTableHeaderCell;

                lTableHeaderCell = new TableHeaderCell();
                lTableHeaderCell.Text = "№ п/п";
                lTableHeaderCell.Width = 50;
                lTableHeaderCell.RowSpan = 1;
                lGridViewRow.Controls.Add(lTableHeaderCell);

                lTableHeaderCell = new TableHeaderCell();
                lTableHeaderCell.Text = "Наименование показателя";
                lTableHeaderCell.Width = 300;
                lTableHeaderCell.ColumnSpan = 1;
                lGridViewRow.Controls.Add(lTableHeaderCell);

                lTableHeaderCell = new TableHeaderCell();
                lTableHeaderCell.Text = "Код";
                lTableHeaderCell.Width = 100;
                lTableHeaderCell.ColumnSpan = 1;
                lGridViewRow.Controls.Add(lTableHeaderCell);

                lTableHeaderCell = new TableHeaderCell();
                lTableHeaderCell.Text = "Вычисляемый";
                lTableHeaderCell.Width = 90;
                lTableHeaderCell.ColumnSpan = 1;
                lGridViewRow.Controls.Add(lTableHeaderCell);

                lTableHeaderCell = new TableHeaderCell();
                lTableHeaderCell.Text = "Включен";
                lTableHeaderCell.Width = 90;
                lTableHeaderCell.ColumnSpan = 1;
                lGridViewRow.Controls.Add(lTableHeaderCell);

                lTableHeaderCell = new TableHeaderCell();
                lTableHeaderCell.Text = "Формула";
                lTableHeaderCell.Width = 50;
                lTableHeaderCell.ColumnSpan = 1;
                lGridViewRow.Controls.Add(lTableHeaderCell);

                lGridViewRow.CssClass = "ssHeaderSecond";

                gvMetricListInPeriodCheckList.Controls[0].Controls.AddAt(0, lGridViewRow);
            }
        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Redirect makes the browser send a new request, so the list page receives no
            // PreviousPage from here.
            Response.Redirect("~/Pages/Directorys/MetricListInPeriodList.aspx");
        }

        /// <summary>
        /// Copies the selected month and year into the set and writes each grid row's checkbox into
        /// a freshly built row list. It then updates a saved set or inserts a new one, logs the
        /// result, and finally rebuilds and rebinds the grid. It stays on this page in every case;
        /// only the early return for existing fact data skips the rebind.
        /// </summary>
        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            Boolean lExecuteOk = true;
            Boolean lMetricIDChecked;
            CheckBox lCBCheckMetricID;
            Label lIDMetricLabel;

            lblExecuteError.Visible = false;
            FChangeMetricListInPeriod.MounthID = int.Parse(ddlMounth.SelectedValue);
            FChangeMetricListInPeriod.MounthName = ddlMounth.SelectedItem.Text;
            FChangeMetricListInPeriod.YearID = int.Parse(ddlYear.SelectedValue);
            FChangeMetricListInPeriod.YearName = ddlYear.SelectedItem.Text;

            // Both IDs must be positive, otherwise nothing is saved and the generic update error
            // is shown.
            if ((FChangeMetricListInPeriod.MounthID > 0) &&
                (FChangeMetricListInPeriod.YearID > 0))
            {
                // This field is null here on every postback, so the list is rebuilt from the
                // current dropdowns, or from a saved set's stored rows, and the grid's checkbox
                // states are then applied to it.
                if (FActualMetricIDInPeriodList == null)
                    FActualMetricIDInPeriodList = GetActualMetricIDInPeriodList();

                if ((gvMetricListInPeriodCheckList != null) && (gvMetricListInPeriodCheckList.Rows.Count > 0))
                {
                    int lMetricID;

                    foreach (GridViewRow lGridViewRow in gvMetricListInPeriodCheckList.Rows)
                    {
                        if (lGridViewRow.RowType == DataControlRowType.DataRow)
                        {
                            lMetricID = 0;

                            lMetricIDChecked = false;
                            lCBCheckMetricID = null;
                            lIDMetricLabel = null;
                            MetricIDInPeriodLine lMetricIDInPeriodLine = null;

                            try
                            {
                                // The metric ID comes from the row's lblMetricID label, or -1 when
                                // the label is missing or empty; cbCheckMetric gives the checked
                                // state, false when it is missing.
                                lIDMetricLabel = (Label)lGridViewRow.FindControl("lblMetricID");
                                if ((lIDMetricLabel != null) && (lIDMetricLabel.Text.Length > 0))
                                    lMetricID = int.Parse(lIDMetricLabel.Text);
                                else lMetricID = -1;

                                lCBCheckMetricID = (CheckBox)lGridViewRow.FindControl("cbCheckMetric");
                                if ((lCBCheckMetricID != null) && (lCBCheckMetricID.Checked))
                                    lMetricIDChecked = true;

                                // Any exception in this block is caught and ignored. A row whose
                                // label is not a number, or whose metric has no line in the list,
                                // leaves the list unchanged.
                                lMetricIDInPeriodLine = FActualMetricIDInPeriodList.Find(delegate(MetricIDInPeriodLine x) { return x.MetricID == lMetricID; });
                                lMetricIDInPeriodLine.SetMetricIDCheckedInPeriod(lMetricIDChecked);
                            }
                            catch
                            {
                            }
                        }

                    }
                }
                else
                {
                    // An empty grid counts as failure.
                    lExecuteOk = false;
                }
            }
            else
            {
                lExecuteOk = false;
            }

            // Kept before saving because the insert path may change the set's ID; the logging
            // below uses it to choose update or insert wording.
            int lOldID = FChangeMetricListInPeriod.ID;

            if (lExecuteOk)
            {
                lExecuteOk = false;
                try
                {

                    // Preset so that a save returning false shows the generic message.
                    lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                    if (FChangeMetricListInPeriod.ID > 0)
                        lExecuteOk = ModelsManager.UpdateMetricListInPeriodCheck(FChangeMetricListInPeriod,
                                                                                  FActualMetricIDInPeriodList);
                    else
                    {
                        // A new set is refused when ModelsManager reports fact data for the last
                        // period; the method returns at once, skipping logging and the grid
                        // rebind.
                        if (ModelsManager.GetAlreadyExistFactDataLastPeriod(FChangeMetricListInPeriod.MounthID, FChangeMetricListInPeriod.YearID) == true)
                        {
                            lblExecuteError.Text = LANNOFENConstants.msgFactDataAlreadyExistInLastPeriod;
                            lblExecuteError.Visible = true;
                            return;
                        }
                        
                        try
                        {
                            // Formulas are copied from the set the rows were taken from; the first
                            // set of all has none to copy.
                            List<MetricFunctionLine> lMetricFunctionLineList = ModelsManager.GetMetricFunctionListByMetricListInPeriodID(FOldMetricIDInPeriodList.Count > 0 ? FOldMetricIDInPeriodList.First().MetricListInPeriodID : -1);                                                       

                            lExecuteOk = ModelsManager.InsertMetricListInPeriod(FChangeMetricListInPeriod,
                                                                                 FActualMetricIDInPeriodList, lMetricFunctionLineList);

                            
                        }
                        catch (Exception Error)
                        {
                            // A failed insert resets the ID to -1, so the set stays unsaved in
                            // ViewState and a later Apply tries an insert again.
                            FChangeMetricListInPeriod.SetID(-1);

                            throw Error;
                        }
                        

                        
                    }
                }
                catch (Exception Error)
                {
                    // Messages containing the index-error marker get their own text; any other
                    // exception gets the generic message.
                    if (Error.Message.IndexOf(LANNOFENConstants.fndExcpMetricListInPeriodIndexError) > -1)
                        lblExecuteError.Text = LANNOFENConstants.msgMetricListInPeriodIndexError;
                    else
                        lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                }

                if (lExecuteOk)
                {
                    // The set is written back to the session only after a successful save.
                    ModelsManager.AddChangeMetricListInPeriodLineInSession(Session, FChangeMetricListInPeriod);
                    if (lOldID > 0)
                    {
                        // A success is logged with second argument 3 for an update and 4 for an
                        // insert, and a failure with TypeMessage_Log.Error; each entry carries the
                        // month and year names and the current user's ID.
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgUpdateMetricListInPeriod + " | "
                            + FChangeMetricListInPeriod.MounthName + " | " + FChangeMetricListInPeriod.YearName, 3),
                            1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    }
                    else
                    {
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertMetricListInPeriod + " | "
                            + FChangeMetricListInPeriod.MounthName + " | " + FChangeMetricListInPeriod.YearName , 4),
                            1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    }
                }
                else
                {
                    if (lOldID > 0)
                    {
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgUpdateMetricListInPeriod + " | "
                            + FChangeMetricListInPeriod.MounthName + " | " + FChangeMetricListInPeriod.YearName, (int)TypeMessage_Log.Error),
                            1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    }
                    else
                    {
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertMetricListInPeriod + " | "
                            + FChangeMetricListInPeriod.MounthName + " | " + FChangeMetricListInPeriod.YearName, (int)TypeMessage_Log.Error),
                            1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    }
                    lblExecuteError.Visible = true;
                }
            }
            else
            {
                lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                lblExecuteError.Visible = true;
            }

            // Rebuilt from the set's current state whether or not saving succeeded, which replaces
            // the checkbox states the user posted.
            FActualMetricIDInPeriodList = GetActualMetricIDInPeriodList();
            gvMetricListInPeriodCheckList.DataSource = FActualMetricIDInPeriodList;
            gvMetricListInPeriodCheckList.DataBind();

        }

        protected void ButtonUndo_Click(object sender, EventArgs e)
        {
            // Restores the form from the set in ViewState, not from the session: month and year
            // are reselected and unsaved checkbox changes are discarded.
            InitFieldMetricListInPeriod();
        }

        protected void btnGenLastMetric_Click(object sender, EventArgs e)
        {
            // Rebuilds rows for the current month and year. For a saved set with stored rows the
            // selection has no effect and the stored rows come back; unsaved checks are lost
            // either way.
            FActualMetricIDInPeriodList = GetActualMetricIDInPeriodList();
            gvMetricListInPeriodCheckList.DataSource = FActualMetricIDInPeriodList;
            gvMetricListInPeriodCheckList.DataBind();
        }

        /// <summary>
        /// Hides the formula button in a data row's last cell unless the set is saved and the row's
        /// metric is both calculated and checked. The button stays in the markup with display:none
        /// appended to its style. Any exception, such as the last cell's first control not being an
        /// ImageButton, is ignored and the button stays visible.
        /// </summary>
        protected void gvMetricListInPeriodCheckList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int colCount = e.Row.Cells.Count;

                //убираем кнопку формула в строке состава метрик, если еще не указано ни одной метрики вычисляемой

                try
                {
                    if ((FChangeMetricListInPeriod.ID <= 0) ||
                        (e.Row.DataItem == null) ||
                        (((MetricIDInPeriodLine)e.Row.DataItem).FlagMetricCalculated == false) ||
                        (((MetricIDInPeriodLine)e.Row.DataItem).MetricIDCheckedInPeriod == false))
                    {

                        ImageButton lSelectImageButton = (ImageButton)e.Row.Cells[colCount - 1].Controls[0];
                        lSelectImageButton.Attributes["style"] = lSelectImageButton.Attributes["style"] + "display:none;";
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// For a saved set, reads the selected row's data key as an int metric ID, finds its line
        /// in a rebuilt list and stores the set and that metric in
        /// FChangeMetricFunctionInPeriodBase. Server.Transfer then moves to the formula page in the
        /// same request. An unsaved set, no selection or an unknown metric shows the formula
        /// preparation error instead.
        /// </summary>
        protected void gvMetricListInPeriodCheckList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Boolean lCanUpdated = false;

            lblExecuteError.Visible = false;

            if (FChangeMetricListInPeriod.ID > 0)
            {
                if (((GridView)sender).SelectedIndex >= 0)
                {
                    MetricIDInPeriodLine lMetricIDInPeriodLine = null;
                    // Null on a postback, so rows are rebuilt from the current selection or the
                    // set's stored rows.
                    if (FActualMetricIDInPeriodList == null)
                        FActualMetricIDInPeriodList = GetActualMetricIDInPeriodList();

                    int lMetricID;
                    lMetricID = (int)((GridView)sender).SelectedDataKey.Value;
                    lMetricIDInPeriodLine = FActualMetricIDInPeriodList.Find(delegate(MetricIDInPeriodLine x) { return x.MetricID == lMetricID; });

                    if (lMetricIDInPeriodLine != null)
                    {
                        FChangeMetricFunctionInPeriodBase = new MetricFunctionInPeriodBaseLine(
                            FChangeMetricListInPeriod.ID,                             
                            FChangeMetricListInPeriod.MounthID,
                            FChangeMetricListInPeriod.MounthName,
                            FChangeMetricListInPeriod.YearID,
                            FChangeMetricListInPeriod.YearName,
                            FChangeMetricListInPeriod.DateIn,
                            lMetricIDInPeriodLine.MetricID,
                            lMetricIDInPeriodLine.MetricName,
                            lMetricIDInPeriodLine.MetricSort,
                            lMetricIDInPeriodLine.MetricCode,
                            lMetricIDInPeriodLine.MetricScreenCode,
                            lMetricIDInPeriodLine.MetricFlag);

                        if (FChangeMetricFunctionInPeriodBase != null)
                            lCanUpdated = true;
                    }
                }
            }
            
            if (lCanUpdated)
                Server.Transfer("~/Pages/Directorys/ChangeMetricFunction.aspx");
            else
            {
                lblExecuteError.Text = LANNOFENConstants.msgMetricFunctionPrepearError;
                lblExecuteError.Visible = true;
            }   
            
        }        
    }
}
