/*
 * Lets a user choose which metrics are summed into one calculated metric for a month and year, and
 * whether each one is subtracted. The period and calculated-metric record comes from the
 * ChangeMetricListInPeriod page on the first request and is kept in view state, so each later
 * postback reads it back from there. GetActualMetricIDInFunctionList merges the full metric list
 * with saved rows, or with rows in force at the period date, into one entry per metric, and that
 * list feeds the grid. Apply rebuilds the list, overlays the grid's checkbox values, saves through
 * ModelsManager, logs the outcome and transfers back to the list page. Undo and the generate
 * button rebuild the list and rebind the grid.
 */
using System;
using System.Collections.Generic;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;
using LANNOFEN.Models;
using System.Web.UI.WebControls;

namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeMetricFunction : System.Web.UI.Page
    {
        /// <summary>
        /// Full metric list, loaded once per request the first time it is needed. Like the other
        /// two list fields, it is not kept between postbacks, because the page object is recreated
        /// on each request.
        /// </summary>
        private List<MetricLine> FAllMetricList;
        /// <summary>
        /// Rows from the last database lookup in GetActualMetricIDInFunctionList, used only to
        /// match entries by SumMetricID.
        /// </summary>
        private List<MetricFunctionInPeriodLine> FOldMetricFunctionInPeriodList;
        /// <summary>
        /// Entries bound to the grid; on Apply, this is the list passed to the update call.
        /// </summary>
        private List<MetricFunctionInPeriodLine> FActualMetricFunctionInPeriodList;

        //Запись модели
        public MetricFunctionInPeriodBaseLine FChangeMetricFunctionInPeriodBase
        {
            // Kept in view state so the record survives postbacks, which means the stored type
            // must be serializable. The getter returns null until a value has been assigned.
            get { return (MetricFunctionInPeriodBaseLine)ViewState["CheckedMetricFunctionInPeriodBase"]; }
            set { ViewState["CheckedMetricFunctionInPeriodBase"] = value; }
        }

        /// <summary>
        /// Событие при загрузке формы
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. On a postback the grid restores itself from view
            // state, and rebinding here would discard the user's checkbox changes before the
            // button handlers read them.
            if (!Page.IsPostBack)
            {
                //Get instance of the source page.
                ChangeMetricListInPeriod lPage = PreviousPage;
                //Take the record from the source page if it exists
                if (lPage != null)
                {
                    // PreviousPage is null when the page is opened directly, and then the
                    // view-state record stays unset.
                    FChangeMetricFunctionInPeriodBase = lPage.FChangeMetricFunctionInPeriodBase;
                }

                InitFieldMetricFunctionInPeriod();
            }
        }

        /// <summary>
        /// Отображение страницы
        /// </summary>
        private void InitFieldMetricFunctionInPeriod()
        {
            // Guarantees a non-null record, so the label assignments and later ID checks never
            // dereference null.
            if (FChangeMetricFunctionInPeriodBase == null) FChangeMetricFunctionInPeriodBase = new MetricFunctionInPeriodBaseLine();

            //Отображение блока периода
            lblBaseMounthName.Text = FChangeMetricFunctionInPeriodBase.MounthName;
            lblBaseYearName.Text = FChangeMetricFunctionInPeriodBase.YearName;

            lblBaseCalcMetricScreenCode.Text = FChangeMetricFunctionInPeriodBase.CalcMetricScreenCode;
            lblBaseCalcMetricName.Text = FChangeMetricFunctionInPeriodBase.CalcMetricName;
            lblBaseCalcMetriCode.Text = FChangeMetricFunctionInPeriodBase.CalcMetricCode;

            // Built with AGetLastCheckedMetric set to false, so when no rows are saved every
            // metric starts unchecked.
            FActualMetricFunctionInPeriodList = GetActualMetricIDInFunctionList();

            gvMetricFunctionInPeriodCheckList.DataSource = FActualMetricFunctionInPeriodList;
            gvMetricFunctionInPeriodCheckList.DataBind();
        }

        
        /// <summary>
        /// Формирует список показателей по которым должен расчитываться показатель
        /// Если не возможно, то отдает список всех показателей
        /// </summary>
        private List<MetricFunctionInPeriodLine> GetActualMetricIDInFunctionList(bool AGetLastCheckedMetric = false)
        {
            DateTime lDropDate = DateTime.Today;
            List<MetricFunctionInPeriodLine> lNeedCheckedMetricFunctionList = new List<MetricFunctionInPeriodLine>();
            if (FAllMetricList == null) FAllMetricList = ModelsManager.GetMetricList(true);

            // A record without a positive ID yields an empty list. Apply then reports an error
            // because the grid has no rows.
            if (FChangeMetricFunctionInPeriodBase.ID > 0)
            {
                //Запрашиваем записи ранее установленных структур
                FOldMetricFunctionInPeriodList = ModelsManager.GetMetricFunctionInPeriodByMetricListInPeriodIDAndCalcMetricID(FChangeMetricFunctionInPeriodBase.ID, FChangeMetricFunctionInPeriodBase.CalcMetricID);

                MetricFunctionInPeriodLine lLineFunction;

                //Загружаем записи из ранее установленной стуктуры
                if (FOldMetricFunctionInPeriodList.Count > 0)
                {
                    // The result has one entry per metric, in FAllMetricList order. Saved rows
                    // whose SumMetricID is not in that list are dropped, and Find keeps only the
                    // first saved row for a repeated SumMetricID.
                    foreach (MetricLine lMetricLine in FAllMetricList)
                    {
                        lLineFunction = FOldMetricFunctionInPeriodList.Find(
                            x => x.SumMetricID == lMetricLine.MetricID
                            );

                        if (lLineFunction != null)
                        {
                            // Reuses the saved row object itself, so it keeps its stored ID and
                            // flags.
                            lNeedCheckedMetricFunctionList.Add(lLineFunction);
                        }
                        else
                        {
                            // A metric without a saved row gets a new entry with ID -1. Its last
                            // two arguments are 1 and false, where the copy branch below passes
                            // the matched row's SumMetricDK and true.
                            lNeedCheckedMetricFunctionList.Add(new MetricFunctionInPeriodLine(-1,
                                FChangeMetricFunctionInPeriodBase.ID, FChangeMetricFunctionInPeriodBase.CalcMetricID, FChangeMetricFunctionInPeriodBase.CalcMetricFlag,
                                lMetricLine.MetricID, lMetricLine.MetricName, lMetricLine.MetricSort, lMetricLine.MetricCode,
                                lMetricLine.MetricScreenCode, lMetricLine.Flag, 1, false)
                                );
                        }
                    }
                }
                else
                {
                    // With no saved rows, the lookup date is day 2 of the record's month and
                    // parsed year; for example, MounthID 3 gives 2 March. int.Parse throws on a
                    // non-numeric YearName, and a MounthID outside 1 to 12 makes the DateTime
                    // constructor throw.
                    lDropDate = new DateTime(int.Parse(FChangeMetricFunctionInPeriodBase.YearName), FChangeMetricFunctionInPeriodBase.MounthID, 2);
                    FOldMetricFunctionInPeriodList = ModelsManager.GetMetricFunctionInPeriodListByActualDateAndCalcMetricID(lDropDate, FChangeMetricFunctionInPeriodBase.CalcMetricID);

                    foreach (MetricLine lMetricLine in FAllMetricList)
                    {
                        lLineFunction = FOldMetricFunctionInPeriodList.Find(
                            x => x.SumMetricID == lMetricLine.MetricID
                            );

                        // Values are copied from the rows in force at that date only when the
                        // generate button asks for it. Otherwise matches are ignored and every
                        // metric gets the default entry. Copied entries still take ID -1.
                        if (lLineFunction != null && AGetLastCheckedMetric)
                        {
                            lNeedCheckedMetricFunctionList.Add(new MetricFunctionInPeriodLine(-1,
                                FChangeMetricFunctionInPeriodBase.ID, FChangeMetricFunctionInPeriodBase.CalcMetricID, FChangeMetricFunctionInPeriodBase.CalcMetricFlag,
                                lMetricLine.MetricID, lMetricLine.MetricName, lMetricLine.MetricSort, lMetricLine.MetricCode,
                                lMetricLine.MetricScreenCode, lMetricLine.Flag, 
                                lLineFunction.SumMetricDK, true)
                                ); 
                        }
                        else
                        {
                            lNeedCheckedMetricFunctionList.Add(new MetricFunctionInPeriodLine(-1,
                                FChangeMetricFunctionInPeriodBase.ID, FChangeMetricFunctionInPeriodBase.CalcMetricID, FChangeMetricFunctionInPeriodBase.CalcMetricFlag,
                                lMetricLine.MetricID, lMetricLine.MetricName, lMetricLine.MetricSort, lMetricLine.MetricCode,
                                lMetricLine.MetricScreenCode, lMetricLine.Flag, 1, false)
                                );
                        }

                    }
                }
            }

            return lNeedCheckedMetricFunctionList;
        }


        /// <summary>
        /// Отображает заголовок таблицы проверки расчета
        /// </summary>
        protected void gvMetricFunctionInPeriodCheckList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The extra row built here is inserted at index 0 of the grid's inner table, so it
            // sits above the header that the grid renders from its columns.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                //Создаем новую строку
                GridViewRow lRow = new GridViewRow(0, 0, DataControlRowType.Header,
                DataControlRowState.Normal);

                //Создаем ячейку
                TableHeaderCell lCell = new TableHeaderCell();
                //Настраиваем ее параметры
                lCell.Text = "№ п/п";
                // Integer widths convert to pixel units.
                lCell.Width = 50;
                lCell.RowSpan = 1;
                //Добавляем ячейку к строке
                lRow.Controls.Add(lCell);

                lCell = new TableHeaderCell();
                lCell.Text = "Наименование показателя";
                lCell.Width = 300;
                lCell.ColumnSpan = 1;
                lRow.Controls.Add(lCell);

                lCell = new TableHeaderCell();
                lCell.Text = "Код";
                lCell.Width = 100;
                lCell.ColumnSpan = 1;
                lRow.Controls.Add(lCell);

                lCell = new TableHeaderCell();
                lCell.Text = "Включен";
                lCell.Width = 90;
                lCell.ColumnSpan = 1;
                lRow.Controls.Add(lCell);

                lCell = new TableHeaderCell();
                lCell.Text = "Вычитаемый";
                lCell.Width = 90;
                lCell.ColumnSpan = 1;
                lRow.Controls.Add(lCell);

                lRow.CssClass = "ssHeaderSecond";

                //Добавляем строку к таблице
                gvMetricFunctionInPeriodCheckList.Controls[0].Controls.AddAt(0, lRow);
            }
        }

        /// <summary>
        /// Отмена
        /// </summary>
        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Returns to the list page without saving, so unsaved grid changes are discarded.
            Server.Transfer("~/Pages/Directorys/ChangeMetricListInPeriod.aspx");
        }

        /// <summary>
        /// Сохранить
        /// </summary>
        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            bool lIsOk = true;
            lblExecuteError.Visible = false;

            //Установка начальных параметров.
            if ((FChangeMetricFunctionInPeriodBase.ID > 0) && (FChangeMetricFunctionInPeriodBase.CalcMetricID > 0))
            {
                // Page fields start empty on each request, so on this postback the list is rebuilt
                // from the database. The loop below then overwrites its checked and negative flags
                // with the values posted from the grid.
                if (FActualMetricFunctionInPeriodList == null) FActualMetricFunctionInPeriodList = GetActualMetricIDInFunctionList();

                //Существует таблица проверки, установка всех значений из таблицы проверки если она не пустая т.е. есть записи
                if ((gvMetricFunctionInPeriodCheckList != null) && (gvMetricFunctionInPeriodCheckList.Rows.Count > 0))
                {
                    Boolean lIsSUMMetricChecked, lIsDK;
                    CheckBox cbCheckMetric, cbMetricDK;
                    Label lblMetricID;
                    MetricFunctionInPeriodLine lMetricFunctionInPeriodLine;
                    int lSumMetricID = 0;

                    foreach (GridViewRow lGridViewRow in gvMetricFunctionInPeriodCheckList.Rows)
                    {
                        if (lGridViewRow.RowType == DataControlRowType.DataRow)
                        {
                            lSumMetricID = 0;
                            lIsSUMMetricChecked = false;
                            lIsDK = false;
                            lblMetricID = null;
                            cbCheckMetric = null;
                            cbMetricDK = null;
                            lMetricFunctionInPeriodLine = null;
                            
                            try
                            {
                                lblMetricID = (Label)lGridViewRow.FindControl("lblMetricID");
                                // A missing or empty label gives -1 as the lookup key.
                                if ((lblMetricID != null) && (lblMetricID.Text.Length > 0)) lSumMetricID = int.Parse(lblMetricID.Text);
                                else lSumMetricID = -1;

                                cbCheckMetric = (CheckBox)lGridViewRow.FindControl("cbCheckMetric");
                                if ((cbCheckMetric != null) && cbCheckMetric.Checked) lIsSUMMetricChecked = true;

                                cbMetricDK = (CheckBox)lGridViewRow.FindControl("cbMetricDK");
                                if ((cbMetricDK != null) && cbMetricDK.Checked) lIsDK = true;


                                lMetricFunctionInPeriodLine = FActualMetricFunctionInPeriodList.Find(
                                    x => x.SumMetricID == lSumMetricID
                                    );

                                // If no entry matches, Find returns null and the exception here is
                                // swallowed by the empty catch, as is a failing int.Parse above.
                                // That row is skipped, and its entry keeps the values it was
                                // rebuilt with.
                                lMetricFunctionInPeriodLine.SumMetricIDCheckedInFunction = lIsSUMMetricChecked;
                                lMetricFunctionInPeriodLine.SetSumMetricIDIsNegative(lIsDK);
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    lIsOk = false;
                }
            }
            else
            {
                lIsOk = false;
            }

            if (lIsOk)
            {
                // Reset so that only a true result from the update counts as success.
                lIsOk = false;
                try
                {
                    lIsOk = ModelsManager.UpdateMetricFunctionListInPeriodCheck(FChangeMetricFunctionInPeriodBase, FActualMetricFunctionInPeriodList);
                    if (!lIsOk) lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                }
                catch (Exception Ex)
                {
                    // An exception whose message contains the index-error marker gets its own user
                    // message. Any other exception gets the generic update error.
                    if (Ex.Message.IndexOf(LANNOFENConstants.fndExcpMetricFunctionInPeriodIndexError) > -1) lblExecuteError.Text = LANNOFENConstants.msgMetricFunctionInPeriodIndexError;
                    else lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                }

                if (lIsOk)
                {
                    // Success and failure write the same log text and differ only in message type.
                    ModelsManager.InsertLogOut(
                        ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertMetricFunctionInPeriod + " | "
                        + FChangeMetricFunctionInPeriodBase.MounthName + " | " + FChangeMetricFunctionInPeriodBase.YearName + " | "
                        + FChangeMetricFunctionInPeriodBase.CalcMetricID, (int)TypeMessage_Log.Information),
                        1, AuthenticationManager.GetAuthenticationUserModel(Session).ID
                       );

                    // Returns to the list page only after the log entry has been written.
                    Server.Transfer("~/Pages/Directorys/ChangeMetricListInPeriod.aspx");
                }
                else
                {
                    ModelsManager.InsertLogOut(
                        ModelsManager.GetLogMessage(LANNOFENConstants.lgInsertMetricFunctionInPeriod + " | "
                        + FChangeMetricFunctionInPeriodBase.MounthName + " | " + FChangeMetricFunctionInPeriodBase.YearName + " | "
                        + FChangeMetricFunctionInPeriodBase.CalcMetricID, (int)TypeMessage_Log.Error),
                        1, AuthenticationManager.GetAuthenticationUserModel(Session).ID
                       );

                    // Shows the text set either by the failed update or by the catch above.
                    lblExecuteError.Visible = true;
                }
            }
            else
            {
                // Reached when the record lacks a positive ID or calculated-metric ID, or when the
                // grid has no rows.
                lblExecuteError.Text = LANNOFENConstants.msgUserUpdateError;
                lblExecuteError.Visible = true;
            }
        }

        /// <summary>
        /// Отмена всех изменений
        /// </summary>
        protected void ButtonUndo_Click(object sender, EventArgs e)
        {
            // Rebuilds from the database with AGetLastCheckedMetric set to false, which discards
            // unsaved checkbox edits.
            InitFieldMetricFunctionInPeriod();
        }


        /// <summary>
        /// Сгенерировать показатели из последней проверенной структуры
        /// </summary>
        protected void btnGenLastMetric_Click(object sender, EventArgs e)
        {
            // Passing true changes the result only when no rows are saved for this record. In that
            // case, metrics in force at the period date come back checked, with their stored
            // SumMetricDK. Nothing is saved until Apply.
            FActualMetricFunctionInPeriodList = GetActualMetricIDInFunctionList(true);
            gvMetricFunctionInPeriodCheckList.DataSource = FActualMetricFunctionInPeriodList;
            gvMetricFunctionInPeriodCheckList.DataBind();
        }
        /// <summary>
        /// Hides the base property with a typed cast. The cast throws if the previous page is a
        /// different page type, and the value is null when there was no cross-page post or
        /// transfer.
        /// </summary>
        public new ChangeMetricListInPeriod PreviousPage
        {
            get
            {
                //Get a reference to the Source Page
                return (ChangeMetricListInPeriod)base.PreviousPage;
            }
        }
    }
}
