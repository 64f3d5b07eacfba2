/*
 * Edits one report parameter record that the list page hands over through Server.Transfer. On the
 * first request Page_Load binds the month, year, department and type dropdowns, takes the selected
 * record from the list page into ViewState and copies its values into the controls. Later
 * postbacks reuse that ViewState copy. ButtonApply_Click writes the control values back into the
 * same object, updates or inserts it through ModelsManager, and returns to the list only when that
 * call succeeds. ButtonCancel_Click returns to the list without saving.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using LANNOFEN.Models;

namespace LANNOFEN.Pages
{
    /// <summary>
    /// Страница редактирования параметров отчёта
    /// </summary>
    public partial class ChangeReportsParameterLine : System.Web.UI.Page
    {
        #region Переменные - ссылки на gui-элементы, присутствуют по дизайну, но нам высвечивать их необходимости нет

        #region Elements

        protected System.Web.UI.WebControls.Label lblTitlePage;
        protected System.Web.UI.WebControls.Label lblYear;
        protected System.Web.UI.WebControls.Label lblDepartment;
        protected System.Web.UI.WebControls.DropDownList ddYear;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvddYear;
        protected System.Web.UI.WebControls.DropDownList ddDepartment;
        protected System.Web.UI.WebControls.RequiredFieldValidator rtfDepartment;
        protected System.Web.UI.WebControls.Label lblMounth;
        protected System.Web.UI.WebControls.Label lblTypeID;
        protected System.Web.UI.WebControls.DropDownList ddMounth;
        protected System.Web.UI.WebControls.RequiredFieldValidator rtfMounth;
        protected System.Web.UI.WebControls.DropDownList ddTypeID;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvTypeID;
        protected System.Web.UI.WebControls.Label lblReportComment;
        protected System.Web.UI.WebControls.TextBox tbReportComment;
        protected System.Web.UI.WebControls.Label lblExecuteError;
        protected System.Web.UI.WebControls.Button ButtonApply;
        protected System.Web.UI.WebControls.Button ButtonCancel;

        #endregion

        #endregion


        /// <summary>
        /// Свойство для текущей записи
        /// </summary>
        public ReportsParameterLine FReportsParameter
        {
            // ViewState holds the record between postbacks, so Apply still sees the
            // ReportParameterID loaded on the first request. The object must be serializable for
            // ViewState to store it.
            get { return (ReportsParameterLine)ViewState["ReportsParameterLine"]; }
            set { ViewState["ReportsParameterLine"] = value; }
        }
        #region Стандартные функции Framework


        /// <summary>
        /// Загрузка страницы
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. On postbacks the controls restore their own posted
            // values, and rebinding here would discard the user's selections.
            if (!Page.IsPostBack)
            {
                // устанавливаем типы выборок
                ddMounth.DataSource = LANNOFEN.Models.ModelsManager.GetMounthList();
                ddMounth.DataBind();
                
                ddYear.DataSource = LANNOFEN.Models.ModelsManager.GetYearList(true);
                ddYear.DataBind();

                ddDepartment.DataSource = LANNOFEN.Models.ModelsManager.GetDepartmentList();
                ddDepartment.DataBind();

                ddTypeID.DataSource = LANNOFEN.Models.ModelsManager.GetTypeList();
                ddTypeID.DataBind();
                
                // PreviousPage is set only on the request that arrives from another page. On a
                // direct request it is null, and InitFieldUser falls back to a blank record.
                ReportsParameterList lReportsParameterList = PreviousPage;
                if (lReportsParameterList != null) FReportsParameter = lReportsParameterList.CheckedReportsParameterLine;
                // если редактирование, то получаем объект с предыдущей страницы и заполняем поля
                InitFieldUser();
            }
        }

        /// <summary>
        /// Инициализация полей элементов значениями из FReportsParameter
        /// </summary>
        private void InitFieldUser()
        {
            if (FReportsParameter == null) FReportsParameter = new ReportsParameterLine();
            tbReportComment.Text = FReportsParameter.Comment;
            // The dropdowns are bound before this call. Setting a SelectedValue that matches no
            // item in a filled list throws ArgumentOutOfRangeException, so each ID must be one of
            // the bound values.
            ddMounth.SelectedValue = FReportsParameter.MonthID.ToString();
            ddYear.SelectedValue = FReportsParameter.YearID.ToString();
            ddDepartment.SelectedValue = FReportsParameter.DepartmentID.ToString();
            ddTypeID.SelectedValue = FReportsParameter.TypeID.ToString();
        }

        /// <summary>
        /// Отмена редактирования и возврат к списку
        /// </summary>
        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Server.Transfer("~/Pages/ReportsParameterList.aspx");
        }

        /// <summary>
        /// Метод сохранения полей, заливка информации в класс из полей
        /// </summary>
        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            // Visible is kept in ViewState, so an error label left over from an earlier failed
            // attempt is hidden again before this attempt.
            lblExecuteError.Visible = false;
            bool lRecordModify = false;
            if (FReportsParameter == null) FReportsParameter = new ReportsParameterLine();
            FReportsParameter.Comment = tbReportComment.Text;
            // Each dropdown value goes through int.Parse, so the bound list values must be integer
            // strings; for example, "5" becomes MonthID 5.
            FReportsParameter.MonthID = int.Parse(ddMounth.SelectedValue);
            FReportsParameter.YearID = int.Parse(ddYear.SelectedValue);
            FReportsParameter.DepartmentID = int.Parse(ddDepartment.SelectedValue);
            FReportsParameter.TypeID = int.Parse(ddTypeID.SelectedValue);

            // обновление существующей записи, иначе добавление новой
            if (FReportsParameter.ReportParameterID > 0)
                lRecordModify = LANNOFEN.Models.ModelsManager.UpdateReportsParameter(FReportsParameter);
            else
                lRecordModify = LANNOFEN.Models.ModelsManager.InsertReportsParameter(FReportsParameter);

            // Only a successful update or insert leaves the page. On failure the form stays with
            // the entered values and shows the error label.
            if (lRecordModify) Server.Transfer("~/Pages/ReportsParameterList.aspx"); else lblExecuteError.Visible = true;
        }
        #endregion

        /// <summary>
        /// Свойство, которое возвращает страницу предыдущей формы
        /// </summary>
        public new ReportsParameterList PreviousPage
        {
            get
            {
                // The direct cast expects the previous page to be ReportsParameterList. When there
                // is no previous page, the result is null.
                return (ReportsParameterList)(base.PreviousPage);
            }
        }
    }
}
