/*
 * Edits or creates a record that assigns regions to a department for a given month and year. On
 * the first load the record comes from the list page that transferred here and is kept in view
 * state. InitFieldDepIncludeRegion fills the department, month and year lists and binds a grid
 * with one row per region. GetActualRegionDirectionInPeriodList builds those rows, either from the
 * lines already saved for the record or from the department's directions in effect at the selected
 * month. The region lists live for one request only, so Apply rebuilds them, overlays the grid's
 * text and checkboxes by region ID, then updates or inserts, logs the outcome and transfers back
 * to the list page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LANNOFEN.Contents;
using LANNOFEN.Models;
using LANNOFEN.Authentication;

namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeDepIncludeRegion : System.Web.UI.Page
    {
        /// <summary>
        /// Cache of every region, loaded on demand; as a plain field it is empty again on each
        /// request, so each grid build reloads it.
        /// </summary>
        private List <RegionLine> FAllRegionList;
        /// <summary>
        /// Lines found for the record or department during the last grid build; used only as a
        /// lookup source while building the grid rows.
        /// </summary>
        private List<RegionDirectionInPeriodLine> FOldRegionDirectionList;
        /// <summary>
        /// Rows bound to the grid and later sent to the save call. It is not persisted across
        /// postbacks, so it is null whenever an event handler starts.
        /// </summary>
        private List<RegionDirectionInPeriodLine> FActualRegionDirectionList;
        /// <summary>
        /// Direct cast, so arriving from a page of any other type raises an exception rather than
        /// returning null; a plain request with no previous page gives null.
        /// </summary>
        public DepIncludeRegionList PreviousPage
        {
            get
            {
                return (DepIncludeRegionList)base.PreviousPage;
            }
        }
        /// <summary>
        /// The record being edited, kept in view state so it survives postbacks; edits made to the
        /// object during an event are saved with the page's view state, so the stored type must be
        /// serializable.
        /// </summary>
        public DepIncludeRegionLine FChangeDepIncludeRegion
        {
            get
            {
                return (DepIncludeRegionLine)this.ViewState["CheckedDepIncludeRegion"];
            }
            set
            {
                this.ViewState["CheckedDepIncludeRegion"] = value;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request copies the record from the list page and fills the controls;
            // postbacks keep the user's selections.
            if (!Page.IsPostBack)
            {
                DepIncludeRegionList pPage = PreviousPage;

                if (pPage != null) FChangeDepIncludeRegion = pPage.CheckedDepIncludeRegion;

                // Runs even without a previous page, in which case an empty record is created and
                // the page works in insert mode.
                InitFieldDepIncludeRegion();
            }
        }
        private void InitFieldDepIncludeRegion()
        {
            // A record with ID 0 or less is treated as new everywhere on this page.
            if (FChangeDepIncludeRegion == null) FChangeDepIncludeRegion = new DepIncludeRegionLine();

            ddlDepartment.DataSource = ModelsManager.GetDepartmentList();
            ddlDepartment.DataBind();

            ddlMounth.DataSource = ModelsManager.GetMounthList();
            ddlMounth.DataBind();

            List<YearLine> YearList = ModelsManager.GetYearList(false);
            ddlYear.DataSource = YearList;
            ddlYear.DataBind();

            // Department selection happens before the month and year choice, because the grid
            // built below reads the selected department.
            ddlDepartment.SelectedValue = FChangeDepIncludeRegion.DepartmentID.ToString();

            // An existing record keeps its own month and year, while a new one defaults to the
            // current month.
            if (FChangeDepIncludeRegion.ID > 0)
            {
                ddlMounth.SelectedValue = FChangeDepIncludeRegion.MounthID.ToString();
                ddlYear.SelectedValue = FChangeDepIncludeRegion.YearID.ToString();
            }
            else
            {
                // If today's year is not in the year list, Find returns null and the dereference
                // throws; an unmatched month value also throws, and both land in the catch.
                try
                {
                    DateTime lDateTime = DateTime.Today;
                    int lMounthID = lDateTime.Month;
                    int lYear = lDateTime.Year;
                    // Month items are matched by calendar number, e.g. in March the item with
                    // value "3" is selected.
                    ddlMounth.SelectedValue = lMounthID.ToString();
                    ddlYear.SelectedValue = YearList.Find(delegate(YearLine Item)
                                                                 {
                                                                     return Item.YearName == lYear.ToString();
                                                                 }).YearID.ToString();
                }

                catch
                {
                    //Устанавливаем месяц и год либо из режима редактирования либо со значения по умолчанию
                    ddlMounth.SelectedValue = FChangeDepIncludeRegion.MounthID.ToString();
                    ddlYear.SelectedValue = FChangeDepIncludeRegion.YearID.ToString();
                }
            }
            //-------------Биндим GridView------------
            if (FAllRegionList == null) FAllRegionList = ModelsManager.GetRegionList();
            // Must follow the dropdown selections above, since for new records the grid content
            // depends on the selected department, month and year.
            FActualRegionDirectionList = GetActualRegionDirectionInPeriodList();
            gvDepIncludeRegionCheckList.DataSource = FActualRegionDirectionList;
            gvDepIncludeRegionCheckList.DataBind();
        }

        /// <summary>
        /// Produces one row per region in FAllRegionList order. For an existing record with saved
        /// lines, saved lines are reused and missing regions get a blank row tied to the record ID;
        /// otherwise rows with IDs of -1 copy the direction name and flag from the department's
        /// lines effective at the selected month.
        /// </summary>
        private List<RegionDirectionInPeriodLine> GetActualRegionDirectionInPeriodList()
        {
            DateTime lDate= DateTime.Today;
            List<RegionDirectionInPeriodLine> ActualDirectionRegionList = new List<RegionDirectionInPeriodLine>();
            RegionDirectionInPeriodLine CheckRegion;
            if (FAllRegionList == null) FAllRegionList = ModelsManager.GetRegionList();
            if (FChangeDepIncludeRegion.ID > 0)
            {
                FOldRegionDirectionList = ModelsManager.GetRegionDirectionListByDepPerInclID(FChangeDepIncludeRegion.ID);
                // An existing record with no saved lines falls through to the same
                // department-and-date lookup used for new records.
                if (FOldRegionDirectionList.Count > 0)
                {
                    foreach (RegionLine lRegionLine in FAllRegionList)
                    {
                         // Saved lines are added as the same objects, so later edits in Apply
                         // change them directly.
                         CheckRegion = FOldRegionDirectionList.Find(x => x.RegionID == lRegionLine.RegionID);
                         if (CheckRegion != null)
                         {
                             ActualDirectionRegionList.Add(CheckRegion);
                         }
                         else
                         {
                             ActualDirectionRegionList.Add(new RegionDirectionInPeriodLine(-1, FChangeDepIncludeRegion.ID, lRegionLine.RegionID, lRegionLine.RegionName,lRegionLine.RegionSort,lRegionLine.RegionCode,"", 0));
                         }
                    }
                }
                else
                {
                    // Year comes from the selected item's text and the month from list position
                    // (index 0 becomes month 1), on the 2nd day; e.g. year "2020" with the fourth
                    // month item gives 2 April 2020.
                    lDate = new DateTime(int.Parse(ddlYear.SelectedItem.ToString()), ddlMounth.SelectedIndex + 1, 2);
                    FOldRegionDirectionList = ModelsManager.GetRegionDirectionListByDepartmentIDAndActualDate(int.Parse(ddlDepartment.SelectedValue),lDate);
                    foreach (RegionLine lRegionLine in FAllRegionList)
                    {
                        CheckRegion = FOldRegionDirectionList.Find(x => x.RegionID == lRegionLine.RegionID);
                        if (CheckRegion != null)
                        {
                            // Only the direction name and flag are copied; the new line gets -1
                            // for both IDs so the save step treats it as not yet stored.
                            ActualDirectionRegionList.Add(new RegionDirectionInPeriodLine(-1, -1, lRegionLine.RegionID, lRegionLine.RegionName, lRegionLine.RegionSort, lRegionLine.RegionCode, CheckRegion.RegionDirectionName, CheckRegion.Flag));
                        }
                        else
                        {
                            ActualDirectionRegionList.Add(new RegionDirectionInPeriodLine(-1, -1, lRegionLine.RegionID, lRegionLine.RegionName, lRegionLine.RegionSort, lRegionLine.RegionCode, "", 0));
                        }
                    }
                }

    
            }
            else
            {
                
                lDate = new DateTime(int.Parse(ddlYear.SelectedItem.ToString()), ddlMounth.SelectedIndex + 1, 2);
                FOldRegionDirectionList = ModelsManager.GetRegionDirectionListByDepartmentIDAndActualDate(int.Parse(ddlDepartment.SelectedValue), lDate);
                foreach (RegionLine lRegionLine in FAllRegionList)
                {
                    CheckRegion = FOldRegionDirectionList.Find(x => x.RegionID == lRegionLine.RegionID);
                    if (CheckRegion != null)
                        ActualDirectionRegionList.Add(new RegionDirectionInPeriodLine(-1, -1, lRegionLine.RegionID, lRegionLine.RegionName, lRegionLine.RegionSort, lRegionLine.RegionCode, CheckRegion.RegionDirectionName, CheckRegion.Flag));
                    else
                        ActualDirectionRegionList.Add(new RegionDirectionInPeriodLine(-1, -1, lRegionLine.RegionID, lRegionLine.RegionName, lRegionLine.RegionSort, lRegionLine.RegionCode, "", 0));

                }
            }


            return ActualDirectionRegionList;
        }

        /// <summary>
        /// Fires for every row, but acts only on the header row.
        /// </summary>
        protected void gvDepIncludeRegionCheckList_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Builds a second header row with fixed column captions and widths.
                GridViewRow HeaderGridRow2 = new GridViewRow(0, 0, DataControlRowType.Header,
                                                    DataControlRowState.Normal);

                TableHeaderCell Cell2 = new TableHeaderCell();
                Cell2.Text = "Наименование региона";
                Cell2.Width = 250;
                Cell2.RowSpan = 1;
                HeaderGridRow2.Controls.Add(Cell2);

                Cell2 = new TableHeaderCell();
                Cell2.Text = "Код";
                Cell2.Width = 100;
                Cell2.ColumnSpan = 1;
                HeaderGridRow2.Controls.Add(Cell2);

                Cell2 = new TableHeaderCell();
                Cell2.Text = "Наименование дирекции";
                Cell2.Width = 300;
                Cell2.ColumnSpan = 1;
                HeaderGridRow2.Controls.Add(Cell2);

                Cell2 = new TableHeaderCell();
                Cell2.Text = "Включен";
                Cell2.Width = 90;
                Cell2.ColumnSpan = 1;
                HeaderGridRow2.Controls.Add(Cell2);

                HeaderGridRow2.CssClass = "ssHeaderSecond";
                // Controls[0] is the grid's inner table; inserting at index 0 places this row
                // above the grid's own header.
                gvDepIncludeRegionCheckList.Controls[0].Controls.AddAt(0, HeaderGridRow2);
            }
        }
        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Server.Transfer("~/Pages/Directorys/DepIncludeRegionList.aspx");
        }

        /// <summary>
        /// Copies the dropdowns into the record, requires positive department, month and year IDs
        /// and a non-empty grid, merges grid input into the rows, then saves. Any failing check
        /// shows the generic error and writes no log.
        /// </summary>
        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            bool lResult = true;
            lblExecuteError.Visible = false;

            FChangeDepIncludeRegion.DepartmentID = int.Parse(ddlDepartment.SelectedValue);
            FChangeDepIncludeRegion.DepartmentName = ddlDepartment.SelectedItem.Text;
            FChangeDepIncludeRegion.MounthID = int.Parse(ddlMounth.SelectedValue);
            FChangeDepIncludeRegion.MounthName = ddlMounth.SelectedItem.Text;
            FChangeDepIncludeRegion.YearID = int.Parse(ddlYear.SelectedValue);
            FChangeDepIncludeRegion.YearName = ddlYear.SelectedItem.Text;

            if (FChangeDepIncludeRegion.DepartmentID > 0 && FChangeDepIncludeRegion.MounthID > 0 && FChangeDepIncludeRegion.YearID > 0)
            {
              
                // Always rebuilt here on a postback, from the current dropdown selections, so grid
                // rows have matching entries to overlay.
                if (FActualRegionDirectionList == null) FActualRegionDirectionList = GetActualRegionDirectionInPeriodList();
                //----------сбор даных со страницы (GridView) об активности строки и с названием "Дирекции"
               

                if (gvDepIncludeRegionCheckList != null && gvDepIncludeRegionCheckList.Rows.Count > 0)
                {
                    foreach (GridViewRow row in gvDepIncludeRegionCheckList.Rows)
                    {
                        if (row.RowType == DataControlRowType.DataRow)
                        {
                            int lRegionID = 0;
                            string lRegionDirrection = "";
                            bool lRegionDirrectionFlag = false;

                            Label lblRegionID = null;
                            TextBox lDepartmentDirrection = null;
                            CheckBox lCheckRegion = null;
                            RegionDirectionInPeriodLine RegDirLine = null;
                            // Any exception for a row, including a region ID not present in the
                            // list, is swallowed and that row keeps its rebuilt values.
                            try
                            {
                               
                               // A missing or empty region label gives ID -1.
                               lblRegionID = (Label)row.FindControl("lblRegionID");
                               if (lblRegionID != null && lblRegionID.Text.Length>0)  lRegionID = int.Parse(lblRegionID.Text);
                               else lRegionID = -1;

                               lDepartmentDirrection = (TextBox)row.FindControl("tbRegionDirection");
                               if (lDepartmentDirrection != null && lDepartmentDirrection.Text.Length>0) lRegionDirrection = lDepartmentDirrection.Text;
                               else lRegionDirrection = "";

                               lCheckRegion = (CheckBox)row.FindControl("cbCheckRegion");
                               if (lCheckRegion != null && lCheckRegion.Checked) lRegionDirrectionFlag = true;
                              

                               RegDirLine = FActualRegionDirectionList.Find(x => x.RegionID == lRegionID);
                               RegDirLine.RegionDirectionName = lRegionDirrection;
                               // Rows whose checkbox is absent or unchecked are saved as not
                               // included.
                               RegDirLine.SetRegionDirectionCheckedInPeriod(lRegionDirrectionFlag);

                            }
                            catch
                            { }
                            
                        }
                    }
                }
                else
                {
                    lResult = false;
                }
            }
            else
            {
                lResult = false;
            }
            // ------------Что вносим Обновление/ Вставка--------------
            int lOldID = FChangeDepIncludeRegion.ID;
            if (lResult)
            {
                lResult = false;
                try
                {
                    // Update applies to records with a positive ID; everything else is inserted
                    // with the full row list.
                    if (FChangeDepIncludeRegion.ID>0) lResult = ModelsManager.UpdateDepIncludeRegionCheck(FChangeDepIncludeRegion, FActualRegionDirectionList);
                    else
                    {
                        try
                        {
                        lResult = ModelsManager.InsertDepIncludeRegion(FChangeDepIncludeRegion, FActualRegionDirectionList);
                        }
                        catch(Exception ex)
                        {
                        // Resets the ID so the view-state copy stays in insert mode for a retry,
                        // then rethrows to the outer handler for the message choice.
                        FChangeDepIncludeRegion.SetID(-1);
                        throw ex;
                        }
                    }
                    if (!lResult) lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                }
                catch (Exception ex)
                {

                    // Messages containing the index-error marker get a dedicated text; all other
                    // exceptions show the generic update error.
                    if (ex.Message.IndexOf(LANNOFENConstants.fndExcpDepIncludeRegionIndexError) > -1) lblExecuteError.Text = LANNOFENConstants.msgDepIncludeRegionIndexError;
                    else lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                }
                if (lResult)
                {
                    // Success is logged with level 3 for updates and 4 for inserts, with
                    // department, month and year names joined by " | ".
                    if (lOldID > 0)
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgUpdateDepIncludeRegion + " | " + FChangeDepIncludeRegion.DepartmentName + " | " + FChangeDepIncludeRegion.MounthName + " | " + FChangeDepIncludeRegion.YearName, 3), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    else
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertDepIncludeRegion + " | " + FChangeDepIncludeRegion.DepartmentName + " | " + FChangeDepIncludeRegion.MounthName + " | " + FChangeDepIncludeRegion.YearName, 4), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    // The user returns to the list page only after a successful save.
                    Server.Transfer("~/Pages/Directorys/DepIncludeRegionList.aspx");
                }
                else
                {
                    // Failures are logged with the error message type, and the page stays open
                    // showing the error label.
                    if (lOldID > 0)
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgUpdateDepIncludeRegion + " | " + FChangeDepIncludeRegion.DepartmentName + " | " + FChangeDepIncludeRegion.MounthName + " | " + FChangeDepIncludeRegion.YearName, (int)TypeMessage_Log.Error), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    else
                        ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertDepIncludeRegion + " | " + FChangeDepIncludeRegion.DepartmentName + " | " + FChangeDepIncludeRegion.MounthName + " | " + FChangeDepIncludeRegion.YearName, (int)TypeMessage_Log.Error), 1, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                    lblExecuteError.Visible = true;
                }
            }
            else
            {
                lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                lblExecuteError.Visible = true;
            }
        }



        /// <summary>
        /// Re-initialises from the view-state record, which already carries any dropdown values
        /// copied in by an earlier Apply on this page.
        /// </summary>
        protected void ButtonUndo_Click(object sender, EventArgs e)
        {
            InitFieldDepIncludeRegion();
        }

        /// <summary>
        /// Rebuilds the rows from the current selections without saving; for an existing record
        /// with saved lines, those lines are shown regardless of the dropdowns.
        /// </summary>
        protected void btnGenLastDirection_Click(object sender, EventArgs e)
        {
            FActualRegionDirectionList = GetActualRegionDirectionInPeriodList();
            gvDepIncludeRegionCheckList.DataSource = FActualRegionDirectionList;
            gvDepIncludeRegionCheckList.DataBind();
        }

    }
}
