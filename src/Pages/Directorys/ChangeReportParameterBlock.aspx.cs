/*
 * Shows one report parameter record, its history of block and check operations, and buttons that
 * set or clear its region, filial and economic check flags, depending on the signed-in user.
 * Page_Load reads the user from the session, loads the record on the first request, binds the
 * history grid and the header grid, then calls Init_Button on every request. Init_Button reloads
 * the record by ID, fills the labels and shows or hides the buttons from the user's flag bits.
 * Each click handler changes one flag on the record in ViewState, saves it through ModelsManager,
 * rebinds the history and calls Init_Button again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Security.Principal;
using System.Net.Security;
using System.Configuration.Internal;
using System.Drawing.Imaging;
using LANNOFEN.Models;
using LANNOFEN.Contents;
using LANNOFEN.Authentication;
using LANNOFEN;

namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeReportParameterBlock : System.Web.UI.Page
    {
        #region Свойства

        // Выбранный параметр отчета - приходит из страницы списка отчетов
        public ReportsParameterLine CheckedReportsParameterLine
        {
            // ViewState carries the record across postbacks of this page, so its type must be
            // serializable; it is null until the first request loads it from the session.
            get { return (ReportsParameterLine)ViewState["ReportsParameterLine"]; }
            set { ViewState["ReportsParameterLine"] = value; }
        }

        #endregion Свойства

        #region Переменные

        // Список записей истории операций по блокированию отчета за выбранный месяц
        private List<BlockReportParameterHistoryLine> FBlockReportParameterHistoryLine = new List<BlockReportParameterHistoryLine>();

        // Пустой список записей истории операций по блокированию отчета за выбранный месяц
        private static List<BlockReportParameterHistoryLine> FBlockReportParameterHistoryLineEmty = new List<BlockReportParameterHistoryLine>();

        // Флаг уровня пользователя имеющего доступ к редактированию выбранного отчета
        private int FUserCheckRule;

        // Пользователь от лица которого выполняется работа в системе
        private User FActiveUser;

        // Создана шапка грида
        private bool FCreatedHeader;

        #endregion Переменные


        #region Обработчики событий

        // Обработчик события входа на страницу
        protected void Page_Load(object sender, EventArgs e)
        {
            // Получаем текущего пользователя
            GetUserFlag();
            // A new page instance is created for each request, so this is false on every postback
            // and true only after the first-request branch has bound the header grid.
            FCreatedHeader = false;

            if (!Page.IsPostBack)
            {
                // The record is handed over through the session by the list page; when it is
                // missing, the history list keeps its empty initial value and an empty grid is
                // bound.
                CheckedReportsParameterLine = ModelsManager.GetChangeReportParameterLineBlockFromSession(Session);
                if (CheckedReportsParameterLine != null) FBlockReportParameterHistoryLine = ModelsManager.GetBlockReportParameterHistoryList(CheckedReportsParameterLine.ReportParameterID);

                // Очищаем индекс выделения 
                gvBlokReportsParameterHistoryList.SelectedIndex = -1;

                // Привязываем данные
                gvBlokReportsParameterHistoryList.DataSource = FBlockReportParameterHistoryLine;
                gvBlokReportsParameterHistoryList.DataBind();

                // Инициализируем шапку таблицы
                gvGridBlokReportsParameterHistoryHeader.DataSource = FBlockReportParameterHistoryLineEmty;
                gvGridBlokReportsParameterHistoryHeader.DataBind();
                // Marks the header as built so the rebuild below does not bind the header grid a
                // second time on the first request.
                FCreatedHeader = true;
            }
            // Rows inserted into the header grid by hand are not restored on a postback, so they
            // are rebuilt here on each postback by binding the header grid again (its DataBound
            // handler adds them; on Mono the grid has no HeaderRow on a postback until it is bound).
            if (!FCreatedHeader)
            {
                // Если шапка была почему-то удалена, то делаем попытку создать ее снова
                gvGridBlokReportsParameterHistoryHeader.DataSource = FBlockReportParameterHistoryLineEmty;
                gvGridBlokReportsParameterHistoryHeader.DataBind();
            }
            // Runs on every request and before any button click handler, because ASP.NET raises
            // postback events after Load, so a handler always sees the record as Init_Button has
            // just reloaded it.
            Init_Button();
        }

        // Инициализация кнопок в зависимости от текущего состояния отчета
        protected void Init_Button()
        {
            // With no user, a user ID of zero or less, or no record, every button is hidden and
            // the labels keep whatever they held before.
            if (FActiveUser == null || FActiveUser.ID <= 0 || CheckedReportsParameterLine == null)
            {
                // Если пользователь не определен, то делаем недоступным все кнопки
                btnOne.Visible = false;
                btnTwo.Visible = false;
                btnThree.Visible = false;
                btnFour.Visible = false;
                btnFive.Visible = false;
            }
            else
            {
                // Replaces the ViewState copy with the stored record, so the labels and buttons
                // reflect the saved flags rather than the ones changed in memory by an earlier
                // click.
                CheckedReportsParameterLine = ModelsManager.GetOneReportParameterByID(CheckedReportsParameterLine.ReportParameterID);
                // Обновляем заголовок страницы
                lblMonth.Text = CheckedReportsParameterLine.MonthName;
                lblYear.Text = CheckedReportsParameterLine.YearName;
                lblType.Text = CheckedReportsParameterLine.TypeReportName;
                lblReportType.Text = CheckedReportsParameterLine.ViewType;
                lblDepartment.Text = CheckedReportsParameterLine.DepartmentName;

                // Builds a comma-separated list of the checks already passed, in region, filial,
                // economic order; for example region and economic set with filial clear gives the
                // region text, ", " and the economic text.
                String lSt = "";
                if (CheckedReportsParameterLine.ReportIsCheckRegion)
                {
                    lSt += LANNOFENConstants.lgReportCheckRegion;
                    if (CheckedReportsParameterLine.ReportIsCheckFilial) lSt = lSt + ", " + LANNOFENConstants.lgReportCheckFilial;
                    if (CheckedReportsParameterLine.ReportIsCheckEconomic) lSt = lSt + ", " + LANNOFENConstants.lgReportCheckEconomic;
                }
                else
                {
                    if (CheckedReportsParameterLine.ReportIsCheckFilial)
                    {
                        lSt += LANNOFENConstants.lgReportCheckFilial;
                        if (CheckedReportsParameterLine.ReportIsCheckEconomic) lSt = lSt + ", " + LANNOFENConstants.lgReportCheckEconomic;
                    }
                    else
                    {
                        if (CheckedReportsParameterLine.ReportIsCheckEconomic) lSt += LANNOFENConstants.lgReportCheckEconomic;
                    }
                }
                // When no check is set the string stays empty and the check label is hidden rather
                // than showing the title alone.
                if (lSt.Length > 0)
                {
                    lblCheck.Text = LANNOFENConstants.lgReportCheckTitle + lSt;
                    lblCheck.Visible = true;
                }
                else
                {
                    lblCheck.Visible = false;
                }

                // Administrators get no buttons at all, whatever flag bits they also hold.
                if (AuthenticationManager.IsAdmin(FActiveUser))
                {
                    // Скрываем все кнопки для администраторов
                    btnOne.Visible = false;
                    btnTwo.Visible = false;
                    btnThree.Visible = false;
                    btnFour.Visible = false;
                    btnFive.Visible = false;
                }
                else
                {
                    // Each role is a bit in UserFlag, tested with a mask, so a user can hold
                    // several roles and see several button groups at once.
                    if ((FActiveUser.UserFlag & (long)Authentication.UserFlag.Region) == (long)Authentication.UserFlag.Region)
                    {
                        // Если есть права "Выставление признака заполнения данных дирекцией"
                        btnOne.Text = "Заполнено дирекцией";
                        btnOne.Visible = true;
                        btnTwo.Text = "Не заполнено дирекцией";
                        btnTwo.Visible = true;
                    }
                    else
                    {
                        // Недоступны эти возможности не у кого кроме директоров
                        btnOne.Visible = false;
                        btnTwo.Visible = false;
                    }

                    // Filial users see exactly one of btnThree or btnFour, chosen by the current
                    // filial flag, so the button always offers the opposite of the stored state.
                    if ((FActiveUser.UserFlag & (long)Authentication.UserFlag.Filial) == (long)Authentication.UserFlag.Filial)
                    {
                        // Если есть права "Выставление признака заполнения данных филиалом"
                        if (CheckedReportsParameterLine.ReportIsCheckRegion)
                        {
                            // Если проверка филиалом пройдена, то отобразить сколько филиалов осталось
                            List<RegionLine> lRegionList = ModelsManager.GetReportUnBlockRegionList(CheckedReportsParameterLine.ReportParameterID);
                            // Lists the regions the model call returns for this record; with none
                            // the label is hidden.
                            if (lRegionList.Count > 0)
                            {
                                lSt = "";
                                foreach (RegionLine lRegionLine in lRegionList)
                                {
                                    // Each name is prefixed with ", ", so regions A and B give ",
                                    // A, B", and the Remove below drops only the first character,
                                    // leaving " A, B".
                                    lSt = lSt + ", " + lRegionLine.RegionName;
                                }
                                if (lSt.Length > 0)
                                {
                                    // Убираем запятую в начале строки
                                    lSt = lSt.Remove(0, 1);
                                    lblUnCheck.Text = LANNOFENConstants.lgReportUnCheckTitle + lSt;
                                    lblUnCheck.Visible = true;
                                }
                                else lblUnCheck.Visible = false;
                            }
                            else lblUnCheck.Visible = false;
                        }

                        if (CheckedReportsParameterLine.ReportIsCheckFilial)
                        {
                            // Если проверка филиалом выполнена, то можно снять отметку
                            btnFour.Text = "Не заполнено филиалом";
                            btnFour.Visible = true;
                            btnThree.Visible = false;
                        }
                        else
                        {
                            // Если не выполнена, то доступна кнопка заполнен филиалом
                            btnThree.Text = "Заполнено филиалом";
                            btnThree.Visible = true;
                            btnFour.Visible = false;
                        }
                    }
                    else
                    {
                        // Недоступны эти возможности не у кого кроме филиалов
                        btnThree.Visible = false;
                        btnFour.Visible = false;
                    }

                    // For a user holding both the filial and economic bits, this block runs last
                    // and its lblUnCheck text replaces the region list set above.
                    if ((FActiveUser.UserFlag & (long)Authentication.UserFlag.Economic) == (long)Authentication.UserFlag.Economic)
                    {
                        // Если есть права "Выставление признака проверки от имени филиала"
                        lSt = "";
                        // Lists the earlier checks still missing; with region clear and filial set
                        // the string is ", " plus the region text, then trimmed of its leading
                        // comma.
                        if (!CheckedReportsParameterLine.ReportIsCheckRegion) lSt = lSt + ", " + LANNOFENConstants.lgReportCheckRegion;
                        if (!CheckedReportsParameterLine.ReportIsCheckFilial) lSt = lSt + ", " + LANNOFENConstants.lgReportCheckFilial;
                        if (lSt.Length > 0)
                        {
                            // Убираем запятую в начале строки
                            lSt = lSt.Remove(0, 1);
                            lblUnCheck.Text = LANNOFENConstants.lgReportUnCheckFullTitle + lSt;
                            lblUnCheck.Visible = true;
                        }
                        else lblUnCheck.Visible = false;

                        // btnFive is one toggle: its caption names the action that
                        // ButtonCheckEconomic_Click will take for the stored economic flag.
                        if (CheckedReportsParameterLine.ReportIsCheckEconomic)
                        {
                            // Если отчет принят, то его можно отклонить
                            btnFive.Text = "ОТКЛОНИТЬ";
                        }
                        else
                        {
                            // Если отчет не принят, то его можно принять
                            btnFive.Text = "ПРИНЯТЬ";
                        }
                        // The economic handler is attached here in code each time this branch
                        // runs, not on the other buttons.
                        btnFive.Click += new EventHandler(ButtonCheckEconomic_Click);
                    }
                    else
                    {
                        // Недоступны эти возможности не у кого кроме филиалов
                        btnFive.Visible = false;
                    }
                }
            }
        }

        // Определение флага пользователя для разетна операций по блокированию отчета - берется либо признак директора, либо филиала
        protected void GetUserFlag()
        {
            // FActiveUser is dereferenced right away, so this call relies on an authenticated user
            // model being present in the session.
            FActiveUser = AuthenticationManager.GetAuthenticationUserModel(Session);
            // Tests bit value 2 of the user flags; FUserCheckRule becomes 2 when it is set and 0
            // otherwise.
            if ((FActiveUser.UserFlag & 2L) == 2L)
            {
                // Можно менять признак при проверке блока данных через признак заполнения директором
                FUserCheckRule = 2;
            } else
            {
                FUserCheckRule = 0;
            }
        }

        // Создание доп. заголовка грида - создано отдельно чтобы вызывать из разных мест
        protected void gvGridBlokReportsParameterHistoryHeader_DataBound(Object sender, EventArgs e)
        {
            // Создаем пользовательскую шапку грида 
            GridViewRow lrow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            // The first row is one title cell spanning all five columns of the second row.
            TableHeaderCell lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "История изменений состояния отчета";
            lcell.ColumnSpan = 5;
            // 1050 equals the sum of the five column widths below: 100 + 250 + 300 + 200 + 200.
            lcell.Width = 1050;
            lrow.Controls.Add(lcell);
            lrow.CssClass = "ssHeader";

            GridViewRow lrow1 = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Дата";
            lcell.Width = 100;
            lrow1.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Операция";
            lcell.Width = 250;
            lrow1.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Сотрудник";
            lcell.Width = 300;
            lrow1.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Должность";
            lcell.Width = 200;
            lrow1.Controls.Add(lcell);
            lcell = new System.Web.UI.WebControls.TableHeaderCell();
            lcell.Text = "Департамент";
            lcell.Width = 200;
            lrow1.Controls.Add(lcell);
            lrow1.CssClass = "ssHeader";

            // The title row is put at index 0 and the column row at index 1 of the table that
            // holds the grid's own header row, so both render above it in that order.
            gvGridBlokReportsParameterHistoryHeader.HeaderRow.Parent.Controls.AddAt(0, lrow);
            gvGridBlokReportsParameterHistoryHeader.HeaderRow.Parent.Controls.AddAt(1, lrow1);
        }

        // Обработчик нажатий на кнопку ПРИНЯТЬ от имени ФИЛИАЛА
        protected void ButtonCheckRegion_Click(Object sender, EventArgs e)
        {
            // Clears an error left from an earlier click so the label only reports the outcome of
            // this one.
            if (lblReportError.Visible) lblReportError.Visible = false;

            // Requires a loaded record with a positive ID; otherwise nothing is saved and the
            // error label is shown.
            if (CheckedReportsParameterLine != null && CheckedReportsParameterLine.ReportParameterID > 0)
            {
                // The flag is changed on the ViewState copy before saving; if the save fails the
                // changed copy is kept in ViewState, but the next Init_Button reloads the stored
                // record over it.
                CheckedReportsParameterLine.SetReportIsCheckRegion();
                // The constant passed here names the operation for this save; on success the
                // history is reread so the new entry appears, and Init_Button refreshes labels and
                // buttons from the stored record.
                if (ModelsManager.UpdateOnlyFlagReportsParameter(Session, CheckedReportsParameterLine, LANNOFENConstants.lgReportIsCheckRegion, ""))
                {
                    FBlockReportParameterHistoryLine = ModelsManager.GetBlockReportParameterHistoryList(CheckedReportsParameterLine.ReportParameterID);
                    // Привязываем данные
                    gvBlokReportsParameterHistoryList.DataSource = FBlockReportParameterHistoryLine;
                    gvBlokReportsParameterHistoryList.DataBind();
                    Init_Button();
                }
                else lblReportError.Visible = true;
            }
            else lblReportError.Visible = true;

        }
        // Обработчик нажатий на кнопку ОТКЛОНИТЬ от имени ФИЛИАЛА
        protected void ButtonUnCheckRegion_Click(Object sender, EventArgs e)
        {
            if (lblReportError.Visible) lblReportError.Visible = false;

            if (CheckedReportsParameterLine != null && CheckedReportsParameterLine.ReportParameterID > 0)
            {
                CheckedReportsParameterLine.SetReportIsUnCheckRegion();
                // Same sequence as the region check handler, with the clearing setter and its own
                // operation constant.
                if (ModelsManager.UpdateOnlyFlagReportsParameter(Session, CheckedReportsParameterLine, LANNOFENConstants.lgReportIsUnCheckRegion, ""))
                {
                    FBlockReportParameterHistoryLine = ModelsManager.GetBlockReportParameterHistoryList(CheckedReportsParameterLine.ReportParameterID);
                    // Привязываем данные
                    gvBlokReportsParameterHistoryList.DataSource = FBlockReportParameterHistoryLine;
                    gvBlokReportsParameterHistoryList.DataBind();
                    Init_Button();
                }
                else lblReportError.Visible = true;
            }
            else lblReportError.Visible = true;
        }

        // Обработчик нажатий на кнопку ПРИНЯТЬ от имени ДИРЕКТОРА ФИЛИАЛА
        protected void ButtonCheckFilial_Click(Object sender, EventArgs e)
        {
            if (lblReportError.Visible) lblReportError.Visible = false;

            if (CheckedReportsParameterLine != null && CheckedReportsParameterLine.ReportParameterID > 0)
            {
                CheckedReportsParameterLine.SetReportIsCheckFilial();
                // Same save, rebind and refresh sequence as the region handlers, for the filial
                // flag.
                if (ModelsManager.UpdateOnlyFlagReportsParameter(Session, CheckedReportsParameterLine, LANNOFENConstants.lgReportIsCheckFilial, ""))
                {
                    FBlockReportParameterHistoryLine = ModelsManager.GetBlockReportParameterHistoryList(CheckedReportsParameterLine.ReportParameterID);
                    // Привязываем данные
                    gvBlokReportsParameterHistoryList.DataSource = FBlockReportParameterHistoryLine;
                    gvBlokReportsParameterHistoryList.DataBind();
                    Init_Button();
                }
                else lblReportError.Visible = true;
            }
            else lblReportError.Visible = true;

        }
        // Обработчик нажатий на кнопку ОТКЛОНИТЬ от имени ДИРЕКТОРА ФИЛИАЛА
        protected void ButtonUnCheckFilial_Click(Object sender, EventArgs e)
        {
            if (lblReportError.Visible) lblReportError.Visible = false;

            if (CheckedReportsParameterLine != null && CheckedReportsParameterLine.ReportParameterID > 0)
            {
                CheckedReportsParameterLine.SetReportIsUnCheckFilial();
                // Clears the filial flag and records it under the filial uncheck operation
                // constant.
                if (ModelsManager.UpdateOnlyFlagReportsParameter(Session, CheckedReportsParameterLine, LANNOFENConstants.lgReportIsUnCheckFilial, ""))
                {
                    FBlockReportParameterHistoryLine = ModelsManager.GetBlockReportParameterHistoryList(CheckedReportsParameterLine.ReportParameterID);
                    // Привязываем данные
                    gvBlokReportsParameterHistoryList.DataSource = FBlockReportParameterHistoryLine;
                    gvBlokReportsParameterHistoryList.DataBind();
                    Init_Button();
                }
                else lblReportError.Visible = true;
            }
            else lblReportError.Visible = true;
        }

        // Обработчик нажатий на кнопку ПРИЕМКИ ОТЧЕТА
        protected void ButtonCheckEconomic_Click(Object sender, EventArgs e)
        {
            String lSt = "";

            if (lblReportError.Visible) lblReportError.Visible = false;

            if (CheckedReportsParameterLine != null && CheckedReportsParameterLine.ReportParameterID > 0)
            {
                // Toggles the economic flag: a report not yet accepted is accepted and an accepted
                // one is rejected, and the operation constant follows the chosen branch.
                if (!CheckedReportsParameterLine.ReportIsCheckEconomic)
                {
                    CheckedReportsParameterLine.SetReportIsCheckEconomic();
                    lSt = LANNOFENConstants.lgReportIsCheckEconomic;
                }
                else
                {
                    CheckedReportsParameterLine.SetReportIsUnCheckEconomic();
                    lSt = LANNOFENConstants.lgReportIsUnCheckEconomic;
                }

                // On failure the history and buttons are left as they were and only the error
                // label is shown.
                if (ModelsManager.UpdateOnlyFlagReportsParameter(Session, CheckedReportsParameterLine, lSt, ""))
                {
                    FBlockReportParameterHistoryLine = ModelsManager.GetBlockReportParameterHistoryList(CheckedReportsParameterLine.ReportParameterID);
                    // Привязываем данные
                    gvBlokReportsParameterHistoryList.DataSource = FBlockReportParameterHistoryLine;
                    gvBlokReportsParameterHistoryList.DataBind();
                    Init_Button();
                }
                else lblReportError.Visible = true;
            }
            else lblReportError.Visible = true;
        }

        // Обработчик на выход
        protected void ButtonExit_Click(object sender, EventArgs e)
        {
            // Leaves for the report list; Response.Redirect ends this request, so nothing after it
            // runs.
            Response.Redirect(@"~/Pages/ReportsParameterList.aspx");
        }
        #endregion Обработчики событий
    }
}
