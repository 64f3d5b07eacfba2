/*
 * Shows a list of period records in a grid, optionally filtered to records current for today, and
 * passes a chosen or blank record on to the edit page. PrepearGridData loads the list and keeps it
 * in ViewState. When a row is selected on postback, the grid's data key is matched back to a full
 * record in that list. A separate header grid gets a header row built in code, including a
 * new-record image button. That row is added dynamically, so it is rebuilt on every postback to
 * let its Click event fire.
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
    public partial class DepListInPeriodList : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in this page's ViewState; the selection handler looks up rows in the list this
        /// page showed.
        /// </summary>
        private List<DepListInPeriodLine> FDepListInPeriodLine
        {
            // Objects stored in ViewState must be serializable. The getter returns null until
            // PrepearGridData has run on the first load, and on postback the list is restored from
            // ViewState.
            get { return (List<DepListInPeriodLine>)ViewState["FDepListInPeriodLine"]; }
            set { ViewState["FDepListInPeriodLine"] = value; }
        }
        /// <summary>
        /// Static, so all requests share it; it is only bound as an empty data source for the
        /// header grid and nothing here adds to it.
        /// </summary>
        private static List<DepListInPeriodLine> FDepListInPeriodLineHeaderEmty = new List<DepListInPeriodLine>();
        /// <summary>
        /// Per-request flag that stops Page_Load from building the header row by hand when the
        /// first-load branch has already bound the header grid.
        /// </summary>
        private bool FCreatedHeader;

        public DepListInPeriodLine CheckedDepListInPeriod
        {
            // Set just before each Server.Transfer to the edit page: the matched record on
            // selection, or a new empty record for a new entry.
            get { return (DepListInPeriodLine)ViewState["CheckedDepListInPeriod"]; }
            set { ViewState["CheckedDepListInPeriod"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            FCreatedHeader = false;
            if (!Page.IsPostBack)
            {
                PrepearGridData(cbOnlyActualDate.Checked);
                // With no rows the grid's border is switched off so no empty frame is drawn; the
                // rule is appended to any inline style already present.
                if (FDepListInPeriodLine.Count == 0)
                {
                    AttributeCollection attrs = gvDepListInPeriodsList.Attributes;
                    attrs["style"] = attrs["style"] + "border-style:none;";
                }
                //вывариваем начальную "шапку"
                gvDepListInPeriodListHeader.DataSource = FDepListInPeriodLineHeaderEmty;
                gvDepListInPeriodListHeader.DataBind();
                FCreatedHeader = true;

            }
            //аргументация создания вне проверки на postback:
            //http://www.aspprosto.com/310/
            if (!FCreatedHeader)
            {
                // On postback the header row is rebuilt by calling the handler directly, since
                // controls added in code are not recreated by the framework. The image button must
                // exist again with the same ID for its Click to be raised.
                gvDepListInPeriodListHeader_DataBound(gvDepListInPeriodListHeader, null);
            }

        }

        protected void gvDepListInPeriodListHeader_DataBound(object sender, EventArgs e)
        {
            // Builds one extra header row of four cells: name 350, year 90, month 110, and a
            // 32-wide cell holding the new-record button. The row is inserted at position 0 of the
            // table that holds the grid's header row, so it renders above the grid's own header.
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
            lImageButton.ID = "NewDepListInPeriod";
            lImageButton.Visible = true;
            HeaderCell.Width = 32;
            // The button ends up enabled with the new-record image, overwriting the earlier
            // settings; the fixed ID lets the postback route the click to the rebuilt button.
            lImageButton.Enabled = true;
            lImageButton.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
            lImageButton.Click += new ImageClickEventHandler(lImageButton_Click);
            HeaderCell.Controls.Add(lImageButton);
            gridViewRow.Controls.Add(HeaderCell);

            //cssclass
            gridViewRow.CssClass = "ssHeader";
            // Without a HeaderRow there is no parent table to insert into, so the row is not
            // added.
            if (gvDepListInPeriodListHeader.HeaderRow != null)
            {
                gvDepListInPeriodListHeader.HeaderRow.Parent.Controls.AddAt(0, gridViewRow);
            }
        }

        protected void lImageButton_Click(Object sender, EventArgs e)
        {
            // Stores an empty record as the checked item, then runs the edit page within the same
            // request through Server.Transfer.
            CheckedDepListInPeriod = new DepListInPeriodLine();
            Server.Transfer("~/Pages/Directorys/ChangeDepListInPeriod.aspx");
        }
        protected void gvDepListInPeriodsList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int lEndColumnindex = e.Row.Cells.Count;
                // Only even row indexes are tinted, which gives stripes: rows 0, 2 and 4 get the
                // light background while 1, 3 and 5 keep the default.
                if (e.Row.RowIndex % 2 == 0)
                    ChangeColorCells(e, lEndColumnindex, "background:#f7f9fc;", "#f7f9fc");
            }
        }

        /// <summary>
        /// Appends the style to each cell, then colours the TextBox expected at position 3 of the
        /// cell's controls. The style is set before the cast, so a cell whose fourth control is
        /// missing or not a TextBox still gets the background. The empty catch swallows that
        /// failure and the loop moves on to the next index.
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

        protected void CheckedDepListInPeriodLink_Click(object sender, EventArgs e)
        {
             // Goes to the edit page without setting CheckedDepListInPeriod; Response.Redirect
             // starts a new request.
             Response.Redirect("~/Pages/Directorys/ChangeDepListInPeriod.aspx");
        }

        protected void gvDepListInPeriodsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lGridView = (GridView)sender;
            // A selected row is matched on ID against the stored list. The unboxing cast needs an
            // int data key, and Find stores null when no record matches. SelectedIndex -1 means no
            // selection and leads to the blank-record branch.
            if (lGridView.SelectedIndex >= 0)
            {
                // The selected data key is matched against the list this page showed.
                CheckedDepListInPeriod = FDepListInPeriodLine.Find(x => x.ID == (int)lGridView.SelectedDataKey.Value);
                Server.Transfer("~/Pages/Directorys/ChangeDepListInPeriod.aspx");
            }
            else
            {
                CheckedDepListInPeriod = new DepListInPeriodLine();
                Server.Transfer("~/Pages/Directorys/ChangeDepListInPeriod.aspx");
            }
                
        }
        protected void cbOnlyActualDate_CheckedChanged(object sender, System.EventArgs e)
        {
            // Reloads and rebinds the grid whenever the checkbox changes, replacing the list in
            // ViewState with the filtered or full one.
            PrepearGridData(cbOnlyActualDate.Checked);
        }

        protected void PrepearGridData(bool AOnlyActualdate = false)
        {
            // Filtered mode asks for records current on DateTime.Today, which has no time part;
            // otherwise the full list is loaded.
            if (AOnlyActualdate)
                FDepListInPeriodLine = LANNOFEN.Models.ModelsManager.GetDepListInPeriodListByActualDate(DateTime.Today);
            else
                FDepListInPeriodLine = LANNOFEN.Models.ModelsManager.GetDepListInPeriodList();
            // Clearing the selection before binding keeps an old index from pointing at a
            // different row of the new list.
            gvDepListInPeriodsList.SelectedIndex = -1;
            gvDepListInPeriodsList.DataSource = FDepListInPeriodLine;
            gvDepListInPeriodsList.DataBind();
        }
    }
}
