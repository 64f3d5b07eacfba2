/*
 * Shows period metric lists in a grid, optionally only those current for today, and opens the edit
 * page for a chosen or new entry. The chosen line is put into the session through ModelsManager,
 * and then the browser is redirected, so the edit page runs in a new request. The loaded list
 * lives in ViewState between requests. A header row with a new-record button is built in code and
 * rebuilt on every postback so the button's Click can fire.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using LANNOFEN.Models;
using LANNOFEN.Contents;
namespace LANNOFEN.Pages.Directorys
{
    public partial class MetricListInPeriodList : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in this page's ViewState; selection reads the list this page showed.
        /// </summary>
        private List<MetricListInPeriodLine> FMetricListInPeriodLine
        {
            // ViewState requires serializable objects; the getter returns null until
            // PrepearGridData runs on the first load.
            get { return (List<MetricListInPeriodLine>)ViewState["FMetricListInPeriodLine"]; }
            set { ViewState["FMetricListInPeriodLine"] = value; }
        }
        /// <summary>
        /// Static and shared by all requests; used only as the header grid's empty data source.
        /// </summary>
        private static List<MetricListInPeriodLine> FMetricListInPeriodLineHeaderEmty = new List<MetricListInPeriodLine>();
        private bool FCreatedHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
            FCreatedHeader = false;
            if (!Page.IsPostBack)
            {
                PrepearGridData(cbOnlyActualDate.Checked);
                // With no rows the grid border is turned off by appending to its inline style.
                if (FMetricListInPeriodLine.Count == 0)
                {
                    AttributeCollection attrs = gvMetricListInPeriodsList.Attributes;
                    attrs["style"] = attrs["style"] + "border-style:none;";
                }
                //вывариваем начальную "шапку"
                gvMetricListInPeriodListHeader.DataSource = FMetricListInPeriodLineHeaderEmty;
                gvMetricListInPeriodListHeader.DataBind();
                FCreatedHeader = true;

            }
            //аргументация создания вне проверки на postback:
            //http://www.aspprosto.com/310/
            if (!FCreatedHeader)
            {
                // Rebuilds the dynamic header row on postback; the button must exist with the same
                // ID before events are raised, or its click is not delivered.
                gvMetricListInPeriodListHeader_DataBound(gvMetricListInPeriodListHeader, null);
            }

        }

        protected void gvMetricListInPeriodListHeader_DataBound(object sender, EventArgs e)
        {
            // Builds one header row of four cells (name 350, year 90, month 110, button 32) and
            // inserts it above the grid's own header row, only when that header row exists.
            GridViewRow gridViewRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Наименование";
            HeaderCell.Width = 350;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Год";
            HeaderCell.Width = 90;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Месяц";
            HeaderCell.Width = 110;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            ImageButton lImageButton = new ImageButton();
            lImageButton.Enabled = false;
            lImageButton.ImageUrl = LANNOFENConstants.IMAGE_EMTY_32;
            lImageButton.ID = "NewMetricListInPeriod";
            lImageButton.Visible = true;
            HeaderCell.Width = 32;
            // The button ends up enabled with the new-record image, overwriting the earlier
            // settings.
            lImageButton.Enabled = true;
            lImageButton.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
            lImageButton.Click += new ImageClickEventHandler(lImageButton_Click);
            HeaderCell.Controls.Add(lImageButton);
            gridViewRow.Controls.Add(HeaderCell);

            //cssclass
            gridViewRow.CssClass = "ssHeader";
            if (gvMetricListInPeriodListHeader.HeaderRow != null)
            {
                gvMetricListInPeriodListHeader.HeaderRow.Parent.Controls.AddAt(0, gridViewRow);
            }
        }

        protected void lImageButton_Click(Object sender, EventArgs e)
        {
            // An empty line is placed in the session for the edit page before redirecting;
            // Response.Redirect ends this request.
            LANNOFEN.Models.ModelsManager.AddChangeMetricListInPeriodLineInSession(Session, new MetricListInPeriodLine());
            Response.Redirect("~/Pages/Directorys/ChangeMetricListInPeriod.aspx");
        }
        protected void gvMetricListInPeriodsList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int lEndColumnindex = e.Row.Cells.Count;
                // Even row indexes 0, 2 and 4 are tinted while odd ones keep the default, giving
                // alternate stripes.
                if (e.Row.RowIndex % 2 == 0)
                    ChangeColorCells(e, lEndColumnindex, "background:#f7f9fc;", "#f7f9fc");
            }
        }

        /// <summary>
        /// Appends the style to every cell, then tints the TextBox at control position 3. The style
        /// is set before the cast, so a cell without such a TextBox still gets the background. The
        /// empty catch lets the loop continue to the next index.
        /// </summary>
        protected void ChangeColorCells(GridViewRowEventArgs e, int AEndColumnindex, string AAttributeColor, string AColor)
        {
            int i = 0;
            while (i < AEndColumnindex + 1)
            {
                try
                {
                    if (i <= AEndColumnindex)
                    {
                        AttributeCollection attrs = e.Row.Cells[i].Attributes;
                        attrs["style"] = attrs["style"] + AAttributeColor;

                        TextBox lTextBox = (TextBox)e.Row.Cells[i].Controls[3];
                        lTextBox.BackColor = ColorTranslator.FromHtml(AColor);
                    }
                    else
                    {
                        AttributeCollection attrs = e.Row.Cells[i].Attributes;
                        attrs["style"] = attrs["style"] + AAttributeColor;

                    }
                }
                catch
                {
                }
                i = i + 1;
            }
        }

        protected void CheckedMetricListInPeriodLink_Click(object sender, EventArgs e)
        {
            // Redirects without putting any line in the session.
            Response.Redirect("~/Pages/Directorys/ChangeMetricListInPeriod.aspx");
        }
        protected void gvMetricListInPeriodsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lGridView = (GridView)sender;
            // The row is looked up in the list this page showed.
            if (lGridView.SelectedIndex >= 0)
                LANNOFEN.Models.ModelsManager.AddChangeMetricListInPeriodLineInSession(Session, FMetricListInPeriodLine.Find(x => x.ID == (int)lGridView.SelectedDataKey.Value));
            else
                LANNOFEN.Models.ModelsManager.AddChangeMetricListInPeriodLineInSession(Session, new MetricListInPeriodLine());
            // Each branch has stored a line in the session before this redirect. A selected row
            // gives the record whose ID equals the data key; the unboxing cast needs an int key,
            // and Find gives null if none matches. With no selection, a new empty line is stored.
            Response.Redirect("~/Pages/Directorys/ChangeMetricListInPeriod.aspx");
        }
        protected void cbOnlyActualDate_CheckedChanged(object sender, System.EventArgs e)
        {
            // Reloads the list with the new filter setting and rebinds the grid.
            PrepearGridData(cbOnlyActualDate.Checked);
        }

        protected void PrepearGridData(bool AOnlyActualdate = false)
        {
            // Filtered mode passes DateTime.Today, which has no time part; otherwise the full list
            // is loaded.
            if (AOnlyActualdate)
                FMetricListInPeriodLine = LANNOFEN.Models.ModelsManager.GetMetricListInPeriodListByActualDate(DateTime.Today);
            else
                FMetricListInPeriodLine = LANNOFEN.Models.ModelsManager.GetMetricListInPeriodList();
            // Clearing the selection before binding keeps an old index from pointing into the new
            // list.
            gvMetricListInPeriodsList.SelectedIndex = -1;
            gvMetricListInPeriodsList.DataSource = FMetricListInPeriodLine;
            gvMetricListInPeriodsList.DataBind();
        }
    }
}
