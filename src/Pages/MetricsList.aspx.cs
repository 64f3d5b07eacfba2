/*
 * Shows a grid of report metrics by region for the report chosen earlier in the session, and lets
 * the browser save single cells through a static page method. On every request Page_Load reloads
 * the report's regions and keeps those ticked in cblRegion. It then fetches the metric lines for
 * those regions, stores them and the report's sum formulas in Session, and builds a DataTable with
 * nine fixed columns plus five columns per ticked region, bound to three grids. The DataBound
 * handlers insert extra header rows whose region groups follow the same ticked-region order as the
 * table's columns. UpdateCellData works only on the Session lists: it parses the cell name, saves
 * the value through UpdateInDataBase, which inserts, updates or deletes the fact record, and then
 * recomputes each metric defined as a weighted sum that uses the edited one. The two buttons
 * either redirect to a report server URL or toggle the report's check flags by the user's role
 * bits.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LANNOFEN.Models;
using LANNOFEN.Contents;
using LANNOFEN.Authentication;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.Configuration;
using System.Reflection;
using System.Web.Services;
using System.Text.RegularExpressions;

namespace LANNOFEN.Pages
{
    public partial class MetricsList : System.Web.UI.Page
    {
        /// <summary>
        /// Regions of the report that the user may see, loaded again on each request; cblRegion is
        /// bound to this list on first load, and setCheckedDinamicRegionReportList matches the
        /// ticked items back to it by name.
        /// </summary>
        private List<RegionLine> FDinamicRegionReportList = null;
        /// <summary>
        /// The ticked regions in list order; this order fixes both the per-region DataTable columns
        /// and the region groups in the header rows, so the two stay aligned.
        /// </summary>
        private List<RegionLine> FCheckedDinamicRegionReportList = null;
        /// <summary>
        /// Regions returned by GetReportBlockRegionList for the report; for a report with the
        /// Region bit, membership here gives flag 1 in GetBlockRegionFlag and the block CSS class
        /// in the header.
        /// </summary>
        private List<RegionLine> FCheckedDinamicRegionBlockReportList = null;
        /// <summary>
        /// The table built by CreateDataTable for this request; GetDinamicMetricReportList binds
        /// the grids only when it is set.
        /// </summary>
        private DataTable FDateTable = null;
        /// <summary>
        /// One lock object for the whole application, so UpdateCellData calls are handled one at a
        /// time across all users and sessions, not just within one session.
        /// </summary>
        private static object Locker = new object();

        /// <summary>
        /// Static and never filled here, shared by all requests: binding it gives
        /// gvMetricsListHeader no data rows, so that grid shows only header content.
        /// </summary>
        private static List<DinamicMetricReportLine> FMetricReportLineHeaderEmty = new List<DinamicMetricReportLine>();

        /// <summary>
        /// Kept in ViewState, so the stored object must be serializable; it survives postbacks of
        /// this page and reads as null until a first load has copied it from the session.
        /// </summary>
        public ReportsParameterLine CheckedReportsParameterLine
        {
            get
            {
                return (ReportsParameterLine)ViewState["ReportsParameterLine"];
            }
            set
            {
                ViewState["ReportsParameterLine"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Event handlers added in code are not kept between requests, so they are attached on
            // every load; Page_Load runs before postback click events, so the lists below are
            // ready when a button handler runs.
            btnPrintReport.Click += new EventHandler(btnPrintReport_Click);
            btnCheckReport.Click += new EventHandler(btnCheckReport_Click);

            if (!Page.IsPostBack)
            {
                // Later postbacks read this ViewState copy instead of the session; a new GET, such
                // as the redirect in btnCheckReport_Click, copies it from the session again.
                CheckedReportsParameterLine = ModelsManager.GetChangeReportParameterLineFromSession(Session);
                if (CheckedReportsParameterLine == null) return; // no report chosen (or the session has ended): nothing to show
                User AuthenticationUserModel = AuthenticationManager.GetAuthenticationUserModel(Session);

                // The list depends on the report and on the signed-in user's ID, which is read
                // directly from the returned user.
                FDinamicRegionReportList = ModelsManager.GetReportRegionList(CheckedReportsParameterLine.ReportParameterID, AuthenticationUserModel.ID, false);
                FCheckedDinamicRegionBlockReportList = ModelsManager.GetReportBlockRegionList(CheckedReportsParameterLine.ReportParameterID);

                cblRegion.DataSource = FDinamicRegionReportList;
                cblRegion.DataBind();

                // On first load every region is ticked, so the first view holds columns for all
                // regions the user may see.
                foreach (ListItem listitem in cblRegion.Items)
                {
                    listitem.Selected = true;
                }
            }
            else
            {
                // the region lists are fields of this request: a postback loads them again, or the grid comes out empty
                if (CheckedReportsParameterLine == null) return;
                // cblRegion is not bound again on postback: its items and the user's ticks come
                // back from the posted form and view state, and setCheckedDinamicRegionReportList
                // reads those ticks.
                FDinamicRegionReportList = ModelsManager.GetReportRegionList(CheckedReportsParameterLine.ReportParameterID, AuthenticationManager.GetAuthenticationUserModel(Session).ID, false);
                FCheckedDinamicRegionBlockReportList = ModelsManager.GetReportBlockRegionList(CheckedReportsParameterLine.ReportParameterID);
            }

            // Order matters: the checked list must exist before the metric data is built, and both
            // before the header grid binds, since the header handler reads
            // FCheckedDinamicRegionReportList.
            setCheckedDinamicRegionReportList();
            GetDinamicMetricReportList();

            gvMetricsListHeader.DataSource = FMetricReportLineHeaderEmty;
            gvMetricsListHeader.DataBind();
        }

        /// <summary>
        /// Rebuilds FCheckedDinamicRegionReportList from the ticked items of cblRegion and writes
        /// their names to lblSelectesRegion; on any exception the list becomes empty, so later
        /// steps build a table with no region columns.
        /// </summary>
        protected void setCheckedDinamicRegionReportList()
        {
            try
            {
                lblSelectesRegion.Text = "";
                if (FCheckedDinamicRegionReportList == null) FCheckedDinamicRegionReportList = new List<RegionLine>();
                else FCheckedDinamicRegionReportList.Clear();
                RegionLine lLine;
                foreach (ListItem listitem in cblRegion.Items)
                {
                    if (listitem.Selected)
                    {
                        if (FDinamicRegionReportList != null && FDinamicRegionReportList.Count > 0)
                        {
                            lLine = null;
                            // Matching compares RegionName with the item text, so with two regions
                            // of the same name the first one is taken each time.
                            lLine = FDinamicRegionReportList.Find(line => line.RegionName.Equals(listitem.Text));
                            if (lLine != null)
                            {
                                FCheckedDinamicRegionReportList.Add(lLine);
                                // Each name is added with a leading ", ", so regions A and B give
                                // ", A, B".
                                lblSelectesRegion.Text += ", " + listitem.Text;
                            }
                        }
                    }
                }
                if (lblSelectesRegion.Text.Length > 0)
                {
                    // Only the first character, the comma, is removed, so ", A, B" becomes " A,
                    // B".
                    lblSelectesRegion.Text =  lblSelectesRegion.Text.Remove(0, 1);
                }
            }
            catch (Exception)
            {
                FCheckedDinamicRegionReportList = new List<RegionLine>();
            }
        }

        /// <summary>
        /// Loads the metric lines for the ticked regions and the report's sum formulas, stores both
        /// in Session, and builds and binds the table. The static UpdateCellData has no page
        /// instance and reads these lists from Session, so an edit works on the lists of the last
        /// page load in that session.
        /// </summary>
        protected void GetDinamicMetricReportList()
        {
            if (FCheckedDinamicRegionReportList != null)
            {
                List<DinamicMetricReportLine> LDinamicMetricReportList = ModelsManager.GetMetricReportListFull(CheckedReportsParameterLine, FCheckedDinamicRegionReportList);
                // UpdateCellData reads these two keys; a key renamed on one side makes every edit
                // return an empty string, since a missing list ends that method early.
                Session["FDinamicMetricReportList"] = LDinamicMetricReportList;

                List<MetricFunctionLine> LDinamicMetricFunctionList = ModelsManager.GetMetricFunctionListByReportParameterID(CheckedReportsParameterLine.ReportParameterID);
                Session["FDinamicMetricFunctionList"] = LDinamicMetricFunctionList;

                // CreateDataTable also writes each region's flag into the fact lines of this list,
                // the one just put in Session, so UpdateCellData finds those flags there.
                CreateDataTable(LDinamicMetricReportList, FCheckedDinamicRegionReportList);
                
                if (FDateTable != null)
                {
                    // The same table feeds three grids: the full grid and the two fixed-column
                    // grids.
                    GridViewMetricsList.DataSource = FDateTable;
                    GridViewMetricsList.DataBind();

                    gvMetricsListFixedColumn.DataSource = FDateTable;
                    gvMetricsListFixedColumn.DataBind();

                    gvMetricsListHeaderFixedColumn.DataSource = FDateTable;
                    gvMetricsListHeaderFixedColumn.DataBind();
                }
            }
            else 
            {
                Session["FDinamicMetricReportList"] = new List<DinamicMetricReportLine>();
                Session["FDinamicMetricFunctionList"] = new List<MetricFunctionLine>();
            }
        }

        /// <summary>
        /// Builds FDateTable and, in the same order, the template columns of GridViewMetricsList:
        /// nine fixed columns, then five per region named with the region ID, e.g. region 7 gives
        /// FactID7, FactFlag7, FactYearPlan7, FactCumulativePlan7 and FactMade7. With no regions
        /// only the fixed columns are made and no rows are added, even if metric lines exist.
        /// </summary>
        protected void CreateDataTable(List<DinamicMetricReportLine> ADinamicMetricReportLine, List<RegionLine> ADinamicRegionLine)
        {
            FDateTable = new DataTable();
            // Drops any columns already on the grid, so its column list is exactly the one added
            // below.
            GridViewMetricsList.Columns.Clear();

            DataColumn column = new DataColumn("MetricID", typeof(long));
            // With MetricID unique, two metric lines with the same ID make Rows.Add throw.
            column.Unique = true;
            FDateTable.Columns.Add(column);
            // The fixed columns pass true for AOnlyLabel; the per-region columns below pass false.
            GridViewMetricsList.Columns.Add(GetGridDataColumn("MetricID", "MetricID", "ssRowLabelHiddenID", 40, true));

            column = new DataColumn("MetricScreenCode", typeof(string));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("MetricScreenCode", "№ п/п", "ssRowLabel", 40, true));

            column = new DataColumn("MetricName", typeof(string));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("MetricName", "Наименование показателей", "ssRowLabel", 350, true));

            column = new DataColumn("MetricCode", typeof(string));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("MetricCode", "Код", "ssRowLabel", 50, true));

            column = new DataColumn("MetricSort", typeof(string));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("MetricSort", "MetricSort", "ssRowLabelHidden", 40, true));

            column = new DataColumn("Flag", typeof(long));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("Flag", "Flag", "ssCellFlag", 40, true));

            column = new DataColumn("SumFact", typeof(double));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("SumFact", LANNOFENConstants.HeaderFactYear, "ssFactLabel", 128, true));

            column = new DataColumn("SumCum", typeof(double));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("SumCum", LANNOFENConstants.HeaderFactCumulative, "ssCumLabel", 128, true));

            column = new DataColumn("SumMade", typeof(double));
            FDateTable.Columns.Add(column);
            GridViewMetricsList.Columns.Add(GetGridDataColumn("SumMade", LANNOFENConstants.HeaderFactMade, "ssMadeLabel", 128, true));

            if (ADinamicRegionLine.Count > 0)
            {
                foreach (RegionLine LRegionLine in ADinamicRegionLine)
                {
                    column = new DataColumn("FactID" + LRegionLine.RegionID.ToString(), typeof(long));
                    FDateTable.Columns.Add(column);
                    GridViewMetricsList.Columns.Add(GetGridDataColumn("FactID" + LRegionLine.RegionID.ToString(), "FactID" + LRegionLine.RegionID.ToString(), "ssCellHidden", 128, false));

                    column = new DataColumn("FactFlag" + LRegionLine.RegionID.ToString(), typeof(long));
                    FDateTable.Columns.Add(column);
                    GridViewMetricsList.Columns.Add(GetGridDataColumn("FactFlag" + LRegionLine.RegionID.ToString(), "FactFlag" + LRegionLine.RegionID.ToString(), "ssCellHiddenFlag", 128, false));

                    column = new DataColumn("FactYearPlan" + LRegionLine.RegionID.ToString(), typeof(double));
                    FDateTable.Columns.Add(column);
                    GridViewMetricsList.Columns.Add(GetGridDataColumn("FactYearPlan" + LRegionLine.RegionID.ToString(), LANNOFENConstants.HeaderFactYear, "ssCell", 128, false));

                    column = new DataColumn("FactCumulativePlan" + LRegionLine.RegionID.ToString(), typeof(double));
                    FDateTable.Columns.Add(column);
                    GridViewMetricsList.Columns.Add(GetGridDataColumn("FactCumulativePlan" + LRegionLine.RegionID.ToString(), LANNOFENConstants.HeaderFactCumulative, "ssCell", 128, false));

                    column = new DataColumn("FactMade" + LRegionLine.RegionID.ToString(), typeof(double));
                    FDateTable.Columns.Add(column);
                    GridViewMetricsList.Columns.Add(GetGridDataColumn("FactMade" + LRegionLine.RegionID.ToString(), LANNOFENConstants.HeaderFactMade, "ssCell", 128, false));
                }

                DataRow LRow;
                List<RegionLine> LBlockFlagList;
                long? LFactID;
                double? LValue;

                if (ADinamicMetricReportLine.Count > 0)
                {
                    // Flags are computed once per table, not per metric, since they depend only on
                    // the region and the report.
                    LBlockFlagList = GetBlockRegionFlag(ADinamicRegionLine);
                    foreach (DinamicMetricReportLine LMetricReportLine in ADinamicMetricReportLine)
                    {
                        LRow = FDateTable.NewRow();
                        LRow["MetricID"] = LMetricReportLine.MetricID;
                        LRow["MetricScreenCode"] = LMetricReportLine.MetricScreenCode;
                        LRow["MetricName"] = LMetricReportLine.MetricName;
                        LRow["MetricCode"] = LMetricReportLine.MetricCode;
                        LRow["MetricSort"] = LMetricReportLine.MetricSort;
                        LRow["Flag"] = LMetricReportLine.MetricFlag;

                        // The three sum columns are set to DBNull for every row; nothing in this
                        // method fills them.
                        LRow["SumFact"] = DBNull.Value;
                        LRow["SumCum"] = DBNull.Value;
                        LRow["SumMade"] = DBNull.Value;

                        foreach (RegionLine lRegionLine in ADinamicRegionLine)
                        {
                            // Each metric is expected to hold a fact line for every ticked region:
                            // Find returns null for a missing one, and reading FactID then throws,
                            // which ends the page build with an exception.
                            LFactID = LMetricReportLine.MetricRegionFactList.Find(Line => Line.RegionDirectionID == lRegionLine.RegionID).FactID;
                            // A null FactID means no record exists yet for this metric and region;
                            // UpdateInDataBase inserts one when the first value is entered.
                            if (LFactID.HasValue) LRow["FactID" + lRegionLine.RegionID.ToString()] = LFactID;
                            else LRow["FactID" + lRegionLine.RegionID.ToString()] = DBNull.Value;

                            // the fact line in the session keeps the flag too: UpdateCellData writes no closed region
                            LMetricReportLine.MetricRegionFactList.Find(Line => Line.RegionDirectionID == lRegionLine.RegionID).FactFlag = LBlockFlagList.Find(Line => Line.RegionID == lRegionLine.RegionID).RegionUserFlag;
                            // The flag comes from GetBlockRegionFlag's line for the region; 1
                            // marks a region whose cells UpdateCellData leaves unchanged.
                            LRow["FactFlag" + lRegionLine.RegionID.ToString()] = LBlockFlagList.Find(Line => Line.RegionID == lRegionLine.RegionID).RegionUserFlag;

                            LValue = LMetricReportLine.MetricRegionFactList.Find(Line => Line.RegionDirectionID == lRegionLine.RegionID).FactYearPlan;
                            // Missing values become DBNull so the cell shows empty rather than a
                            // number.
                            if (LValue.HasValue) LRow["FactYearPlan" + lRegionLine.RegionID.ToString()] = LValue;
                            else LRow["FactYearPlan" + lRegionLine.RegionID.ToString()] = DBNull.Value;

                            LValue = LMetricReportLine.MetricRegionFactList.Find(Line => Line.RegionDirectionID == lRegionLine.RegionID).FactCumulativePlan;
                            if (LValue.HasValue) LRow["FactCumulativePlan" + lRegionLine.RegionID.ToString()] = LValue;
                            else LRow["FactCumulativePlan" + lRegionLine.RegionID.ToString()] = DBNull.Value;

                            LValue = LMetricReportLine.MetricRegionFactList.Find(Line => Line.RegionDirectionID == lRegionLine.RegionID).FactMade;
                            if (LValue.HasValue) LRow["FactMade" + lRegionLine.RegionID.ToString()] = LValue;
                            else LRow["FactMade" + lRegionLine.RegionID.ToString()] = DBNull.Value;
                        }

                        FDateTable.Rows.Add(LRow);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one new RegionLine per input region holding only the region ID and, where a rule
        /// applies, RegionUserFlag 1. Economic or Filial in the report flag marks every region;
        /// Region marks those in the block list or lacking the 2 bit of their own flag; with none
        /// of these bits only the 2 bit decides. Example: Region report, region 5 not in the block
        /// list, own flag 3: 3 &amp; 2 is 2, so no flag is assigned and the line keeps the value a
        /// new RegionLine has.
        /// </summary>
        private List<RegionLine> GetBlockRegionFlag(List<RegionLine> ARegionList)
        {
            List<RegionLine> LList = new List<RegionLine>();
            if (ARegionList != null)
            {
                RegionLine LLine;
                foreach(RegionLine lRegionLine in ARegionList)
                {
                    LLine = new RegionLine();
                    LLine.SetRegionID(lRegionLine.RegionID);

                    // Without a report line no rule runs and every region keeps the default flag.
                    if (CheckedReportsParameterLine != null)
                    {
                        // Economic or Filial takes precedence over Region: a report flag with both
                        // the Filial and Region bits marks all regions.
                        if ((CheckedReportsParameterLine.ReportFlag & (long)BlokListReportData.Economic) == (long)BlokListReportData.Economic
                            || (CheckedReportsParameterLine.ReportFlag & (long)BlokListReportData.Filial) == (long)BlokListReportData.Filial)
                        {
                            LLine.RegionUserFlag = 1L;
                        }
                        else if ((CheckedReportsParameterLine.ReportFlag & (long)BlokListReportData.Region) == (long)BlokListReportData.Region)
                        {
                            if ((FCheckedDinamicRegionBlockReportList != null && FCheckedDinamicRegionBlockReportList.Count > 0)
                                && (FCheckedDinamicRegionBlockReportList.Exists(Line => Line.RegionID == lRegionLine.RegionID)))
                            {
                                LLine.RegionUserFlag = 1L;
                            }
                            else if ((lRegionLine.RegionUserFlag & 2L) == 0L)
                            {
                                LLine.RegionUserFlag = 1L;
                            }
                        }
                        else if ((lRegionLine.RegionUserFlag & 2L) == 0L)
                        {
                            LLine.RegionUserFlag = 1L;
                        }
                    }
                    LList.Add(LLine);
                }
            }
            return LList;
        }

        /// <summary>
        /// Wraps a field name in a TemplateField whose item cells are right-aligned, carry
        /// ACssClass and the given width, and render through CellTemplate for data rows; the header
        /// text is used as given.
        /// </summary>
        private TemplateField GetGridDataColumn(string AFieldName, string AHeaderText, string ACssClass, int AColumnWidth = 128, bool AOnlyLabel = false)
        {
            return new TemplateField()
            {
                ItemStyle = { HorizontalAlign = HorizontalAlign.Right, CssClass = ACssClass },
                ControlStyle = { Width = AColumnWidth },
                HeaderText = AHeaderText,
                ItemTemplate = new CellTemplate(DataControlRowType.DataRow, AFieldName, AOnlyLabel)
            };
        }

        /// <summary>
        /// Inserts two header rows above gvMetricsListHeader's own header. The first holds the
        /// three label cells spanning both rows, a three-column group for the totals and one
        /// three-column group per ticked region; the second holds the year, cumulative and made
        /// captions under each group. Each group is 390 wide, three cells of 130.
        /// </summary>
        protected void dvViewMetricsListHeader_DataBound(object sender, EventArgs e)
        {
            GridViewRow LRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell LCell;

            LCell = new TableHeaderCell();
            LCell.Text = "№ п/п";
            LCell.RowSpan = 2;
            LCell.Width = 40;
            LRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = "Показатели";
            LCell.RowSpan = 2;
            LCell.Width = 350;
            LRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = "Код";
            LCell.RowSpan = 2;
            LCell.Width = 50;
            LRow.Controls.Add(LCell);


            LCell = new TableHeaderCell();
            LCell.ColumnSpan = 3;
            LCell.Text = "Филиал (дирекция в целом)";
            LCell.Width = 390;
            LCell.CssClass = "ssHeaderMetricSum";
            LRow.Controls.Add(LCell);

            GridViewRow LHeaderRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            LCell = new TableHeaderCell();
            LCell.Text = LANNOFENConstants.HeaderFactYear;
            LCell.Width = 130;
            LCell.CssClass = "ssHeaderMetricSecondSum";
            LHeaderRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = LANNOFENConstants.HeaderFactCumulative;
            LCell.Width = 130;
            LCell.CssClass = "ssHeaderMetricSecondSum";
            LHeaderRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = LANNOFENConstants.HeaderFactMade;
            LCell.Width = 130;
            LCell.CssClass = "ssHeaderMetricSecondSum";
            LHeaderRow.Controls.Add(LCell);

            // Region groups follow FCheckedDinamicRegionReportList, the same list and order
            // CreateDataTable used for the region columns, so the header groups line up with the
            // data.
            if (FCheckedDinamicRegionReportList != null)
            {
                string LCssHeaderRow;
                string LCssSecondHeaderRow;
                foreach (RegionLine lRegionLine in FCheckedDinamicRegionReportList)
                {
                    LCssHeaderRow = string.Empty;
                    LCssSecondHeaderRow = string.Empty;

                    // Region cells are styled by the report flag: Economic, else Filial, else
                    // Region only for regions in the block list; in any other case the strings
                    // stay empty and the cells get no CssClass of their own.
                    if ((CheckedReportsParameterLine.ReportFlag & (long)BlokListReportData.Economic) == (long)BlokListReportData.Economic)
                    {
                        LCssHeaderRow = LANNOFENConstants.cssHeaderMetricListBlockEconomic;
                        LCssSecondHeaderRow = LANNOFENConstants.cssSecondHeaderMetricListBlockEconomic;
                    }
                    else if ((CheckedReportsParameterLine.ReportFlag & (long)BlokListReportData.Filial) == (long)BlokListReportData.Filial)
                    {
                        LCssHeaderRow = LANNOFENConstants.cssHeaderMetricListBlockFilial;
                        LCssSecondHeaderRow = LANNOFENConstants.cssSecondHeaderMetricListBlockFilial;
                    }
                    else if ((CheckedReportsParameterLine.ReportFlag & (long)BlokListReportData.Region) == (long)BlokListReportData.Region)
                    {
                        if ((FCheckedDinamicRegionBlockReportList != null && FCheckedDinamicRegionBlockReportList.Count > 0)
                            && (FCheckedDinamicRegionBlockReportList.Exists(Line => Line.RegionID == lRegionLine.RegionID)))
                        {
                            LCssHeaderRow = LANNOFENConstants.cssHeaderMetricListBlockRegion;
                            LCssSecondHeaderRow = LANNOFENConstants.cssSecondHeaderMetricListBlockRegion;
                        }
                    }

                    LCell = new TableHeaderCell();
                    LCell.ColumnSpan = 3;
                    LCell.Text = lRegionLine.RegionName;
                    LCell.Width = 390;
                    if (LCssHeaderRow.Length > 0) LCell.CssClass = LCssHeaderRow;
                    LRow.Controls.Add(LCell);

                    LCell = new TableHeaderCell();
                    LCell.Text = LANNOFENConstants.HeaderFactYear;
                    LCell.Width = 130;
                    if (LCssSecondHeaderRow.Length > 0) LCell.CssClass = LCssSecondHeaderRow;
                    LHeaderRow.Controls.Add(LCell);

                    LCell = new TableHeaderCell();
                    LCell.Text = LANNOFENConstants.HeaderFactCumulative;
                    LCell.Width = 130;
                    if (LCssSecondHeaderRow.Length > 0) LCell.CssClass = LCssSecondHeaderRow;
                    LHeaderRow.Controls.Add(LCell);

                    LCell = new TableHeaderCell();
                    LCell.Text = LANNOFENConstants.HeaderFactMade;
                    LCell.Width = 130;
                    if (LCssSecondHeaderRow.Length > 0) LCell.CssClass = LCssSecondHeaderRow;
                    LHeaderRow.Controls.Add(LCell);
                }
            }

            LRow.CssClass = LANNOFENConstants.cssHeaderMetricListUnBlock;
            LHeaderRow.CssClass = LANNOFENConstants.cssSecondHeaderMetricListUnBlock;

            // Both rows go in at index 0, so the second call puts LRow above LHeaderRow; swapping
            // the calls would put the captions above the group names.
            gvMetricsListHeader.HeaderRow.Parent.Controls.AddAt(0, LHeaderRow);
            gvMetricsListHeader.HeaderRow.Parent.Controls.AddAt(0, LRow);
        }

        /// <summary>
        /// Adds one header row above the fixed-column header grid, with the three label cells each
        /// spanning two rows.
        /// </summary>
        protected void gvMetricsListHeaderFixedColumn_DataBound(object sender, EventArgs e)
        {
            GridViewRow LRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell LCell;

            LCell = new TableHeaderCell();
            LCell.Text = "№ п/п";
            LCell.RowSpan = 2;
            LCell.Width = 40;
            LRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = "Показатели";
            LCell.RowSpan = 2;
            LCell.Width = 350;
            LRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = "Код";
            LCell.RowSpan = 2;
            LCell.Width = 50;
            LRow.Controls.Add(LCell);

            LRow.CssClass = "ssHeaderMetricSpan";

            gvMetricsListHeaderFixedColumn.HeaderRow.Parent.Controls.AddAt(0, LRow);

        }

        /// <summary>
        /// Adds the same three label cells above the fixed-column data grid, plus an empty second
        /// row after them, so this grid's header has two rows like gvMetricsListHeader.
        /// </summary>
        protected void gvMetricsListFixedColumn_DataBound(object sender, EventArgs e)
        {
            GridViewRow LRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell LCell;

            LCell = new TableHeaderCell();
            LCell.Text = "№ п/п";
            LCell.RowSpan = 2;
            LCell.Width = 40;
            LRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = "Показатели";
            LCell.RowSpan = 2;
            LCell.Width = 350;
            LRow.Controls.Add(LCell);

            LCell = new TableHeaderCell();
            LCell.Text = "Код";
            LCell.RowSpan = 2;
            LCell.Width = 50;
            LRow.Controls.Add(LCell);

            LRow.CssClass = "ssHeaderMetric";


            GridViewRow LHeaderRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            
            LHeaderRow.CssClass = "ssHeaderMetricSecond";

            // Same index-0 order as in dvViewMetricsListHeader_DataBound: LRow ends up first and
            // the empty row second.
            gvMetricsListFixedColumn.HeaderRow.Parent.Controls.AddAt(0, LHeaderRow);
            gvMetricsListFixedColumn.HeaderRow.Parent.Controls.AddAt(0, LRow);
        }

        /// <summary>
        /// Page method called from client script to save one edited cell. Returns an empty string
        /// when nothing was saved; otherwise entries joined by "_", each
        /// "MetricID~PropertyRegionID~Value", first the edited cell and then each recomputed sum.
        /// Example: setting tbFactMade12 of metric 15 to 10, where metric 20 is 1×m15 + (−1)×m16
        /// and m16 holds 4, gives "15~FactMade12~10_20~FactMade12~6".
        /// </summary>
        [WebMethod]
        public static string UpdateCellData(int AMetricID, string ANewValue, string ATExtBoxName)
        {
            // The lock also guards the Session lists, which this method reads and changes in
            // place.
            lock (Locker)
            {
                string LResponseStr = "";
                List<DinamicMetricReportLine> LDinamicMetricReportList = (List<DinamicMetricReportLine>)HttpContext.Current.Session["FDinamicMetricReportList"];
                List<MetricFunctionLine> LDinamicMetricFunctionList = (List<MetricFunctionLine>)HttpContext.Current.Session["FDinamicMetricFunctionList"];

                // With no lists in Session, for example after the session ended, the reply is
                // empty and nothing changes.
                if (LDinamicMetricReportList == null || LDinamicMetricFunctionList == null)
                {
                    return LResponseStr;
                }
                DinamicMetricReportLine LMetricData = LDinamicMetricReportList.Find(lMetric => lMetric.MetricID == AMetricID);

                if (LMetricData == null)
                {
                    return LResponseStr;
                }
                // The cell name gives both parts: removing digits and hyphens and then "tb" leaves
                // the property, and the first run of digits is the region. Example: "tbFactMade12"
                // gives "FactMade" and 12. A name without digits makes int.Parse throw.
                string LNameProperty = Regex.Replace(ATExtBoxName, @"[\d-]", string.Empty);
                LNameProperty = LNameProperty.Replace("tb", string.Empty);

                int LRegionID = int.Parse(Regex.Match(ATExtBoxName, @"\d+").Value);

                // Find returns null when the metric has no fact line for that region, and reading
                // FactFlag then throws.
                DinamicFactLine LFactDataLine = LMetricData.MetricRegionFactList.Find(Line => Line.RegionDirectionID == LRegionID);
                // Flag 1 was written into this line by CreateDataTable from GetBlockRegionFlag;
                // such cells are not written by this method.
                if (LFactDataLine.FactFlag == 1L) return LResponseStr;
                double? LOldValue = null;
                // Only the three value properties are read; for any other name LOldValue stays
                // null.
                switch (LNameProperty)
                {
                    case "FactYearPlan":
                        LOldValue = (double?)GetObjProperty(LFactDataLine, LNameProperty, "");
                        break;
                    case "FactCumulativePlan":
                        LOldValue = (double?)GetObjProperty(LFactDataLine, LNameProperty, "");
                        break;
                    case "FactMade":
                        LOldValue = (double?)GetObjProperty(LFactDataLine, LNameProperty, "");
                        break;
                }
                double? LNewValue = null;
                // An empty string clears the cell: LNewValue stays null, and UpdateInDataBase
                // deletes the record once all three values are null.
                if (!ANewValue.Equals(string.Empty))
                {
                    // Dots become commas before double.Parse, which reads the string by the
                    // thread's current culture; text that is not a number throws.
                    ANewValue = ANewValue.Replace(".", ",");
                    LNewValue = double.Parse(ANewValue);
                }

                // Nullable comparison treats null as equal to null, so clearing an empty cell ends
                // here without a database call.
                if (LNewValue == LOldValue) return LResponseStr;

                if (UpdateInDataBase(LMetricData, LFactDataLine, LNameProperty, LNewValue))
                {
                    // A null LNewValue prints as nothing, so clearing gives e.g. "15~FactMade12~".
                    LResponseStr = AMetricID.ToString() + "~" + LNameProperty + LRegionID.ToString() + "~" + LNewValue.ToString();
                    if (LDinamicMetricFunctionList != null)
                    {
                        // Function lines link a calculated metric (CalcMetricID) to one of its
                        // terms (SumMetricID) with a weight DK; this picks each calculated metric
                        // that uses the edited one. Only these direct users are recomputed; a
                        // recomputed metric does not in turn start recomputation of metrics built
                        // on it.
                        List<MetricFunctionLine> lCalculatedMetricList = LDinamicMetricFunctionList.FindAll(Line => Line.SumMetricID == LMetricData.MetricID);
                        if (lCalculatedMetricList != null && lCalculatedMetricList.Count > 0)
                        {
                            foreach (MetricFunctionLine lCalculatedMetricLine in lCalculatedMetricList)
                            {
                                // All terms of the calculated metric, not just the edited one, so
                                // the sum is taken afresh from the current values.
                                List<MetricFunctionLine> LCalculeList = LDinamicMetricFunctionList.FindAll(Line => Line.CalcMetricID == lCalculatedMetricLine.CalcMetricID);
                                // The calculated metric and each term are expected in the Session
                                // list with a fact line for this region; Find returns null
                                // otherwise and the next member access throws.
                                DinamicMetricReportLine LNewMetricData = LDinamicMetricReportList.Find(lMetric => lMetric.MetricID == lCalculatedMetricLine.CalcMetricID);
                                DinamicFactLine LNewFactDataLine = LNewMetricData.MetricRegionFactList.Find(Line => Line.RegionDirectionID == LRegionID);
                                double? LOldNewValue = null;
                                switch (LNameProperty)
                                {
                                    case "FactYearPlan":
                                        LOldNewValue = (double?)GetObjProperty(LNewFactDataLine, LNameProperty, "");
                                        break;
                                    case "FactCumulativePlan":
                                        LOldNewValue = (double?)GetObjProperty(LNewFactDataLine, LNameProperty, "");
                                        break;
                                    case "FactMade":
                                        LOldNewValue = (double?)GetObjProperty(LNewFactDataLine, LNameProperty, "");
                                        break;
                                }
                                double? LNewNewValue = null;
                                foreach (MetricFunctionLine lSumMetricLine in LCalculeList)
                                {
                                    DinamicMetricReportLine LSumMetricData = LDinamicMetricReportList.Find(lMetric => lMetric.MetricID == lSumMetricLine.SumMetricID);
                                    DinamicFactLine LSumFactDataLine = LSumMetricData.MetricRegionFactList.Find(Line => Line.RegionDirectionID == LRegionID);
                                    double? LSumValueLine = null;
                                    switch (LNameProperty)
                                    {
                                        case "FactYearPlan":
                                            LSumValueLine = (double?)GetObjProperty(LSumFactDataLine, LNameProperty, "");
                                            break;
                                        case "FactCumulativePlan":
                                            LSumValueLine = (double?)GetObjProperty(LSumFactDataLine, LNameProperty, "");
                                            break;
                                        case "FactMade":
                                            LSumValueLine = (double?)GetObjProperty(LSumFactDataLine, LNameProperty, "");
                                            break;
                                    }
                                    if (LSumValueLine.HasValue)
                                    {
                                        // Terms with no value are skipped; if none has a value the
                                        // sum stays null, which clears the calculated cell.
                                        // Example: 10 with DK 1 and an empty term with DK −1 give
                                        // 10.
                                        if (LNewNewValue == null) LNewNewValue = LSumValueLine * lSumMetricLine.DK;
                                        else LNewNewValue = LNewNewValue + (LSumValueLine * lSumMetricLine.DK);
                                    }
                                }

                                // Skips the write when the sum is unchanged; a calculated metric
                                // listed twice for the edited one is thus written once, since the
                                // second pass finds the new value already in place.
                                if (LNewNewValue == LOldNewValue) continue;

                                // A failed write keeps the calculated value as it was and adds
                                // nothing to the reply, while the edited cell stays saved.
                                if (UpdateInDataBase(LNewMetricData, LNewFactDataLine, LNameProperty, LNewNewValue))
                                {
                                    LResponseStr += "_" + LNewMetricData.MetricID.ToString() + "~" + LNameProperty + LRegionID.ToString() + "~" + LNewNewValue.ToString();
                                }
                            }
                        }
                    }

                }
                return LResponseStr;
            }
        }

        /// <summary>
        /// Reads a property named ANameProperty + AIndexProperty through reflection; callers here
        /// pass "" as the suffix. A missing property gives a null PropertyInfo and a
        /// NullReferenceException.
        /// </summary>
        public static object GetObjProperty(object obj, string ANameProperty, string AIndexProperty)
        {
            Type type = obj.GetType();
            PropertyInfo myPropertyInfo = type.GetProperty(ANameProperty + AIndexProperty);
            return myPropertyInfo.GetValue(obj, null);
        }

        /// <summary>
        /// Writes a double? property by name; the boxed nullable is either null or a double, so
        /// null clears the property.
        /// </summary>
        public static void SetObjProperty(object obj, string ANameProperty, string AIndexProperty, double? AValue)
        {
            Type type = obj.GetType();
            PropertyInfo myPropertyInfo = type.GetProperty(ANameProperty + AIndexProperty);
            myPropertyInfo.SetValue(obj, AValue);
        }
        /// <summary>
        /// Overload for long? values, used for FactID; a bare null must be cast to long? to choose
        /// this overload.
        /// </summary>
        public static void SetObjProperty(object obj, string ANameProperty, string AIndexProperty, long? AValue)
        {
            Type type = obj.GetType();
            PropertyInfo myPropertyInfo = type.GetProperty(ANameProperty + AIndexProperty);
            myPropertyInfo.SetValue(obj, AValue);
        }

        /// <summary>
        /// Calls the stored procedure named by KROSQLs.InsertFactRowWithIDRecord with the cell's
        /// keys and its three values, and returns the first column of the first row as the new fact
        /// ID. Any exception, including a result that is not a boxed long, gives null, which
        /// UpdateInDataBase treats as failure.
        /// </summary>
        public static long? InsertIntoFact(int ARegionID, long AMetricID, int ADepartmentID, int AContractorID, int AMonthID, int AYearID, int ATypeID,
            double? AYearPlan, double? ACumulativePlan, double? AMade)
        {
            long? LResult = null;
            try
            {
                SqlParameter param = null;
                using (SqlConnection con = new SqlConnection(WebConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand(KROSQLs.InsertFactRowWithIDRecord, con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        param = new SqlParameter("@RegionID", SqlDbType.Int);
                        param.IsNullable = true;
                        param.Value = ARegionID;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@MetricID", SqlDbType.Int);
                        param.IsNullable = true;
                        param.Value = AMetricID;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@DepartmentID", SqlDbType.Int);
                        param.IsNullable = true;
                        param.Value = ADepartmentID;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@ContractorID", SqlDbType.Int);
                        param.IsNullable = true;
                        param.Value = AContractorID;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@MonthID", SqlDbType.Int);
                        param.IsNullable = true;
                        param.Value = AMonthID;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@YearID", SqlDbType.Int);
                        param.IsNullable = true;
                        param.Value = AYearID;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@TypeID", SqlDbType.Int);
                        param.IsNullable = true;
                        param.Value = ATypeID;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@YearPlan", SqlDbType.Decimal);
                        param.IsNullable = true;
                        // Null values are sent as DBNull so the column is stored as SQL NULL.
                        if (!AYearPlan.HasValue) param.Value = DBNull.Value;
                        else param.Value = AYearPlan;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@CumulativePlan", SqlDbType.Decimal);
                        param.IsNullable = true;
                        if (!ACumulativePlan.HasValue) param.Value = DBNull.Value;
                        else param.Value = ACumulativePlan;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@Made", SqlDbType.Decimal);
                        param.IsNullable = true;
                        if (!AMade.HasValue) param.Value = DBNull.Value;
                        else param.Value = AMade;
                        cmd.Parameters.Add(param);

                        cmd.Connection.Open(); 
                        LResult = (long?)cmd.ExecuteScalar();
                    }
                }
            }
            catch
            {
                LResult = null;
            }
            return LResult;
        }

        /// <summary>
        /// Runs the text command KROSQLs.UpdateFactOnlyValue with the fact ID and all three values;
        /// true means only that no exception was thrown, as the count of affected rows is not read.
        /// </summary>
        public static bool UpdateFactOnlyValue(long? AFactID, double? AYearPlan, double? ACumulativePlan, double? AMade)
        {
            bool LResult = true;
            try
            {
                using (SqlConnection con = new SqlConnection(WebConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand(KROSQLs.UpdateFactOnlyValue, con))
                    {
                        cmd.CommandType = CommandType.Text;
                        SqlParameter param = new SqlParameter("@FactID", SqlDbType.BigInt);
                        param.IsNullable = true;
                        if (!AFactID.HasValue) param.Value = DBNull.Value;
                        else param.Value = AFactID;
                        cmd.Parameters.Add(param);
                        
                        param = new SqlParameter("@YearPlan", SqlDbType.Decimal);
                        param.IsNullable = true;
                        if (!AYearPlan.HasValue) param.Value = DBNull.Value;
                        else param.Value = AYearPlan;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@CumulativePlan", SqlDbType.Decimal);
                        param.IsNullable = true;
                        if (!ACumulativePlan.HasValue) param.Value = DBNull.Value;
                        else param.Value = ACumulativePlan;
                        cmd.Parameters.Add(param);

                        param = new SqlParameter("@Made", SqlDbType.Decimal);
                        param.IsNullable = true;
                        if (!AMade.HasValue) param.Value = DBNull.Value;
                        else param.Value = AMade;
                        cmd.Parameters.Add(param);

                        cmd.Connection.Open(); 
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                LResult = false;
            }
            return LResult;
        }

        /// <summary>
        /// Runs KROSQLs.DeleteFromFact for one fact ID; as with the update, true only means that no
        /// exception was thrown.
        /// </summary>
        public static bool DeleteFromFactByFactID(long? AFactID)
        {
            bool LResult = true;
            try
            {
                SqlParameter param = null;
                using (SqlConnection con = new SqlConnection(WebConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand(KROSQLs.DeleteFromFact, con))
                    {
                        cmd.CommandType = CommandType.Text;

                        param = new SqlParameter("@FactID", SqlDbType.BigInt);
                        param.IsNullable = true;
                        if (!AFactID.HasValue) param.Value = DBNull.Value;
                        else param.Value = AFactID;
                        cmd.Parameters.Add(param);
                        cmd.Connection.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                LResult = false;
            }
            return LResult;
        }

        /// <summary>
        /// Saves one value of a fact line and keeps the line and the database in step. It writes
        /// the new value into the line first, then decides from all three values: all null deletes
        /// the record, or does nothing if there is none; otherwise a line without FactID is
        /// inserted and one with FactID is updated. Example: a line with FactID 88 holding only
        /// FactMade 5, once cleared, deletes record 88 and sets FactID to null, and the next value
        /// entered inserts a new record.
        /// </summary>
        protected static bool UpdateInDataBase(DinamicMetricReportLine ADinamicMetricReportLine, DinamicFactLine AFactDataLine, string ANameProperty, double? ANewValue)
        {
            bool LResult = false;
            try
            {
                // A property that is missing or not a double? throws here, and the catch returns
                // false before anything is written.
                double? LOldValue = (double?)GetObjProperty(AFactDataLine, ANameProperty, "");
                switch (ANameProperty)
                {
                    case "FactYearPlan":
                        SetObjProperty(AFactDataLine, ANameProperty, "", ANewValue);
                        break;
                    case "FactCumulativePlan":
                        SetObjProperty(AFactDataLine, ANameProperty, "", ANewValue);
                        break;
                    case "FactMade":
                        SetObjProperty(AFactDataLine, ANameProperty, "", ANewValue);
                        break;
                }

                // The values are read again after the write, so the insert or update carries the
                // other two values as they stand, not just the edited one.
                long? LFactID = (long?)GetObjProperty(AFactDataLine, "FactID", "");
                double? LFactDataLineFactYearPlan = (double?)GetObjProperty(AFactDataLine, "FactYearPlan", "");
                double? LFactDataLineFactCumulativePlan = (double?)GetObjProperty(AFactDataLine, "FactCumulativePlan", "");
                double? LFactDataLineFactMade = (double?)GetObjProperty(AFactDataLine, "FactMade", "");

                if (!LFactDataLineFactYearPlan.HasValue && !LFactDataLineFactCumulativePlan.HasValue && !LFactDataLineFactMade.HasValue)
                {
                        // FactID is cleared only after a successful delete; on failure it stays,
                        // and the old value is put back below.
                        if (LFactID.HasValue) { if (LResult = DeleteFromFactByFactID(LFactID)) SetObjProperty(AFactDataLine, "FactID", "", (long?)null); }
                        else LResult = true;
                }
                else
                {
                    if (!LFactID.HasValue)
                    {
                        // Department, contractor, month, year and type come from the report in the
                        // session, not from the page's ViewState copy.
                        ReportsParameterLine LReportData = ModelsManager.GetChangeReportParameterLineFromSession(HttpContext.Current.Session);
                        long? LInsertResult = InsertIntoFact(AFactDataLine.RegionDirectionID, ADinamicMetricReportLine.MetricID,
                            LReportData.DepartmentID, LReportData.ContractorID, LReportData.MonthID, LReportData.YearID, LReportData.TypeID,
                            LFactDataLineFactYearPlan, LFactDataLineFactCumulativePlan, LFactDataLineFactMade); 
                        // The returned ID is stored in the line, so the next edit of this metric
                        // and region updates that record instead of inserting another.
                        if (LResult = LInsertResult.HasValue) SetObjProperty(AFactDataLine, "FactID", "", LInsertResult);
                    }
                    else
                    {
                        if (LFactID.HasValue)
                        {
                            LResult = UpdateFactOnlyValue(LFactID, LFactDataLineFactYearPlan, LFactDataLineFactCumulativePlan, LFactDataLineFactMade);
                        }
                    }
                }
                // a value the database did not take is not kept either
                if (!LResult) SetObjProperty(AFactDataLine, ANameProperty, "", LOldValue);
            }
            catch
            {
            }
            return LResult;
        }

        /// <summary>
        /// Sends the browser to the report server with the report's department, year, month and
        /// type. Response.Redirect with one argument ends the request with a ThreadAbortException;
        /// the empty catch takes it, and the runtime raises it again at the end of the block, so
        /// the redirect still goes through.
        /// </summary>
        protected void btnPrintReport_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckedReportsParameterLine != null
                    && FCheckedDinamicRegionReportList != null)
                {
                    // Builds the ticked region IDs as a comma list; regions 3, 7 and 12 give
                    // "3,7,12".
                    string LRegion = "";
                    foreach (RegionLine lRegionLine in FCheckedDinamicRegionReportList)
                    {
                        LRegion += "," + lRegionLine.RegionID;
                    }
                    if (LRegion.Length > 0) LRegion = LRegion.Remove(0, 1);

                    string LurlAllDataStr = LANNOFENConstants.REPORTSERVER_URL + LANNOFENConstants.REPORTSERVER_REPORTNAME +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_FILIALBALANS + "=" + CheckedReportsParameterLine.DepartmentID.ToString() +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_YEAR + "=" + CheckedReportsParameterLine.YearID.ToString() +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_MONTH + "=" + CheckedReportsParameterLine.MonthID.ToString() +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_TYPE + "=" + CheckedReportsParameterLine.TypeID.ToString() +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_PARAMETER;
                    string LurlStr = LANNOFENConstants.REPORTSERVER_URL + LANNOFENConstants.REPORTSERVER_REPORTNAME +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_FILIALBALANS + "=" + CheckedReportsParameterLine.DepartmentID.ToString() +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_YEAR + "=" + CheckedReportsParameterLine.YearID.ToString() +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_MONTH + "=" + CheckedReportsParameterLine.MonthID.ToString() +
                                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_ACTIVE_REGION_LIST + "=" + LRegion;

                    Response.Redirect(LurlAllDataStr);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles the report's check flag once for each role bit the user holds (region, filial,
        /// economic), so a user with two bits toggles two flags in one click. On a successful save
        /// the changed line goes to the session and the page is requested again by URL, which runs
        /// the first-load path and reads that line.
        /// </summary>
        protected void btnCheckReport_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckedReportsParameterLine != null)
                {
                    User LAuthenticationUser = AuthenticationManager.GetAuthenticationUserModel(Session);
                    if ((LAuthenticationUser.UserFlag & (long)Authentication.UserFlag.Region) == (long)Authentication.UserFlag.Region)
                    {
                        if (!CheckedReportsParameterLine.ReportIsCheckRegion) CheckedReportsParameterLine.SetReportIsCheckRegion();
                        else CheckedReportsParameterLine.SetReportIsUnCheckRegion();
                    }
                    if ((LAuthenticationUser.UserFlag & (long)Authentication.UserFlag.Filial) == (long)Authentication.UserFlag.Filial)
                    {
                        if (!CheckedReportsParameterLine.ReportIsCheckFilial) CheckedReportsParameterLine.SetReportIsCheckFilial();
                        else CheckedReportsParameterLine.SetReportIsUnCheckFilial();
                    }
                    if ((LAuthenticationUser.UserFlag & (long)Authentication.UserFlag.Economic) == (long)Authentication.UserFlag.Economic)
                    {
                        if (!CheckedReportsParameterLine.ReportIsCheckEconomic) CheckedReportsParameterLine.SetReportIsCheckEconomic();
                        else CheckedReportsParameterLine.SetReportIsUnCheckEconomic();
                    }

                    // The log text is a constant followed by LAuthenticationUser.Family and
                    // OfficeName; if the save returns false, the page renders again with no
                    // redirect.
                    if (ModelsManager.UpdateOnlyFlagReportsParameter(Session, CheckedReportsParameterLine,
                        LANNOFENConstants.lgReportChangeFromMetricLictForm + LAuthenticationUser.Family + " " + LAuthenticationUser.OfficeName, ""))
                    {
                        // The line must be in the session before the redirect, since the new GET
                        // copies the report from there into ViewState.
                        ModelsManager.AddChangeReportParameterLineInSession(Session, CheckedReportsParameterLine);
                        HttpContext.Current.Response.Redirect(HttpContext.Current.Request.Url.ToString());
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
