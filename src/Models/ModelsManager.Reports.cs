using LANNOFEN.Contents;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI;
using static LANNOFEN.Contents.LANNOFENConstants;

namespace LANNOFEN.Models
{
    /// <summary>
    /// ModelsManager - списки показателей в периоде, формулы, параметры отчетов, регионы отчета, ввод фактов, права по регионам
    /// </summary>
    public static partial class ModelsManager
    {
        #region Списки показателей в периоде (MetricListInPeriod)

        /// <summary>
        /// Все списки показателей по периодам
        /// </summary>
        public static List<MetricListInPeriodLine> GetMetricListInPeriodList()
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICLISTINPERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                return ReadMetricListInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Список показателей, действующий на дату, и более поздние
        /// </summary>
        public static List<MetricListInPeriodLine> GetMetricListInPeriodListByActualDate(DateTime AActualDate)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICLISTINPERIOD_BY_ACTUALDATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                return ReadMetricListInPeriodList(fCommand);
            }
        }

        private static List<MetricListInPeriodLine> ReadMetricListInPeriodList(SqlCommand ACommand)
        {
            List<MetricListInPeriodLine> fList = new List<MetricListInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new MetricListInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["MounthID"]), ReadReportsText(fReader, "MonthName"), Convert.ToInt32(fReader["YearID"]), ReadReportsText(fReader, "YearName"), fReader["DateIn"] != DBNull.Value ? (DateTime)fReader["DateIn"] : DateTime.Today, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Выбранный список показателей для страницы изменения
        /// </summary>
        public static void AddChangeMetricListInPeriodLineInSession(HttpSessionState ASession, MetricListInPeriodLine AMetricListInPeriodLine)
        {
            ASession[SESSION_CHANGE_METRICLISTINPERIOD_LINE] = AMetricListInPeriodLine;
        }

        public static MetricListInPeriodLine GetChangeMetricListInPeriodLineFromSession(HttpSessionState ASession)
        {
            return ASession[SESSION_CHANGE_METRICLISTINPERIOD_LINE] as MetricListInPeriodLine;
        }

        /// <summary>
        /// Показатели списка в периоде
        /// </summary>
        public static List<MetricIDInPeriodLine> GetMetricIDInPeriodByMetricListInPeriodID(int AMetricListInPeriodID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRIC_ID_IN_PERIOD_BY_METRICLISTPERIODID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@MetricListInPeriodID", AMetricListInPeriodID);
                return ReadMetricIDInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Показатели списка, действующего на дату
        /// </summary>
        public static List<MetricIDInPeriodLine> GetMetricIDInPeriodListByActualDate(DateTime AActualDate)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRIC_ID_IN_PERIOD_BY_ACTUALDATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                return ReadMetricIDInPeriodList(fCommand);
            }
        }

        private static List<MetricIDInPeriodLine> ReadMetricIDInPeriodList(SqlCommand ACommand)
        {
            List<MetricIDInPeriodLine> fList = new List<MetricIDInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new MetricIDInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["MetricListInPeriodID"]), Convert.ToInt32(fReader["MetricID"]), ReadReportsText(fReader, "MetricName"), ReadReportsText(fReader, "MetricSort"), ReadReportsText(fReader, "MetricCode"), ReadReportsText(fReader, "MetricScreenCode"), fReader["MetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["MetricFlag"]) : 0L, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Есть ли данные фактов за периоды позже указанного
        /// </summary>
        public static bool GetAlreadyExistFactDataLastPeriod(int AMonthID, int AYearID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.GET_ALREADY_EXIST_FACT_DATA_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@MonthID", AMonthID);
                fCommand.Parameters.AddWithValue("@YearID", AYearID);
                fConnection.Open();
                return Convert.ToInt32(fCommand.ExecuteScalar()) == 1;
            }
        }

        /// <summary>
        /// Добавление списка показателей в периоде с показателями и формулами (SqlException с IX_MetricListInPeriod уходит вызывающему)
        /// </summary>
        public static bool InsertMetricListInPeriod(MetricListInPeriodLine AMetricListInPeriod, List<MetricIDInPeriodLine> AMetricIDInPeriodList, List<MetricFunctionLine> AMetricFunctionList)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_METRICLISTINPERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@MounthID", AMetricListInPeriod.MounthID);
                fCommand.Parameters.AddWithValue("@YearID", AMetricListInPeriod.YearID);
                fCommand.Parameters.AddWithValue("@DateIn", AMetricListInPeriod.DateIn);
                fCommand.Parameters.AddWithValue("@Flag", AMetricListInPeriod.Flag);
                fConnection.Open();
                AMetricListInPeriod.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
                ExecuteMetricIDInPeriodList(fConnection, AMetricListInPeriod.ID, AMetricIDInPeriodList);
                foreach (MetricFunctionLine fLine in AMetricFunctionList)
                {
                    fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_METRICFUNCTIONINPERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                    fCommand.Parameters.AddWithValue("@MetricListInPeriodID", AMetricListInPeriod.ID);
                    fCommand.Parameters.AddWithValue("@CalcMetricID", fLine.CalcMetricID);
                    fCommand.Parameters.AddWithValue("@SumMetricID", fLine.SumMetricID);
                    fCommand.Parameters.AddWithValue("@DK", fLine.DK);
                    fCommand.ExecuteScalar();
                }
            }
            return AMetricListInPeriod.ID > 0;
        }

        /// <summary>
        /// Изменение списка показателей в периоде (SqlException с IX_MetricListInPeriod уходит вызывающему)
        /// </summary>
        public static bool UpdateMetricListInPeriodCheck(MetricListInPeriodLine AMetricListInPeriod, List<MetricIDInPeriodLine> AMetricIDInPeriodList)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.UPDATE_METRICLISTINPERIOD_BY_ID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ID", AMetricListInPeriod.ID);
                fCommand.Parameters.AddWithValue("@MounthID", AMetricListInPeriod.MounthID);
                fCommand.Parameters.AddWithValue("@YearID", AMetricListInPeriod.YearID);
                fCommand.Parameters.AddWithValue("@DateIn", AMetricListInPeriod.DateIn);
                fCommand.Parameters.AddWithValue("@Flag", AMetricListInPeriod.Flag);
                fConnection.Open();
                fCommand.ExecuteNonQuery();
                ExecuteMetricIDInPeriodList(fConnection, AMetricListInPeriod.ID, AMetricIDInPeriodList);
            }
            return true;
        }

        // Rows with an ID are updated, the others are added to the list AMetricListInPeriodID and get their new ID.
        private static void ExecuteMetricIDInPeriodList(SqlConnection AConnection, int AMetricListInPeriodID, List<MetricIDInPeriodLine> AMetricIDInPeriodList)
        {
            foreach (MetricIDInPeriodLine fLine in AMetricIDInPeriodList)
            {
                SqlCommand fCommand;
                if (fLine.ID > 0)
                {
                    fCommand = new SqlCommand { Connection = AConnection, CommandText = KROSQLs.UPDATE_METRIC_ID_IN_PERIOD_BY_ID_SP_NAME, CommandType = CommandType.StoredProcedure };
                    fCommand.Parameters.AddWithValue("@ID", fLine.ID);
                }
                else
                {
                    fLine.MetricListInPeriodID = AMetricListInPeriodID;
                    fCommand = new SqlCommand { Connection = AConnection, CommandText = KROSQLs.INSERT_METRIC_ID_IN_PERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                    fCommand.Parameters.AddWithValue("@MetricListInPeriodID", fLine.MetricListInPeriodID);
                    fCommand.Parameters.AddWithValue("@MetricID", fLine.MetricID);
                }
                fCommand.Parameters.AddWithValue("@Flag", fLine.Flag);
                if (fLine.ID > 0) fCommand.ExecuteNonQuery(); else fLine.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
            }
        }

        #endregion

        #region Формулы вычисляемых показателей (MetricFunctionInPeriod)

        /// <summary>
        /// Формулы списка показателей
        /// </summary>
        public static List<MetricFunctionLine> GetMetricFunctionListByMetricListInPeriodID(int AMetricListInPeriodID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICFUNCTIONLIST_BY_METRICLISTINPERIODID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@MetricListInPeriodID", AMetricListInPeriodID);
                return ReadMetricFunctionList(fCommand);
            }
        }

        /// <summary>
        /// Формулы списка показателей, по которому вводится отчет
        /// </summary>
        public static List<MetricFunctionLine> GetMetricFunctionListByReportParameterID(int AReportParameterID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICFUNCTIONLIST_BY_REPORTPARAMETERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                return ReadMetricFunctionList(fCommand);
            }
        }

        private static List<MetricFunctionLine> ReadMetricFunctionList(SqlCommand ACommand)
        {
            List<MetricFunctionLine> fList = new List<MetricFunctionLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new MetricFunctionLine(Convert.ToInt32(fReader["CalcMetricID"]), Convert.ToInt32(fReader["SumMetricID"]), Convert.ToInt32(fReader["DK"])));
            }
            return fList;
        }

        /// <summary>
        /// Состав формулы показателя в списке (строки формулы отмечены как включенные)
        /// </summary>
        public static List<MetricFunctionInPeriodLine> GetMetricFunctionInPeriodByMetricListInPeriodIDAndCalcMetricID(int AMetricListInPeriodID, int ACalcMetricID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICFUNCTIONINPERIOD_BY_METRICLISTPERIODID_AND_CALCMETRICID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@MetricListInPeriodID", AMetricListInPeriodID);
                fCommand.Parameters.AddWithValue("@CalcMetricID", ACalcMetricID);
                return ReadMetricFunctionInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Состав формулы показателя в последнем списке на дату, где она задана
        /// </summary>
        public static List<MetricFunctionInPeriodLine> GetMetricFunctionInPeriodListByActualDateAndCalcMetricID(DateTime AActualDate, int ACalcMetricID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICFUNCTIONINPERIOD_BY_ACTUALDATE_AND_CALCMETRICID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                fCommand.Parameters.AddWithValue("@CalcMetricID", ACalcMetricID);
                return ReadMetricFunctionInPeriodList(fCommand);
            }
        }

        private static List<MetricFunctionInPeriodLine> ReadMetricFunctionInPeriodList(SqlCommand ACommand)
        {
            List<MetricFunctionInPeriodLine> fList = new List<MetricFunctionInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new MetricFunctionInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["MetricListInPeriodID"]), Convert.ToInt32(fReader["CalcMetricID"]), fReader["CalcMetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["CalcMetricFlag"]) : 0L, Convert.ToInt32(fReader["SumMetricID"]), ReadReportsText(fReader, "SumMetricName"), ReadReportsText(fReader, "SumMetricSort"), ReadReportsText(fReader, "SumMetricCode"), ReadReportsText(fReader, "SumMetricScreenCode"), fReader["SumMetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["SumMetricFlag"]) : 0L, Convert.ToInt32(fReader["SumMetricDK"]), true));
            }
            return fList;
        }

        /// <summary>
        /// Сохранение формулы: включенные строки добавляются или меняют знак, выключенные удаляются
        /// (SqlException с IX_MetricFunctionInPeriod уходит вызывающему)
        /// </summary>
        public static bool UpdateMetricFunctionListInPeriodCheck(MetricFunctionInPeriodBaseLine AMetricFunctionInPeriodBase, List<MetricFunctionInPeriodLine> AMetricFunctionInPeriodList)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                fConnection.Open();
                foreach (MetricFunctionInPeriodLine fLine in AMetricFunctionInPeriodList)
                {
                    SqlCommand fCommand;
                    if (fLine.ID > 0)
                    {
                        fCommand = new SqlCommand { Connection = fConnection, CommandText = fLine.SumMetricIDCheckedInFunction ? KROSQLs.UPDATE_METRICFUNCTIONINPERIOD_BY_ID_SP_NAME : KROSQLs.DELETE_METRICFUNCTIONINPERIOD_BY_ID_SP_NAME, CommandType = CommandType.StoredProcedure };
                        fCommand.Parameters.AddWithValue("@ID", fLine.ID);
                        if (fLine.SumMetricIDCheckedInFunction) fCommand.Parameters.AddWithValue("@DK", fLine.SumMetricDK);
                        fCommand.ExecuteNonQuery();
                    }
                    else if (fLine.SumMetricIDCheckedInFunction)
                    {
                        fLine.MetricListInPeriodID = AMetricFunctionInPeriodBase.ID;
                        fLine.CalcMetricID = AMetricFunctionInPeriodBase.CalcMetricID;
                        fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_METRICFUNCTIONINPERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                        fCommand.Parameters.AddWithValue("@MetricListInPeriodID", fLine.MetricListInPeriodID);
                        fCommand.Parameters.AddWithValue("@CalcMetricID", fLine.CalcMetricID);
                        fCommand.Parameters.AddWithValue("@SumMetricID", fLine.SumMetricID);
                        fCommand.Parameters.AddWithValue("@DK", fLine.SumMetricDK);
                        fLine.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
                    }
                }
            }
            return true;
        }

        #endregion

        #region Параметры отчетов (ReportsParameter)

        /// <summary>
        /// Строки отчетов, видимые пользователю, без строк с выбранными отметками
        /// </summary>
        public static List<ReportsParameterLine> GetReportsParameterListByUserIDAndBlock(int AUserID, bool AWithOutEconomicBlock, bool AWithOutFilialBlock, bool AWithOutRegionBlock)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_REPORTS_PARAMETER_BYUSERIDANDBLOCK_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@UserID", AUserID);
                fCommand.Parameters.AddWithValue("@WithOutEconomicBlock", AWithOutEconomicBlock);
                fCommand.Parameters.AddWithValue("@WithOutFilialBlock", AWithOutFilialBlock);
                fCommand.Parameters.AddWithValue("@WithOutRegionBlock", AWithOutRegionBlock);
                return ReadReportsParameterList(fCommand);
            }
        }

        /// <summary>
        /// Строка отчета по ID (null, если ее нет)
        /// </summary>
        public static ReportsParameterLine GetOneReportParameterByID(int AReportParameterID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ONE_REPORTS_PARAMETER_BY_ID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                List<ReportsParameterLine> fList = ReadReportsParameterList(fCommand);
                return fList.Count > 0 ? fList[0] : null;
            }
        }

        private static List<ReportsParameterLine> ReadReportsParameterList(SqlCommand ACommand)
        {
            List<ReportsParameterLine> fList = new List<ReportsParameterLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new ReportsParameterLine(Convert.ToInt32(fReader["ReportParameterID"]), Convert.ToInt32(fReader["MonthID"]), ReadReportsText(fReader, "MonthName"), Convert.ToInt32(fReader["YearID"]), ReadReportsText(fReader, "YearName"), Convert.ToInt32(fReader["TypeID"]), ReadReportsText(fReader, "TypeReportName"), ReadReportsText(fReader, "ViewType"), Convert.ToInt32(fReader["DepartmentID"]), ReadReportsText(fReader, "DepartmentCode"), ReadReportsText(fReader, "DepartmentName"), ReadReportsText(fReader, "DepartmentCategory"), ReadReportsText(fReader, "DepartmentSort"), Convert.ToInt32(fReader["ContractorID"]), fReader["ReportFlag"] != DBNull.Value ? Convert.ToInt64(fReader["ReportFlag"]) : 0L, ReadReportsText(fReader, "Comment")));
            }
            return fList;
        }

        /// <summary>
        /// Добавление строки отчета (новый ID записывается в строку)
        /// </summary>
        public static bool InsertReportsParameter(ReportsParameterLine AReportsParameter)
        {
            return ExecuteReportsParameter(AReportsParameter, KROSQLs.INSERT_REPORTS_PARAMETER_SP_NAME);
        }

        /// <summary>
        /// Изменение строки отчета (отметки не меняются)
        /// </summary>
        public static bool UpdateReportsParameter(ReportsParameterLine AReportsParameter)
        {
            return ExecuteReportsParameter(AReportsParameter, KROSQLs.UPDATE_REPORTS_PARAMETER_SP_NAME);
        }

        private static bool ExecuteReportsParameter(ReportsParameterLine AReportsParameter, string ASPName)
        {
            try
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = ASPName, CommandType = CommandType.StoredProcedure };
                    if (AReportsParameter.ReportParameterID > 0) fCommand.Parameters.AddWithValue("@ReportParameterID", AReportsParameter.ReportParameterID);
                    else fCommand.Parameters.AddWithValue("@Flag", AReportsParameter.ReportFlag);
                    fCommand.Parameters.AddWithValue("@MonthID", AReportsParameter.MonthID);
                    fCommand.Parameters.AddWithValue("@YearID", AReportsParameter.YearID);
                    fCommand.Parameters.AddWithValue("@TypeID", AReportsParameter.TypeID);
                    fCommand.Parameters.AddWithValue("@DepartmentID", AReportsParameter.DepartmentID);
                    fCommand.Parameters.AddWithValue("@ContractorID", AReportsParameter.ContractorID);
                    fCommand.Parameters.AddWithValue("@Comment", (object)AReportsParameter.Comment ?? DBNull.Value);
                    fConnection.Open();
                    if (AReportsParameter.ReportParameterID > 0) fCommand.ExecuteNonQuery(); else AReportsParameter.SetReportParameterID(Convert.ToInt32(fCommand.ExecuteScalar()));
                }
            }
            catch (SqlException)
            {
                return false;
            }
            return AReportsParameter.ReportParameterID > 0;
        }

        /// <summary>
        /// Смена отметок отчета с записью в историю отметок и в журнал от имени пользователя сессии
        /// </summary>
        public static bool UpdateOnlyFlagReportsParameter(HttpSessionState ASession, ReportsParameterLine AReportsParameter, string AOperationDesription, string AComment)
        {
            bool fRez = false;
            int fUserID = LANNOFEN.Authentication.AuthenticationManager.GetAuthenticationUserModel(ASession).ID;
            try
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.UPDATE_ONLY_FLAG_REPORTS_PARAMETER_SP_NAME, CommandType = CommandType.StoredProcedure };
                    fCommand.Parameters.AddWithValue("@ReportParameterID", AReportsParameter.ReportParameterID);
                    fCommand.Parameters.AddWithValue("@Flag", AReportsParameter.ReportFlag);
                    fCommand.Parameters.AddWithValue("@UserID", fUserID);
                    fCommand.Parameters.AddWithValue("@OperationDesription", (object)AOperationDesription ?? DBNull.Value);
                    fCommand.Parameters.AddWithValue("@Comment", (object)AComment ?? DBNull.Value);
                    fConnection.Open();
                    fCommand.ExecuteNonQuery();
                    fRez = true;
                }
            }
            catch (SqlException)
            {
                fRez = false;
            }
            InsertLogOut(GetLogMessage(AOperationDesription + " | ReportParameterID = " + AReportsParameter.ReportParameterID.ToString(), fRez ? 6 : 2), 1, fUserID);
            return fRez;
        }

        /// <summary>
        /// История отметок отчета
        /// </summary>
        public static List<BlockReportParameterHistoryLine> GetBlockReportParameterHistoryList(int AReportParameterID)
        {
            List<BlockReportParameterHistoryLine> fList = new List<BlockReportParameterHistoryLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_BLOCKREPORTPARAMETERHISTORY_BY_REPORTPARAMETERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new BlockReportParameterHistoryLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["ReportParameterID"]), Convert.ToInt32(fReader["UserID"]), ReadReportsText(fReader, "UserFullName"), fReader["RoleID"] != DBNull.Value ? Convert.ToInt32(fReader["RoleID"]) : -1, ReadReportsText(fReader, "RoleName"), fReader["DepartmentID"] != DBNull.Value ? Convert.ToInt32(fReader["DepartmentID"]) : -1, ReadReportsText(fReader, "DepartmentName"), ReadReportsText(fReader, "OfficeName"), Convert.ToInt64(fReader["BlockValue"]), ReadReportsText(fReader, "OperationDesription"), ReadReportsText(fReader, "OperationData"), ReadReportsText(fReader, "Comment")));
                }
            }
            return fList;
        }

        /// <summary>
        /// Выбранная строка отчета для ввода данных (MetricsList)
        /// </summary>
        public static void AddChangeReportParameterLineInSession(HttpSessionState ASession, ReportsParameterLine AReportsParameter)
        {
            ASession[SESSION_CHANGE_REPORTPARAMETER_LINE] = AReportsParameter;
        }

        public static ReportsParameterLine GetChangeReportParameterLineFromSession(HttpSessionState ASession)
        {
            return ASession[SESSION_CHANGE_REPORTPARAMETER_LINE] as ReportsParameterLine;
        }

        /// <summary>
        /// Выбранная строка отчета для отметок (ChangeReportParameterBlock)
        /// </summary>
        public static void AddChangeReportParameterLineBlockInSession(HttpSessionState ASession, ReportsParameterLine AReportsParameter)
        {
            ASession[SESSION_CHANGE_REPORTPARAMETER_LINE_BLOCK] = AReportsParameter;
        }

        public static ReportsParameterLine GetChangeReportParameterLineBlockFromSession(HttpSessionState ASession)
        {
            return ASession[SESSION_CHANGE_REPORTPARAMETER_LINE_BLOCK] as ReportsParameterLine;
        }

        #endregion

        #region Регионы отчета и ввод фактов

        /// <summary>
        /// Регионы отчета с правами пользователя (RegionUserFlag); AOnlyWrite - только регионы с правом записи
        /// </summary>
        public static List<RegionLine> GetReportRegionList(int AReportParameterID, int AUserID, bool AOnlyWrite)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = AOnlyWrite ? KROSQLs.SELECT_ALL_REPORTREGION_ONLYWRITE_BY_REPORTPARAMETERID_AND_USERID_SP_NAME : KROSQLs.SELECT_ALL_REPORTREGION_BY_REPORTPARAMETERID_AND_USERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                fCommand.Parameters.AddWithValue("@UserID", AUserID);
                return ReadReportRegionList(fCommand, true);
            }
        }

        /// <summary>
        /// Регионы, подписанные дирекцией
        /// </summary>
        public static List<RegionLine> GetReportBlockRegionList(int AReportParameterID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_BLOCK_REGION_BY_REPORTPARAMETERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                return ReadReportRegionList(fCommand, false);
            }
        }

        /// <summary>
        /// Регионы отчета, еще не подписанные дирекцией
        /// </summary>
        public static List<RegionLine> GetReportUnBlockRegionList(int AReportParameterID)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_UN_BLOCK_REGION_BY_REPORTPARAMETERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                return ReadReportRegionList(fCommand, false);
            }
        }

        private static List<RegionLine> ReadReportRegionList(SqlCommand ACommand, bool AWithUserFlag)
        {
            List<RegionLine> fList = new List<RegionLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new RegionLine(Convert.ToInt32(fReader["ID"]), ReadReportsText(fReader, "RegionName"), ReadReportsText(fReader, "RegionCode"), ReadReportsText(fReader, "RegionSort"), AWithUserFlag && fReader["RegionUserFlag"] != DBNull.Value ? Convert.ToInt64(fReader["RegionUserFlag"]) : 0L));
            }
            return fList;
        }

        /// <summary>
        /// Показатели отчета со значениями фактов по выбранным регионам: части KROSQLs.DinamicSQLSelectFactSection*
        /// в порядке Select + (по региону) AddRegionSelect + From + (по региону) AddRegionLeftJoin + Where + Order
        /// </summary>
        public static List<DinamicMetricReportLine> GetMetricReportListFull(ReportsParameterLine AReportsParameter, List<RegionLine> ARegionList)
        {
            List<DinamicMetricReportLine> fList = new List<DinamicMetricReportLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandType = CommandType.Text };
                string fSelect = KROSQLs.DinamicSQLSelectFactSectionSelect;
                string fLeftJoin = string.Empty;
                foreach (RegionLine fRegion in ARegionList)
                {
                    // @Number names the region's columns and alias (Fact2, FactID2, ...); the region ID itself goes as the parameter @RegionID2.
                    string fNumber = fRegion.RegionID.ToString();
                    fSelect += KROSQLs.DinamicSQLSelectFactSectionAddRegionSelect.Replace("@Number", fNumber);
                    fLeftJoin += KROSQLs.DinamicSQLSelectFactSectionAddRegionLeftJoin.Replace("= @Number", "= @RegionID" + fNumber).Replace("@Number", fNumber);
                    fCommand.Parameters.AddWithValue("@RegionID" + fNumber, fRegion.RegionID);
                }
                fCommand.CommandText = fSelect + KROSQLs.DinamicSQLSelectFactSectionFrom + fLeftJoin + KROSQLs.DinamicSQLSelectFactSectionWhere + KROSQLs.DinamicSQLSelectFactSectionOrder;
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportsParameter.ReportParameterID);
                fCommand.Parameters.AddWithValue("@DepartmentID", AReportsParameter.DepartmentID);
                fCommand.Parameters.AddWithValue("@ContractorID", AReportsParameter.ContractorID);
                fCommand.Parameters.AddWithValue("@MonthID", AReportsParameter.MonthID);
                fCommand.Parameters.AddWithValue("@YearID", AReportsParameter.YearID);
                fCommand.Parameters.AddWithValue("@TypeID", AReportsParameter.TypeID);
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                    {
                        DinamicMetricReportLine fLine = new DinamicMetricReportLine(Convert.ToInt64(fReader["MetricID"]), ReadReportsText(fReader, "MetricName"), ReadReportsText(fReader, "MetricCode"), ReadReportsText(fReader, "MetricSort"), ReadReportsText(fReader, "MetricScreenCode"), fReader["MetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["MetricFlag"]) : 0L);
                        foreach (RegionLine fRegion in ARegionList)
                        {
                            string fNumber = fRegion.RegionID.ToString();
                            fLine.MetricRegionFactList.Add(new DinamicFactLine(fRegion.RegionID, fReader["FactID" + fNumber] != DBNull.Value ? Convert.ToInt64(fReader["FactID" + fNumber]) : (long?)null, ReadFactValue(fReader, "FactYearPlan" + fNumber), ReadFactValue(fReader, "FactCumulativePlan" + fNumber), ReadFactValue(fReader, "FactMade" + fNumber), 0L));
                        }
                        fList.Add(fLine);
                    }
                }
            }
            return fList;
        }

        private static double? ReadFactValue(SqlDataReader AReader, string AColumn)
        {
            return AReader[AColumn] != DBNull.Value ? Convert.ToDouble(AReader[AColumn]) : (double?)null;
        }

        private static string ReadReportsText(SqlDataReader AReader, string AColumn)
        {
            return AReader[AColumn] != DBNull.Value ? AReader[AColumn].ToString() : string.Empty;
        }

        #endregion

        #region Права пользователя по регионам (UsersBalanceCheck)

        /// <summary>
        /// Права пользователя по всем регионам (BalanceRegionID - ID записи прав, null без записи)
        /// </summary>
        public static List<UserBalanceCheckLine> GetUserBalanceCheckList(int AUserID)
        {
            List<UserBalanceCheckLine> fList = new List<UserBalanceCheckLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_USER_BALANCE_CHECK_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@UserID", AUserID);
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new UserBalanceCheckLine(Convert.ToInt32(fReader["RegionID"]), Convert.ToInt32(fReader["UserID"]), fReader["BalanceRegionID"] != DBNull.Value ? Convert.ToInt32(fReader["BalanceRegionID"]) : (int?)null, ReadReportsText(fReader, "BalanceRegionName"), ReadReportsText(fReader, "BalanceRegionCode"), ReadReportsText(fReader, "BalanceRegionSort"), Convert.ToInt64(fReader["Flag"])));
                }
            }
            return fList;
        }

        /// <summary>
        /// Добавление записи прав (новый ID записывается в BalanceRegionID)
        /// </summary>
        public static void InsertUserBalanceCheck(UserBalanceCheckLine AUserBalanceCheck)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_USER_BALANCE_CHECK_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@UserID", AUserBalanceCheck.UserID);
                fCommand.Parameters.AddWithValue("@RegionID", AUserBalanceCheck.RegionID);
                fCommand.Parameters.AddWithValue("@Flag", AUserBalanceCheck.Flag);
                fConnection.Open();
                AUserBalanceCheck.BalanceRegionID = Convert.ToInt32(fCommand.ExecuteScalar());
            }
        }

        /// <summary>
        /// Изменение записи прав с ID BalanceRegionID
        /// </summary>
        public static void UpdateUserBalanceCheck(UserBalanceCheckLine AUserBalanceCheck)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.UPDATE_USER_BALANCE_CHECK_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ID", AUserBalanceCheck.BalanceRegionID);
                fCommand.Parameters.AddWithValue("@Flag", AUserBalanceCheck.Flag);
                fConnection.Open();
                fCommand.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
