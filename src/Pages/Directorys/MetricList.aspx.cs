/*
 * Lists metrics in a grid and passes a selected or new metric on to the metric edit page. The list
 * is loaded once on the first load and kept in ViewState, so a later selection can map the grid's
 * data key back to a full record. A separate header grid gets two header rows built in code: a
 * main row and a sub-row under a three-column group. Both are rebuilt on every postback so the
 * new-record button inside them can raise its Click event.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LANNOFEN.Models;
using LANNOFEN.Contents;
using System.Drawing;
namespace LANNOFEN.Pages.Directorys
{
    public partial class MetricList : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in this page's ViewState; selection looks up rows in the list this page showed.
        /// </summary>
        private List<MetricLine> FMetricLine
        {
            // ViewState needs the stored objects to be serializable; the list is set only on the
            // first load and restored from ViewState on each postback.
            get { return (List<MetricLine>)ViewState["FMetricLine"]; }
            set { ViewState["FMetricLine"] = value; }
        }
        /// <summary>
        /// Static and shared by all requests; used only as an empty data source for the header
        /// grid.
        /// </summary>
        private static List<MetricLine> FMetricLineHeaderEmty = new List<MetricLine>();
        private bool FCreatedHeader;

        public MetricLine CheckedMetric
        {
            // Set before each Server.Transfer to the edit page, to either the selected metric or a
            // new empty one.
            get { return (MetricLine)ViewState["CheckedMetric"]; }
            set { ViewState["CheckedMetric"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            FCreatedHeader = false;
            if (!Page.IsPostBack)
            {
                FMetricLine = LANNOFEN.Models.ModelsManager.GetMetricList(false);
                // Clearing the selection before binding means no row starts highlighted.
                gvMetricsList.SelectedIndex = -1;
                gvMetricsList.DataSource = FMetricLine;
                gvMetricsList.DataBind();
                //вывариваем начальную "шапку"
                gvMetricListHeader.DataSource = FMetricLineHeaderEmty;
                gvMetricListHeader.DataBind();
                FCreatedHeader = true;

            }
            //аргументация создания вне проверки на postback:
            //http://www.aspprosto.com/310/
            if (!FCreatedHeader)
            {
                // Postbacks rebuild the header rows here because controls added in code are not
                // kept between requests; without this, the new-record button would not exist when
                // its Click is processed.
                gvMetricListHeader_DataBound(gvMetricListHeader, null);
            }
        }

        protected void gvMetricListHeader_DataBound(object sender, EventArgs e)
        {
            // In the main header row, six text cells and the button cell span two rows, while the
            // parameters cell spans three columns. Its width of 150 matches the three 50-wide
            // cells of the second row.
            GridViewRow gridViewRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "№ п/п";
            HeaderCell.RowSpan = 2;
            HeaderCell.Width = 50;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Наименование показателя";
            HeaderCell.RowSpan = 2;
            HeaderCell.Width = 400;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Код";
            HeaderCell.RowSpan = 2;
            HeaderCell.Width = 50;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Сортировка";
            HeaderCell.RowSpan = 2;
            HeaderCell.Width = 80;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Хозяйство";
            HeaderCell.RowSpan = 2;
            HeaderCell.Width = 200;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Text = "Катег.";
            HeaderCell.RowSpan = 2;
            HeaderCell.Width = 50;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.ColumnSpan = 3;
            HeaderCell.Text = "Параметры показателя";
            HeaderCell.Width = 150;
            gridViewRow.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            ImageButton lImageButton = new ImageButton();
            lImageButton.Enabled = false;
            lImageButton.ImageUrl = LANNOFENConstants.IMAGE_EMTY_32;
            lImageButton.ID = "NewMetric";
            lImageButton.Visible = true;
            HeaderCell.Width = 32;
            HeaderCell.RowSpan = 2;
            // The button ends up enabled with the new-record image, overwriting the earlier
            // settings; the fixed ID lets the postback route the click to the rebuilt button.
            lImageButton.Enabled = true;
            lImageButton.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
            lImageButton.Click += new ImageClickEventHandler(lImageButton_Click);
            HeaderCell.Controls.Add(lImageButton);
            gridViewRow.Controls.Add(HeaderCell);
            //cssclass
            gridViewRow.CssClass = "ssHeader";

            // The second row holds only the three cells under the group cell, because every other
            // cell of the first row already reaches down into it through RowSpan. Each label
            // repeats its text as a tooltip.
            GridViewRow gridViewRowSecond = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            HeaderCell = new TableHeaderCell();
            HeaderCell.Width = 50;
            Label lLabel = new Label();
            lLabel.Width = 50;
            lLabel.Text = "Вводимый";
            lLabel.ToolTip = "Вводимый";
            lLabel.CssClass = "ssRowLabelOverflow";
            HeaderCell.Controls.Add(lLabel);
            gridViewRowSecond.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Width = 50;
            lLabel = new Label();
            lLabel.Width = 50;
            lLabel.Text = "Вычисляемый";
            lLabel.ToolTip = "Вычисляемый";
            lLabel.CssClass = "ssRowLabelOverflow";
            HeaderCell.Controls.Add(lLabel);
            gridViewRowSecond.Controls.Add(HeaderCell);

            HeaderCell = new TableHeaderCell();
            HeaderCell.Width = 50;
            lLabel = new Label();
            lLabel.Width = 50;
            lLabel.Text = "Текстовый";
            lLabel.ToolTip = "Текстовый";
            lLabel.CssClass = "ssRowLabelOverflow";
            HeaderCell.Controls.Add(lLabel);
            gridViewRowSecond.Controls.Add(HeaderCell);

            //cssclass
            gridViewRowSecond.CssClass = "ssHeaderSecond";

            // Order matters here. Both rows are inserted at position 0, so the second row goes in
            // first and is then pushed below the main row; swapping the calls would put the
            // sub-row on top. Without a HeaderRow nothing is inserted.
            if (gvMetricListHeader.HeaderRow != null)
            {
                gvMetricListHeader.HeaderRow.Parent.Controls.AddAt(0, gridViewRowSecond);
                gvMetricListHeader.HeaderRow.Parent.Controls.AddAt(0, gridViewRow);
            }
        }

        protected void lImageButton_Click(Object sender, EventArgs e)
        {
            // Stores an empty metric as the checked item and runs the edit page in the same
            // request.
            CheckedMetric = new MetricLine();
            Server.Transfer("~/Pages/Directorys/ChangeMetric.aspx");
        }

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

        protected void CheckedMetricLink_Click(object sender, EventArgs e)
        {
            // Goes to the edit page without setting CheckedMetric; Response.Redirect starts a new
            // request.
            Response.Redirect("~/Pages/Directorys/ChangeMetric.aspx");
        }
        protected void gvMetricsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lGridView = (GridView)sender;
            // A selected row is matched on MetricID against the stored list. The unboxing cast
            // needs an int data key, and Find gives null when nothing matches. With no selection
            // (index -1), an empty metric is passed instead.
            if (lGridView.SelectedIndex >= 0)
            {
                // The lookup is by MetricID against the list this page showed.
                CheckedMetric = FMetricLine.Find(x => x.MetricID == (int)lGridView.SelectedDataKey.Value);
                Server.Transfer("~/Pages/Directorys/ChangeMetric.aspx");
            }
            else
            {
                CheckedMetric = new MetricLine();
                Server.Transfer("~/Pages/Directorys/ChangeMetric.aspx");
                
            }

        }
    }
}
