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
    public partial class DepartmentList : System.Web.UI.Page
    {
        #region Свойства

        // Аналитика активного департамента
        public DepartmentLine CheckedDepartment
        {
            // The department chosen in the grid is held in ViewState across postbacks.
            get { return (DepartmentLine)ViewState["CheckedDepartment"]; }
            set { ViewState["CheckedDepartment"] = value; }
        }

        #endregion Свойства

        #region Переменные

        // Список записей о департаментах
        private List<DepartmentLine> FDepartmentLine
        {
            get { return (List<DepartmentLine>)ViewState["FDepartmentLine"]; }
            set { ViewState["FDepartmentLine"] = value; }
        }
        // Список для шапки таблицы
        private static List<DepartmentLine> FDepartmentLineHeaderEmty = new List<DepartmentLine>();
        private bool FCreatedHeader;

        #endregion Переменные


        #region Обработчики событий

        // Обработчик события входа на страницу
        protected void Page_Load(object sender, EventArgs e)
        {
            FCreatedHeader = false;
            // The header grid is bound to an always-empty list only so that it renders a header
            // row, which the DataBound handler then fills.
            if (!Page.IsPostBack)
            {
                FDepartmentLine = ModelsManager.GetDepartmentList();

                // Очищаем индекс выделения 
                gvDepartmentsList.SelectedIndex = -1;

                // Привязываем данные
                gvDepartmentsList.DataSource = FDepartmentLine;
                gvDepartmentsList.DataBind();

                // Инициализируем шапку таблицы
                gvDepartmentListHeader.DataSource = FDepartmentLineHeaderEmty;
                gvDepartmentListHeader.DataBind();
                FCreatedHeader = true;
            }
            // On a postback the inserted header row is not restored, so it is rebuilt here.
            if (!FCreatedHeader)
            {
                // Если шапка была почему-то удалена, то делаем попытку создать ее снова
                gvDepartmentListHeader_DataBound(gvDepartmentListHeader, null);
            }
        }

        // Создание заголовка грида
        protected void gvDepartmentListHeader_DataBound(Object sender, EventArgs e)
        {
            // Создаем пользовательскую шапку грида 
            GridViewRow lrow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Наименование";
            lcell.Width = 400;
            lrow.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Код";
            lcell.Width = 100;
            lrow.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Сортировка";
            lcell.Width = 100;
            lrow.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();

            // Переделано в шапке - на клавиатуре не подвиснуть со случайным нажатием на клавишу пробел
            ImageButton lImageButtonNew = new ImageButton();
            lImageButtonNew.Enabled = false;
            lImageButtonNew.ImageUrl = LANNOFENConstants.IMAGE_EMTY_32;
            // The fixed ID lets the rebuilt button on a postback match the posted click, so
            // lImageButton_Click fires.
            lImageButtonNew.ID = "NewDepartment";
            lImageButtonNew.Visible = true;
            lcell.Width = 32;

            lImageButtonNew.Enabled = true;
            lImageButtonNew.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
            lImageButtonNew.Click += new ImageClickEventHandler(lImageButton_Click);
            lcell.Controls.Add(lImageButtonNew);
            // Header layout: 400+100+100+32 = 632 total width across four cells.
            lrow.Controls.Add(lcell);
            lrow.CssClass = "ssHeader";

            // Сделано через условие - прошлось вставлять зашлушку - потому при загурзке 
            // в шапку была наложена пустая ячейка, а в связи с упавшим воспроизведением логики  DataBound- 
            // была перерисована шапка и грд отображился с ячейкой
            if (gvDepartmentListHeader.HeaderRow != null) 
            {
                gvDepartmentListHeader.HeaderRow.Parent.Controls.AddAt(0, lrow);
            }
        }

        // Обработчик нажатия на кнопку создания нового департамента
        protected void lImageButton_Click(object sender, EventArgs e)
        {
            // An empty DepartmentLine tells the edit page to create a new record.
            CheckedDepartment = new DepartmentLine();
            Server.Transfer(@"~/Pages/Directorys/ChangeDepartment.aspx");
        }

        // Обработчик изменения состояния строки в таблице
        protected void gvDepartmentsList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Отработка двух режимов состояния таблицы на редактирование и просмотр
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                int lCellCount = e.Row.Cells.Count;
                // Only even data rows (0, 2, 4, …) get the light background, which gives striped
                // rows.
                if (e.Row.RowIndex % 2 == 0) ChangeColorCells(e, lCellCount, "background:#f7f9fc;", "#f7f9fc");
            }
        }
        // Установить цвет для всех ячеек в строке Grid-а
        protected void ChangeColorCells(System.Web.UI.WebControls.GridViewRowEventArgs e, int AEndColumnindex, String AAttributeColor, String AColor)
        {
            int lIndex = 0;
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
                        // The style is appended before the TextBox lookup. A cell without a
                        // TextBox at control index 3 still gets the background, because the failed
                        // cast is caught.
                        lcollection["style"] = lcollection["style"] + AAttributeColor;

                        System.Web.UI.WebControls.TextBox ltextBox = (System.Web.UI.WebControls.TextBox)e.Row.Cells[lIndex].Controls[3];
                        ltextBox.BackColor = System.Drawing.ColorTranslator.FromHtml(AColor);
                    }
                }
                catch { }
                lIndex++;
            }
        }

        // Обработка нажатия на активную аналитику в форме редактирования записи
        protected void CheckedDepartmentLink_Click(Object sender, EventArgs e)
        {
            Response.Redirect(@"~/Pages/Directorys/ChangeDepartment.aspx");
        }

        // Обработчик выбора записи для показа формы редактирования - выбор по кликом по записи
        protected void gvDepartmentsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lrGridView = (GridView)sender;
            if (lrGridView.SelectedIndex >= 0)
            {
                // Looks up the record by the grid's data key, which must be an int DepartmentID.
                // Find returns null when no record matches.
                CheckedDepartment = FDepartmentLine.Find(x => x.DepartmentID == (int)lrGridView.SelectedDataKey.Value);
            }
            else
            {
                CheckedDepartment = new DepartmentLine();
            }
            Server.Transfer(@"~/Pages/Directorys/ChangeDepartment.aspx");
        }

        #endregion Обработчики событий
    }
}
