using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using LANNOFEN.Models;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;


namespace LANNOFEN.Pages.Admin
{
    /// <summary>
    /// Страница редактирования данных пользователя
    /// </summary>
    public partial class Users : System.Web.UI.Page
    {
        #region Ключевые поля

        /// <summary>
        /// ключевое поле для строки выбора записи
        /// </summary>
        private List<User> FUserLine
        {
            get { return (List<User>)ViewState["UserLine"]; }
            set { ViewState["UserLine"] = value; }
        }
        /// <summary>
        /// ключевое для инициализации "пустых" данных для сравнения
        /// </summary>
        private static List<User> FUserLineHeaderEmty = new List<User>();
        /// <summary>
        /// Проверяем, создан ли заголовок таблицы?
        /// </summary>
        private bool FCreatedHeader;
        
        #endregion


        #region Поля, ссылки на которые не нужно было задавать по дизайну страницы
        
        protected System.Web.UI.WebControls.Label lblTitlePage;
        protected System.Web.UI.WebControls.GridView gvUserListHeader;
        protected System.Web.UI.WebControls.GridView GridViewUsersList;
        
        #endregion


        #region Непосредственно свойста редактируемой записи

        /// <summary>
        /// Свойство для текущей записи из списка
        /// </summary>
        public User CheckedUser
        {
            // CheckedUser lives in ViewState, so User must be serializable; the getter returns
            // null until something has been stored.
            get { return (User)ViewState["CheckedUser"]; }
            set { ViewState["CheckedUser"] = value; }
        }
        
        #endregion


        #region Стандартные методы run-time

        /// <summary>
        /// Загрузка страницы
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The header row is built by hand and is not kept in ViewState, so it has to be
            // rebuilt on every request. This flag records whether the first-load binding has
            // already built it.
            FCreatedHeader = false;
            if (!Page.IsPostBack)
            {
                // FUserLine lives in this page's ViewState. Later lookups by ID go through the
                // list this page showed, not a fresh query.
                FUserLine = UsersManager.GetUsers(LANNOFENConstants.FORM_USERS_FOR_ADMIN, AuthenticationManager.GetAuthenticationUserModel(Session).ID, true);
                GridViewUsersList.SelectedIndex = -1;
                GridViewUsersList.DataSource = FUserLine;
                GridViewUsersList.DataBind();

                // Binding the always-empty list makes the header grid fire DataBound, and
                // DataBound adds the custom header row on first load.
                gvUserListHeader.DataSource = FUserLineHeaderEmty;
                gvUserListHeader.DataBind();

                FCreatedHeader = true;
            }

            if (!FCreatedHeader)
            {
                // On postback nothing is rebound, so the header row with the add-user button is
                // rebuilt directly here. Without it, the button's Click handler would never be
                // wired up.
                gvUserListHeader_DataBound(gvUserListHeader, null);
            }
        }
        #endregion


        #region инициализация Header-ов

        /// <summary>
        /// Создание строки заголовка таблицы с кнопкой добавления нового пользователя
        /// </summary>
        protected void gvUserListHeader_DataBound(object sender, EventArgs e)
        {
            // Each header cell's width has to match the data grid's columns, so the two separate
            // grids line up. The last cell spans 2 columns because it sits over the two button
            // columns.
            GridViewRow T_Header = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            TableHeaderCell Text = new TableHeaderCell();

            Text.Text = "Фамилия";
            Text.Width = 100;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "Имя";
            Text.Width = 70;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "Отчество";
            Text.Width = 80;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "Логин";
            Text.Width = 80;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "Должность и отдел";
            Text.Width = 300;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "Телефон";
            Text.Width = 80;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "E-mail";
            Text.Width = 80;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "Филиал";
            Text.Width = 150;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            Text.Text = "Роль";
            Text.Width = 100;
            T_Header.Controls.Add(Text);

            Text = new TableHeaderCell();
            ImageButton ibtn = new ImageButton();
            ibtn.Enabled = false ;
            ibtn.ImageUrl = LANNOFENConstants.IMAGE_EMTY_32;
            // The fixed ID lets the button be re-created with the same ID on every postback, and
            // that is what lets its Click event be routed.
            ibtn.ID = "NewUser";
            ibtn.Visible = true;

            Text.ColumnSpan = 2;
            Text.Width = 67;
            ibtn.Enabled = true;
            ibtn.ImageUrl = LANNOFENConstants.IMAGE_NEW_RECORD;
            ibtn.Click += new ImageClickEventHandler(lImageButton_Click);
            Text.Controls.Add(ibtn);

            T_Header.Controls.Add(Text);

            T_Header.CssClass = "ssHeader";

            // The header row is inserted at index 0 of the table, above the grid's own header.
            // When HeaderRow is null nothing is added.
            if (gvUserListHeader.HeaderRow != null)
                gvUserListHeader.HeaderRow.Parent.Controls.AddAt(0, T_Header);
        }


        protected void lImageButton_Click(object sender, EventArgs e)
        {
            // An empty User marks a new record for the editor page. Server.Transfer keeps this
            // page instance, so the editor can read CheckedUser through PreviousPage.
            CheckedUser = new User();
            Server.Transfer("~/Pages/Admin/ChangeUser.aspx");
        }
        #endregion


        #region Методы

        protected void GridViewUsersList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The value is the cell count, not the last index. ChangeColorCells loops up to
                // and including it and depends on the catch to absorb the index one past the end.
                int lLastColumnIndex = e.Row.Cells.Count;

                // SAME BACKGROUND COLOR ALTERNATING ROWS CHANGE!
                if (e.Row.RowIndex % 2 == 0) ChangeColorCells(e, lLastColumnIndex, "background:#f7f9fc;", "#f7f9fc");

                string lDeleted;
                // The image in the last column shows the state: locked for deleted (blocked)
                // users, unlocked otherwise.
                if (((User)e.Row.DataItem).IsDeleted) lDeleted = LANNOFENConstants.IMAGE_LOCKED;
                else
                    lDeleted = LANNOFENConstants.IMAGE_UNLOCK;

                // последняя ячейка отображает состояние блокировки пользователя
                try { ((ImageButton)e.Row.Cells[e.Row.Cells.Count - 1].Controls[0]).ImageUrl = lDeleted; }
                catch { /* if button not exists */}
            }
        }

        protected void ChangeColorCells(GridViewRowEventArgs e, int AEndColumnindex, string AAttributeColor, string AColor)
        {
            // The loop runs Count+1 times. Any exception, including an out-of-range cell or a cell
            // without a TextBox at Controls[3], ends only that iteration.
            for (int i = 0; i < AEndColumnindex + 1; i++)
            {
                try
                {
                    if (i <= AEndColumnindex)
                    {
                        AttributeCollection attrColl = e.Row.Cells[i].Attributes;
                        // The style is appended rather than set, so styles already on the cell are
                        // kept. The background is added before the TextBox lookup, so it applies
                        // even when that lookup throws.
                        attrColl["style"] = attrColl["style"] + AAttributeColor;
                        // Changing Color of Text Box Control inside the Gridview
                        TextBox txt = (TextBox)e.Row.Cells[i].Controls[3];
                        txt.BackColor = System.Drawing.ColorTranslator.FromHtml(AColor);
                    }
                    else
                    {
                        AttributeCollection attrColl = e.Row.Cells[i].Attributes;
                        attrColl["style"] = attrColl["style"] + AAttributeColor;
                    }

                }
                catch
                {
                    //this is not a text box, so do nothing
                }
            }
        }
        #endregion


        /// <summary>
        /// Переход к редактированию пользователя
        /// </summary>
        protected void CheckedUserLink_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Admin/ChangeUser.aspx");
        }

        /// <summary>
        /// Редактировать запись
        /// </summary>
        protected void GridViewUsersList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lGridView = (GridView)sender;
            if (lGridView.SelectedIndex >= 0)
            {
                // The selected key is looked up in the list this page showed. If no item matches,
                // CheckedUser becomes null.
                CheckedUser = FUserLine.Find(x => x.ID == (int)lGridView.SelectedDataKey.Value);
            }
            else
            {
                CheckedUser = new User();
            }
            // Transfer, not Redirect, is used here so the editor receives this page as
            // PreviousPage.
            Server.Transfer("~/Pages/Admin/ChangeUser.aspx");
        }

        protected void GridViewUsersList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            GridView lGridView = (GridView)sender;

            // переключаем признак блокировки (удаления) пользователя
            int lUserID = (int)lGridView.DataKeys[e.RowIndex].Value;
            if (lUserID > 0)
            {
                User lUser = FUserLine.Find(Item => Item.ID == lUserID);
                // The flag is flipped in the page's list before the store call, and flipped back
                // if DeleteUser returns false.
                lUser.IsDeleted = !lUser.IsDeleted;
                if (!UsersManager.DeleteUser(lUser.ID, lUser.IsDeleted, Session))
                    lUser.IsDeleted = !lUser.IsDeleted;
                // The grid is rebound whether or not the call succeeded.
                GridViewUsersList.DataSource = FUserLine;
                GridViewUsersList.DataBind();
            }
        }
    }
}
