/*
 * Lists the report parameter lines for the session user, filtered by three block checkboxes, and
 * lets the user open, block or select a line. A custom header row is built in code and placed
 * above the header grid. It is built on the first request through data binding and on each
 * postback by a direct call. The line list is not kept between requests: Page_Load reloads it
 * every time so that the row-command and selection handlers, which run after it, can look lines up
 * by ID. The chosen line is handed on through the session or ViewState before a redirect or
 * transfer.
 */
using LANNOFEN.Authentication;
using LANNOFEN.Models;
using LANNOFEN.Contents;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace LANNOFEN.Pages
{
    public partial class ReportsParameterList : System.Web.UI.Page
    {
        #region FIELD
        /// <summary>
        /// Set from the user's flags at the start of every Page_Load. A value of 2 enables the add
        /// button in the header.
        /// </summary>
        private int FUserCheckRule;

        /// <summary>
        /// Filled fresh on each request by LoadReportsParameterLine. Row lookups by
        /// ReportParameterID only find lines that match the current checkbox filters.
        /// </summary>
        private List<ReportsParameterLine> FReportsParameterLine = new List<ReportsParameterLine>();

        /// <summary>
        /// Static, so one list is shared by every request. This code only binds it to the header
        /// grid and never adds to it.
        /// </summary>
        private static List<ReportsParameterLine> FReportsParameterLineHeaderEmty = new List<ReportsParameterLine>();

        /// <summary>
        /// Tells Page_Load whether the header row was already built during this request's data
        /// binding.
        /// </summary>
        private bool FCreatedHeader;
        #endregion

        #region PROPERTY
        /// <summary>
        /// Kept in ViewState, so it lasts across postbacks of this page, and whatever is stored
        /// must be serializable.
        /// </summary>
        public ReportsParameterLine CheckedReportsParameterLine
        {
            get
            {
                return (ReportsParameterLine)this.ViewState["ReportsParameterLine"];
            }
            set
            {
                this.ViewState["ReportsParameterLine"] = value;
            }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {

            GetUserFlag();

            // The flag is reset on every request because the custom header row has to be added to
            // the control tree each time.
            FCreatedHeader = false;
            if (!this.Page.IsPostBack)
            {
                PrepearGridData();

                gvReportsParameterHeader.DataSource = FReportsParameterLineHeaderEmty;
                gvReportsParameterHeader.DataBind();
                FCreatedHeader = true;
            }
            else
            {
                // Checkbox states have been restored from the posted form by now, so the reload
                // uses the filters the user currently sees.
                FReportsParameterLine = LoadReportsParameterLine();
            }
            if (!FCreatedHeader)
            {
                // On a postback the header row added in code is not rebuilt from ViewState, so it
                // is recreated here. Doing this during load also restores the add button with the
                // same ID, so its click event can still be routed.
                this.gvReportsParameterHeader_DataBound(this.gvReportsParameterList, null);
            }
        }


        #region USER ACTION
        protected void GetUserFlag()
        {
            // Assumes a user is in the session. Only bit 2 is tested: UserFlag 6 gives 6 & 2 = 2,
            // so the rule is 2, while UserFlag 5 gives 0.
            if ((AuthenticationManager.GetAuthenticationUserModel(Session).UserFlag & 2L) == 2L)
            {
                FUserCheckRule = 2;
            }
            else
            {
                FUserCheckRule = 0;
            }
        }
        #endregion

        #region CONTROL ACTION

        #region gvReportsParameterHeader

        protected void gvReportsParameterHeader_DataBound(object sender, EventArgs e)
        {
            // Builds one extra header row of ten cells. The last cell spans three grid columns and
            // holds the add button, and the nine widths plus 102 add up to 1142.
            GridViewRow lrowheader = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell lcell;
            //Год
            lcell = new TableHeaderCell();
            lcell.Text = "Год";
            lcell.Width = 30;
            lrowheader.Controls.Add(lcell);
            //Месяц
            lcell = new TableHeaderCell();
            lcell.Text = "Месяц";
            lcell.Width = 50;
            lrowheader.Controls.Add(lcell);
            //Департамент
            lcell = new TableHeaderCell();
            lcell.Text = "Департамент";
            lcell.Width = 200;
            lrowheader.Controls.Add(lcell);
            //Отчет
            lcell = new TableHeaderCell();
            lcell.Text = "Отчет";
            lcell.Width = 250;
            lrowheader.Controls.Add(lcell);
            //Тип
            lcell = new TableHeaderCell();
            lcell.Text = "Тип";
            lcell.Width = 80;
            lrowheader.Controls.Add(lcell);
            //РД
            lcell = new TableHeaderCell();
            lcell.Text = "РД";
            lcell.Width = 60;
            lrowheader.Controls.Add(lcell);
            //Ф/РЦКУ
            lcell = new TableHeaderCell();
            lcell.Text = "Ф/РЦКУ";
            lcell.Width = 60;
            lrowheader.Controls.Add(lcell);
            //ЦА
            lcell = new TableHeaderCell();
            lcell.Text = "ЦА";
            lcell.Width = 60;
            lrowheader.Controls.Add(lcell);
            //Примечание
            lcell = new TableHeaderCell();
            lcell.Text = "Примечание";
            lcell.Width = 250;
            lrowheader.Controls.Add(lcell);
            //ОТЧЕТ ПРОВЕРЕН ЭКОНОМИСТОМ
            lcell = new TableHeaderCell();
            ImageButton lImageButtonNewUser = new ImageButton();
            lImageButtonNewUser.Enabled = false;
            lImageButtonNewUser.ImageUrl = LANNOFENConstants.IMAGE_EMTY_32;
            // The fixed ID lets a postback find the same button once the row is rebuilt.
            lImageButtonNewUser.ID = "NewUser";
            // Without rule 2 the button stays disabled, shows the empty image and gets no click
            // handler.
            if (FUserCheckRule == 2)
            {
                lImageButtonNewUser.Visible = true;
                lImageButtonNewUser.Enabled = true;
                lImageButtonNewUser.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
                lImageButtonNewUser.Click += new ImageClickEventHandler(this.lImageButton_Click);
            }
            lcell.ColumnSpan = 3;
            lcell.Width = 102;
            lcell.Controls.Add(lImageButtonNewUser);
            lrowheader.Controls.Add(lcell);

            lrowheader.CssClass = "ssHeader";
            // Inserts the row above the grid's own header row. HeaderRow must exist at this point,
            // or this throws.
            gvReportsParameterHeader.HeaderRow.Parent.Controls.AddAt(0, lrowheader);
            
        }

        protected void lImageButton_Click(object sender, EventArgs e)
        {
            // An empty line is stored before the server-side transfer. Server.Transfer keeps the
            // browser URL unchanged.
            CheckedReportsParameterLine = new ReportsParameterLine();
            Server.Transfer("~/Pages/ChangeReportsParameterLine.aspx");
        }

        #endregion

        #region gvReportsParameterList
        protected void gvReportsParameterList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string lImageUrlStatus;
                if (((ReportsParameterLine)(e.Row.DataItem)).ReportIsCheckEconomic)
                    lImageUrlStatus = LANNOFENConstants.IMAGE_LOCKED;
                else
                    lImageUrlStatus = LANNOFENConstants.IMAGE_UNLOCK;
                // Sets the lock image on the first control of the last cell. If that control is
                // missing or is not an ImageButton, the exception is swallowed and the row keeps
                // its default image.
                try
                {
                    ((ImageButton)e.Row.Cells[e.Row.Cells.Count - 1].Controls[0]).ImageUrl = lImageUrlStatus;
                }
                catch
                {
                    
                }
            }

        }
        
        /// <summary>
        /// Appends AAttributeColor to the style of cells 0 through AEndColumnindex and colours the
        /// TextBox at Controls[3] of each cell. A cell without such a control throws, and the empty
        /// catch moves on to the next cell.
        /// </summary>
        protected void ChangeColorCells(GridViewRowEventArgs e, int AEndColumnindex, string AAttributeColor, string AColor)
        {
            for (int lcolumnindex=0; lcolumnindex< (AEndColumnindex+1);  lcolumnindex ++)
              try
              {
                if (lcolumnindex <= AEndColumnindex)
                {
                    e.Row.Cells[lcolumnindex].Attributes["style"] = e.Row.Cells[lcolumnindex].Attributes["style"] + AAttributeColor;
                    TextBox txt = (TextBox)e.Row.Cells[lcolumnindex].Controls[3];
                    txt.BackColor = System.Drawing.ColorTranslator.FromHtml(AColor);
                }
                else
                {
                    e.Row.Cells[lcolumnindex].Attributes["style"] = e.Row.Cells[lcolumnindex].Attributes["style"] + AAttributeColor;
                }
              }
              catch
              {
              }
        }

        protected void gvReportsParameterList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lGridView = (GridView)sender;
            
            if (lblReportError.Visible)
                lblReportError.Visible = false;

            if (lGridView.SelectedIndex >= 0)
            {
                // Matches the grid's selected data key against the lines loaded in Page_Load. A
                // key that is missing from the current filtered list gives null and shows the
                // error label.
                CheckedReportsParameterLine = FReportsParameterLine.Find(x => x.ReportParameterID == (int)lGridView.SelectedDataKey.Value);

            }
            else
            {
                CheckedReportsParameterLine = null;
            }

            if (CheckedReportsParameterLine != null)
            {
                // The line goes into the session before the redirect, because a redirect starts a
                // new request and this page's ViewState is not carried over.
                ModelsManager.AddChangeReportParameterLineInSession(Session, CheckedReportsParameterLine);
                Response.Redirect("MetricsList.aspx");
            }
            else
            {
                lblReportError.Visible = true;
            }

        }

        protected void gvReportsParameterList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == LANNOFENConstants.COMMAND_REPORTPARAMETER_SHOWREPORT)
            {
                try
                {
                    if (lblReportError.Visible)
                        lblReportError.Visible = false;
                    int lReportParameterID = -1;
                    // If the argument does not parse, TryParse overwrites the -1 with 0, so the
                    // lookup searches for ID 0.
                    Int32.TryParse(e.CommandArgument.ToString(), out lReportParameterID);

                    ReportsParameterLine lReportsParameterLine = FReportsParameterLine.Find(x => x.ReportParameterID == lReportParameterID);

                    // The report URL carries the line's DepartmentID, YearID, MonthID and TypeID
                    // as query parameters whose names come from LANNOFENConstants. If no line was
                    // found, the dereference throws and the catch shows the error label.
                    string lUrl = LANNOFENConstants.REPORTSERVER_URL + LANNOFENConstants.REPORTSERVER_REPORTNAME + "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_FILIALBALANS + "=" + lReportsParameterLine.DepartmentID.ToString() + "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_YEAR + "=" + lReportsParameterLine.YearID.ToString() +
                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_MONTH + "=" + lReportsParameterLine.MonthID.ToString() + "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_TYPE + "=" + lReportsParameterLine.TypeID.ToString() +
                        "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_PARAMETER;

                    List<RegionLine> lRegionLineList = ModelsManager.GetReportRegionList(lReportParameterID, AuthenticationManager.GetAuthenticationUserModel(Session).ID, false);
                    string lRegionList = "";
                    foreach (RegionLine lRegionLine in lRegionLineList)
                    {
                        lRegionList = lRegionList + "," + lRegionLine.RegionID;
                    }
                    if (lRegionList.Length > 0)
                    {
                        lRegionList = lRegionList.Remove(0,1);
                    }


                    Response.Redirect(lUrl);
                }
                catch (Exception ex)
                {
                    lblReportError.Visible = true;
                }
            }

            if (e.CommandName == LANNOFENConstants.COMMAND_REPORTPARAMETER_BLOCKREPORT)
            {
                try
                {
                    if (lblReportError.Visible)
                        lblReportError.Visible = false;
                    int lReportParameterID = -1;
                    Int32.TryParse(e.CommandArgument.ToString(), out lReportParameterID);

                    // Blocking only needs the line passed on through the session. A missing line
                    // shows the error label instead of redirecting.
                    ReportsParameterLine lReportsParameterLine = FReportsParameterLine.Find(x => x.ReportParameterID == lReportParameterID);
                    if (lReportsParameterLine != null)
                    {
                        ModelsManager.AddChangeReportParameterLineBlockInSession(Session, lReportsParameterLine);
                        Response.Redirect("Directorys/ChangeReportParameterBlock.aspx");

                    }
                    else
                    {
                        lblReportError.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    lblReportError.Visible = true;
                }
            }
        }

        #endregion

        #region Search CheckBox

        /// <summary>
        /// Each filter checkbox reloads and rebinds the grid with all three current checkbox
        /// states, which also clears the selection.
        /// </summary>
        protected void cbWithOutEconomicBlock_CheckedChanged(object sender, EventArgs e)
        {
            PrepearGridData();
        }
        protected void cbWithOutFilialBlock_CheckedChanged(object sender, EventArgs e)
        {
            PrepearGridData();
        }
        protected void cbWithOutRegionBlock_CheckedChanged(object sender, EventArgs e)
        {
            PrepearGridData();
        }
        #endregion

        #endregion

        private List<ReportsParameterLine> LoadReportsParameterLine()
        {
            // получаем текущего пользователя
            User lAuthenticationUser = AuthenticationManager.GetAuthenticationUserModel(Session);

            // Assumes an authenticated user is in the session. The three flags are passed in the
            // order economic, filial, region.
            return ModelsManager.GetReportsParameterListByUserIDAndBlock(lAuthenticationUser.ID, cbWithOutEconomicBlock.Checked, cbWithOutFilialBlock.Checked, cbWithOutRegionBlock.Checked);
        }

        protected void PrepearGridData()
        {
            FReportsParameterLine = LoadReportsParameterLine();

            // Clearing the selection prevents an old index from pointing at a different row in the
            // newly bound data.
            gvReportsParameterList.SelectedIndex = -1;
            gvReportsParameterList.DataSource = FReportsParameterLine;
            gvReportsParameterList.DataBind();
        }
    }
}
