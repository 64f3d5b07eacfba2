/*
 * Edits one department record that the department list page passes over through Server.Transfer.
 * The first request stores the list page's selected record in ViewState and fills the name, code,
 * sort and flag controls from it. ButtonApply_Click copies the controls back into that object and
 * packs the checkbox into a flag value. It then updates the record when its ID is positive,
 * inserts it otherwise, and returns to the list only on success. ButtonCancel_Click returns
 * without saving.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using LANNOFEN.Models;

namespace LANNOFEN.Pages.Directorys
{
    /// <summary>
    /// Страница редактирования данных департамента
    /// </summary>
    public partial class ChangeDepartment : System.Web.UI.Page
    {
        #region Переменные - ссылки на gui-элементы, присутствуют по дизайну, но нам высвечивать их необходимости нет

        protected System.Web.UI.WebControls.Label lblTitlePage;
        protected System.Web.UI.WebControls.Label lblName;
        protected System.Web.UI.WebControls.TextBox tbName;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvName;
        protected System.Web.UI.WebControls.Label lblCode;
        protected System.Web.UI.WebControls.Label lblSort;
        protected System.Web.UI.WebControls.TextBox tbCode;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvCode;
        protected System.Web.UI.WebControls.TextBox tbSort;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvSort;
        protected System.Web.UI.WebControls.Label lblCategory;
        protected System.Web.UI.WebControls.CheckBox cbOnlyPerformerFlag;
        protected System.Web.UI.WebControls.Label lblExecuteError;
        protected System.Web.UI.WebControls.Button ButtonApply;
        protected System.Web.UI.WebControls.Button ButtonCancel;

        #endregion


        /// <summary>
        /// Свойство для текущей записи
        /// </summary>
        public DepartmentLine FChangeDepartment
        {
            // Keeping the record in ViewState carries its DepartmentID across the postback in
            // which Apply runs, and that ID decides between update and insert.
            get { return (DepartmentLine)ViewState["CheckedDepartment"]; }
            set { ViewState["CheckedDepartment"] = value; }
        }


        #region Стандартные функции Framework

        /// <summary>
        /// Загрузка страницы
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Read only on the first request, which is the only one that arrives from
                // DepartmentList. It is null on a direct request, which leads to a blank record.
                DepartmentList lDepartmentList = PreviousPage;
                if (lDepartmentList != null) FChangeDepartment = lDepartmentList.CheckedDepartment;
                // если редактирование, то получаем объект с предыдущей страницы и заполняем поля
                InitFieldDepartment();
            }
        }


        /// <summary>
        /// Инициализация полей элементов значениями из FChangeDepartment
        /// </summary>
        private void InitFieldDepartment()
        {
            if (FChangeDepartment == null) FChangeDepartment = new DepartmentLine();

            tbName.Text = FChangeDepartment.DepartmentName;
            tbCode.Text = FChangeDepartment.DepartmentCode;
            // DepartmentSort is a string here and is shown as stored, with no numeric parsing.
            tbSort.Text = FChangeDepartment.DepartmentSort;
            cbOnlyPerformerFlag.Checked = FChangeDepartment.OnlyPerformerFlag;
        }


        /// <summary>
        /// Отмена редактирования и возврат к списку
        /// </summary>
        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Server.Transfer("~/Pages/Directorys/DepartmentList.aspx");
        }


        /// <summary>
        /// Метод сохранения полей, заливка информации в класс из полей
        /// </summary>
        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            // Clears an error shown by a previous failed attempt, since the label's visibility
            // persists in ViewState.
            lblExecuteError.Visible = false;
            bool lDepartmentModify = false;
            if (FChangeDepartment == null) FChangeDepartment = new DepartmentLine();
            FChangeDepartment.DepartmentName = tbName.Text;
            FChangeDepartment.DepartmentCode = tbCode.Text;
            FChangeDepartment.DepartmentSort = tbSort.Text;

            // Bit 0 carries the performer-only checkbox: checked gives 1 and unchecked gives 0,
            // and SetFlag receives the combined value. After this, a DepartmentID above zero is
            // updated and any other value is inserted.
            int lFlag = 0;
            if (cbOnlyPerformerFlag != null) if (cbOnlyPerformerFlag.Checked) lFlag |= 1;
            FChangeDepartment.SetFlag(lFlag);

            // обновление существующей записи, иначе добавление новой
            if (FChangeDepartment.DepartmentID > 0)
                lDepartmentModify = LANNOFEN.Models.ModelsManager.UpdateDepartmentCheck(FChangeDepartment);
            else
                lDepartmentModify = LANNOFEN.Models.ModelsManager.InsertDepartment(FChangeDepartment);

            // On failure the page stays with the user's input and shows the error label instead of
            // returning to the list.
            if (lDepartmentModify) Server.Transfer("~/Pages/Directorys/DepartmentList.aspx"); else lblExecuteError.Visible = true;
        }
        #endregion

        /// <summary>
        /// Свойство, которое возвращает страницу предыдущей формы
        /// </summary>
        public new DepartmentList PreviousPage
        {
            get
            {
                // Casts the page that transferred here. It is null when the page was requested
                // directly.
                return (DepartmentList)(base.PreviousPage);
            }
        }
    }
}
