/*
 * Lists the records that include filials in report filling, with an option to show only those
 * current for today, and opens an edit page for a clicked row or for a new record. Page_Load loads
 * and binds the list on the first request and builds an extra header row, with a create button, in
 * a separate header grid. The loaded list is kept in ViewState so row selection on a postback can
 * find the chosen record without reloading. The chosen or new record is put in
 * CheckedDepIncludeRegion before Server.Transfer to the edit page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Principal;
using System.Net.Security;
using System.Configuration.Internal;
using System.Drawing;
using System.Drawing.Imaging;
using LANNOFEN.Models;
using LANNOFEN.Contents;
using LANNOFEN.Authentication;

namespace LANNOFEN.Pages.Directorys
{
    public partial class DepIncludeRegionList : System.Web.UI.Page
    {
        #region Свойства

        // Аналитика активной записи включения филиалов в список участников заполнения отчетов
        public DepIncludeRegionLine CheckedDepIncludeRegion
        {
            // Kept in ViewState, so the record type must be serializable; it holds the row chosen
            // for editing or a new empty record.
            get { return (DepIncludeRegionLine)ViewState["CheckedDepIncludeRegion"]; }
            set { ViewState["CheckedDepIncludeRegion"] = value; }
        }

        #endregion Свойства

        #region Переменные

        // Список записей о филиалах
        private List<DepIncludeRegionLine> FDepIncludeRegionLine
        {
            // Keeping the list in ViewState lets the selection handler look up a record by key on
            // a postback; it is null until PrepearGridData has run.
            get { return (List<DepIncludeRegionLine>)ViewState["FDepIncludeRegionLine"]; }
            set { ViewState["FDepIncludeRegionLine"] = value; }
        }
        // Список записей о филиалах для шапки таблицы
        private static List<DepIncludeRegionLine> FDepIncludeRegionLineHeaderEmty = new List<DepIncludeRegionLine>();
        /// <summary>
        /// False on every postback because each request gets a new page instance; set true only
        /// after the first-request bind.
        /// </summary>
        private bool FCreatedHeader;

        #endregion Переменные


        #region Обработчики событий

        // Обработчик события входа на страницу
        protected void Page_Load(object sender, EventArgs e)
        {
            FCreatedHeader = false;
            if (!Page.IsPostBack)
            {
                // Если все допустимы - то получаем весь список
                PrepearGridData(cbOnlyActualDate.Checked);
                // An empty list adds border-style:none to the list grid's inline style, appended
                // after any style it already had.
                if (FDepIncludeRegionLine.Count == 0)
                {
                    System.Web.UI.AttributeCollection lcollection;
                    lcollection = gvDepIncludeRegionsList.Attributes;
                    lcollection["style"] = lcollection["style"] + "border-style:none;";
                }

                // Инициализируем шапку таблицы
                gvDepIncludeRegionListHeader.DataSource = FDepIncludeRegionLineHeaderEmty;
                // Binding an empty list makes the header grid render only its header row, and its
                // DataBound handler inserts the custom header above it.
                gvDepIncludeRegionListHeader.DataBind();
                FCreatedHeader = true;
            }
            // On a postback the handler is called directly without binding, so it adds the row
            // only if the grid already has a HeaderRow.
            if (!FCreatedHeader)
            {
                // Если шапка была почему-то удалена, то делаем попытку создать ее снова
                gvDepIncludeRegionListHeader_DataBound(gvDepIncludeRegionListHeader, null);
            }
        }

        // Создание заголовка грида
        protected void gvDepIncludeRegionListHeader_DataBound(Object sender, EventArgs e)
        {
            // Создаем пользовательскую шапку грида 
            GridViewRow lrow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Филиал";
            lcell.Width = 300;
            lrow.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Код";
            lcell.Width = 100;
            lrow.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Год";
            lcell.Width = 80;
            lrow.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Месяц";
            lcell.Width = 100;
            lrow.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();

            // Переделано в шапке - на клавиатуре не подвиснуть со случайным нажатием на клавишу пробел
            ImageButton lImageButtonNew = new ImageButton();
            lImageButtonNew.Enabled = false;
            lImageButtonNew.ImageUrl = LANNOFENConstants.IMAGE_EMTY_32;
            lImageButtonNew.ID = "NewDepIncludeRegion";
            lImageButtonNew.Visible = true;
            lcell.Width = 32;

            // The button is first set disabled with the empty image, then enabled with the
            // new-record image; only the final values render.
            lImageButtonNew.Enabled = true;
            lImageButtonNew.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
            // The row is rebuilt on each request, so the button and its Click handler are attached
            // anew each time it is added.
            lImageButtonNew.Click += new ImageClickEventHandler(lImageButton_Click);
            lcell.Controls.Add(lImageButtonNew);
            lrow.Controls.Add(lcell);
            lrow.CssClass = "ssHeader";

            // Сделано через условие - прошлось вставлять зашлушку - потому при загурзке 
            // в шапку была наложена пустая ячейка, а в связи с упавшим воспроизведением логики  DataBound- 
            // была перерисована шапка и грд отображился с ячейкой
            if (gvDepIncludeRegionListHeader.HeaderRow != null) 
            {
                // Inserted at index 0 of the table holding the grid's header row, so the custom
                // row renders above it.
                gvDepIncludeRegionListHeader.HeaderRow.Parent.Controls.AddAt(0, lrow);
            }
        }

        // Обработчик нажатия на кнопку создания нового филиала
        protected void lImageButton_Click(object sender, EventArgs e)
        {
            // A new empty record tells the edit page to create rather than change an entry.
            CheckedDepIncludeRegion = new DepIncludeRegionLine();
            Server.Transfer(@"~/Pages/Directorys/ChangeDepIncludeRegion.aspx");
        }

        // Обработчик изменения состояния строки в таблице
        protected void gvDepIncludeRegionsList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Отработка двух режимов состояния таблицы на редактирование и просмотр
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int lCellCount = e.Row.Cells.Count;
                // Rows with even RowIndex, that is the first, third and so on, get the light
                // background, giving alternate shading.
                if (e.Row.RowIndex % 2 == 0) ChangeColorCells(e, lCellCount, "background:#f7f9fc;", "#f7f9fc");
            }
        }
        // Установить цвет для всех ячеек в строке Grid-а
        protected void ChangeColorCells(System.Web.UI.WebControls.GridViewRowEventArgs e, int AEndColumnindex, String AAttributeColor, String AColor)
        {
            int lIndex = 0;
            // Loops from 0 to the cell count inclusive; any exception from a cell lookup or cast
            // is swallowed, and the loop goes on with the next index.
            while (lIndex < AEndColumnindex + 1)
            {
                try
                {
                    if (lIndex > AEndColumnindex)
                    {
                        System.Web.UI.AttributeCollection lcollection;
                        lcollection = e.Row.Cells[lIndex].Attributes;
                        lcollection["style"] = lcollection["style"] + AAttributeColor;
                    }
                    else
                    {
                        System.Web.UI.AttributeCollection lcollection;
                        lcollection = e.Row.Cells[lIndex].Attributes;
                        lcollection["style"] = lcollection["style"] + AAttributeColor;

                        // Colours the TextBox expected at position 3 of the cell's controls; where
                        // that cast fails, the cell keeps only the appended style.
                        System.Web.UI.WebControls.TextBox ltextBox = (System.Web.UI.WebControls.TextBox)e.Row.Cells[lIndex].Controls[3];
                        ltextBox.BackColor = System.Drawing.ColorTranslator.FromHtml(AColor);
                    }
                }
                catch { }
                lIndex++;
            }
        }
        // Обработка нажатия на активную аналитику в форме редактирования записи
        protected void CheckedDepIncludeRegionLink_Click(Object sender, EventArgs e)
        {
            Response.Redirect(@"~/Pages/Directorys/ChangeDepIncludeRegion.aspx");
        }

        // Обработчик выбора записи для показа формы редактирования - выбор по кликом по записи
        protected void gvDepIncludeRegionsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lrGridView = (GridView)sender;
            if (lrGridView.SelectedIndex >= 0)
            {
                // Matches the selected row's data key, cast to int, against each record's ID;
                // List.Find returns null when no record matches.
                CheckedDepIncludeRegion = FDepIncludeRegionLine.Find(x => x.ID == (int)lrGridView.SelectedDataKey.Value);
            }
            else
            {
                // A negative index means no row is selected, so an empty record is passed on as
                // for a new entry.
                CheckedDepIncludeRegion = new DepIncludeRegionLine();
            }
            Server.Transfer(@"~/Pages/Directorys/ChangeDepIncludeRegion.aspx");
        }

        protected void cbOnlyActualDate_CheckedChanged(object sender, EventArgs e)
        {
            // Reloads and rebinds the list with the new filter; the header grid is handled by
            // Page_Load's postback branch.
            PrepearGridData(cbOnlyActualDate.Checked);
        }

        protected void PrepearGridData(bool AOnlyActualdate = false)
        {
            // When filtered, today's server date is passed to the model call; otherwise the full
            // list is loaded, and either result replaces the ViewState list.
            if (AOnlyActualdate) 
                FDepIncludeRegionLine = ModelsManager.GetDepIncludeRegionByActualDate(DateTime.Today);
            else 
                FDepIncludeRegionLine = ModelsManager.GetDepIncludeRegionList();

            // Очищаем индекс выделения 
            gvDepIncludeRegionsList.SelectedIndex = -1;

            // Привязываем данные
            gvDepIncludeRegionsList.DataSource = FDepIncludeRegionLine;
            gvDepIncludeRegionsList.DataBind();
        }
        #endregion Обработчики событий
    }
}
