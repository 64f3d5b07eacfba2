/*
 * Lists regions in one grid and draws a separate header grid above it that holds the column titles
 * and a button for adding a new region. On the first request the regions come from ModelsManager
 * and are kept in ViewState, so later postbacks reuse that list without fetching it again. On
 * postbacks the grids are not rebound, so Page_Load calls the header handler directly to rebuild
 * the header row and its button on every request. Both the new-region button and row selection set
 * CheckedRegion and then hand the request to ChangeRegion.aspx.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LANNOFEN.Models;
using LANNOFEN.Contents;

namespace LANNOFEN.Pages.Directorys
{
    /// <summary>
    /// Страница вывода списка регионов.
    /// </summary>
    public partial class RegionList : System.Web.UI.Page
    {
        #region Поля и свойства

        /// <summary>
        /// Информация об отмеченном регионе.
        /// </summary>
        public RegionLine CheckedRegion
        {
            get
            {
                // Returns null until something is assigned, and RegionLine must be storable in
                // ViewState.
                return ((RegionLine)ViewState["CheckedRegion"]);
            }
            set
            {
                ViewState["CheckedRegion"] = value;
            }
        }

        /// <summary>
        /// Список с регионами.
        /// </summary>
        List<RegionLine> FRegionLine
        {
            // Filled only on the first request and read back from ViewState on postbacks, where
            // the selection handler searches it.
            get { return (List<RegionLine>)ViewState["FRegionLine"]; }
            set { ViewState["FRegionLine"] = value; }
        }

        /// <summary>
        /// Пустой список для таблицы заголовка.
        /// </summary>
        static List<RegionLine> FRegionLineHeaderEmty = new List<RegionLine>();

        /// <summary>
        /// Был ли создан заголовоок
        /// </summary>
        private bool FCreatedHeader;
        #endregion

        #region Методы

        /// <summary>
        /// Действие при загрузке страницы.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // An instance field is not kept between requests, so the flag starts false on every
            // request.
            FCreatedHeader = false;
            if (!this.Page.IsPostBack)
            {
                FRegionLine = ModelsManager.GetRegionList();
                // A value of -1 means no row is selected when the page first appears.
                gvRegionsList.SelectedIndex = -1;
                gvRegionsList.DataSource = FRegionLine;
                gvRegionsList.DataBind();

                // The empty list supplies no data rows, so only the custom header built in the
                // DataBound handler is meant to show.
                gvRegionListHeader.DataSource = FRegionLineHeaderEmty;
                gvRegionListHeader.DataBind();
                // Marks that the header was bound in this request, so the direct call below is
                // skipped.
                FCreatedHeader = true;
            }
            if (!FCreatedHeader)
            {
                // Controls added in code must be recreated on every request for their events to
                // fire, so the header row and the new-region button are rebuilt here on postbacks.
                // The handler does not use its EventArgs, so passing null is harmless.
                gvRegionListHeader_DataBound(gvRegionListHeader, null);
            }
        }

        /// <summary>
        /// Событие при связывании gvRegionListHeader с каким-либо источником данных.
        /// </summary>
        protected void gvRegionListHeader_DataBound(object sender, EventArgs e)
        {
            // Builds one header row with four cells: name at 300px, code at 100px, sort order at
            // 100px and a 32px cell for the button.
            GridViewRow SSheaderGridViewRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell SSheaderTableCell;
            SSheaderTableCell = new TableHeaderCell();
            SSheaderTableCell.Text = "Наименование";
            SSheaderTableCell.Width = Unit.Pixel(300);
            SSheaderGridViewRow.Controls.Add(SSheaderTableCell);

            SSheaderTableCell = new TableHeaderCell();
            SSheaderTableCell.Text = "Код";
            SSheaderTableCell.Width = Unit.Pixel(100);
            SSheaderGridViewRow.Controls.Add(SSheaderTableCell);

            SSheaderTableCell = new TableHeaderCell();
            SSheaderTableCell.Text = "Сортировка";
            SSheaderTableCell.Width = Unit.Pixel(100);
            SSheaderGridViewRow.Controls.Add(SSheaderTableCell);

            SSheaderTableCell = new TableHeaderCell();
            ImageButton lImageButton = new ImageButton();
            lImageButton.Enabled = false;
            lImageButton.ImageUrl = LANNOFENConstants.IMAGE_EMTY_32;
            // A fixed ID gives the recreated button the same identity on every request, so a
            // postback from it can be matched to its Click handler.
            lImageButton.ID = "NewRegion";
            lImageButton.Visible = true;
            SSheaderTableCell.Width = Unit.Pixel(32);

            // These values replace the disabled, empty-image settings above, so the button ends up
            // enabled and showing the new-record image.
            lImageButton.Enabled = true;
            lImageButton.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
            lImageButton.Click += new ImageClickEventHandler(lImageButton_Click);
            SSheaderTableCell.Controls.Add(lImageButton);

            SSheaderGridViewRow.Controls.Add(SSheaderTableCell);
            SSheaderGridViewRow.CssClass = "ssHeader";
            if (gvRegionListHeader.HeaderRow != null)
            {
                // Inserting at index 0 of the header row's parent puts the custom row above every
                // existing row. If the grid has no header row, nothing is added.
                this.gvRegionListHeader.HeaderRow.Parent.Controls.AddAt(0, SSheaderGridViewRow);
            }
        }

        /// <summary>
        /// Действие при нажатии на кнопку NEW
        /// </summary>
        protected void lImageButton_Click(object sender, EventArgs e)
        {
            // An empty RegionLine marks that a new region is to be created rather than an existing
            // one edited.
            CheckedRegion = new RegionLine();
            Server.Transfer("~/Pages/Directorys/ChangeRegion.aspx");
        }

        /// <summary>
        /// Событие при связывании строки gvRegionsList с источником данных.
        /// </summary>
        protected void gvRegionsList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int EndColumnIndex = e.Row.Cells.Count;
                // Only even row indexes (0, 2, 4 …) get the light background, which gives
                // alternating row colours.
                if (e.Row.RowIndex % 2 == 0)
                    ChangeColorCells(e, EndColumnIndex, ("background:#f7f9fc;"), "#f7f9fc");
            }
        }

        /// <summary>
        /// Меняет цвет ячеек строки
        /// </summary>
        protected void ChangeColorCells(GridViewRowEventArgs e, int AEndColumnindex, string AAttributeColor, string AColor)
        {
            Int32 i = 0;
            while (i < AEndColumnindex + 1)
            {
                try
                {
                    if (i < AEndColumnindex)
                    {
                        // The += appends to the cell's existing inline style instead of replacing
                        // it.
                        e.Row.Cells[i].Attributes["style"] += AAttributeColor;
                        // Expects a TextBox at position 3 among the cell's controls. If there are
                        // fewer controls or that control is of another type, the exception is
                        // caught and only the style change made just above remains.
                        TextBox tTextBox = (TextBox)e.Row.Cells[i].Controls[3];
                        tTextBox.BackColor = System.Drawing.ColorTranslator.FromHtml(AColor);
                    }
                    else
                    {
                        e.Row.Cells[i].Attributes["style"] += AAttributeColor;
                    }
                }
                catch { }
                i++;
            }
        }

        /// <summary>
        /// Действие при нажатии на имя строки или на иконку редактирования.
        /// </summary>
        protected void CheckedRegionLink_Click(object sender, EventArgs e)
        {
            // Redirect starts a new request and sets nothing in CheckedRegion, unlike the
            // selection handler.
            Response.Redirect("~/Pages/Directorys/ChangeRegion.aspx");
        }

        /// <summary>
        /// Действие при выборе региона из списка.
        /// </summary>
        protected void gvRegionsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lGridView = (GridView)sender;
            // The selected row's DataKey must hold an Int32. For example, a key of 5 selects the
            // RegionLine whose RegionID is 5. Find returns null if no region in the list matches.
            if (lGridView.SelectedIndex >= 0)
                CheckedRegion = FRegionLine.Find(x => x.RegionID == (Int32)lGridView.SelectedDataKey.Value);
            else
                CheckedRegion = new RegionLine();
            // Server.Transfer runs the target page in the same request and leaves the browser's
            // URL unchanged.
            Server.Transfer("~/Pages/Directorys/ChangeRegion.aspx");
        }

        #endregion
    }
}
