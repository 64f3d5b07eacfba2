/*
 * Holds, as public static strings, the names of stored procedures and the text of inline SQL
 * queries that the data layer runs, grouped by area: reference data, metrics, departments and
 * regions in a period, the logout log, report parameters, user rights, users, lookup lists and
 * fact entry. A field that holds only a procedure name must be run as a stored procedure. The
 * inline queries expect @-parameters bound by the caller. The fact-entry fragments are not
 * complete statements and must be joined in SQL clause order. Nothing here opens a connection or
 * runs a query.
 */
using System.Linq;

namespace LANNOFEN.Contents
{
    /// <summary>
    /// Every member is a static string that is neither const nor readonly, so any code in the
    /// process can reassign one, and every later caller sees the new text.
    /// </summary>
    public static class KROSQLs
    {
        #region Запросы ссылочных данных

        // Выбираем сразу все записи для всех отделов
        public static string GET_DEPARTMENTLIST_BY_USERID_MONTHID_YEARID_SP_NAME = "GetDepListWithAllRegionDirectionInPeriodForRKCUReportByUserIDMonthIDYearID";
        // Выбираем ВСЕ просто филиалы с включением поля указывающего запретный филиал или нет
        public static string SELECT_ALL_REPORTREGION_BY_REPORTPARAMETERID_AND_USERID_SP_NAME = "SelectAllReportRegionByReportParameterAndUserID";
        // Выбираем только для редактки
        public static string SELECT_ALL_REPORTREGION_ONLYWRITE_BY_REPORTPARAMETERID_AND_USERID_SP_NAME = @"[SelectAllReportRegionOnlyWritePermishionByReportParameterAndUserID]";
        // Выбираем только для возможных департаментов
        public static string SELECT_ALL_REPORTREGION_ONLYREGIONPERMISHION_BY_REPORTPARAMETERID_AND_USERID_SP_NAME = @"SelectAllReportRegionOnlyRegionPermishionByReportParameterAndUserID";

        /// <summary>
        /// The block list and the unblock list for one report parameter come from two separate
        /// procedures. The square brackets are T-SQL delimiters and do not change which procedure
        /// runs.
        /// </summary>
        public static string SELECT_ALL_BLOCK_REGION_BY_REPORTPARAMETERID_SP_NAME = "[SelectAllBlockRegionByReportParameterID]";

        public static string SELECT_ALL_UN_BLOCK_REGION_BY_REPORTPARAMETERID_SP_NAME = "[SelectAllUnBlockRegionByReportParameterID]";

        #endregion

        #region Запросы для расчитанных метрик

        /// <summary>
        /// Metric functions are looked up by metric list period or by report parameter. Per
        /// calculated metric, they are looked up by period ID or by actual date.
        /// </summary>
        public static string SELECT_ALL_METRICFUNCTIONLIST_BY_METRICLISTINPERIODID_SP_NAME = "SelectAllMetricFunctionListByMetricLIstInPeriodID";
        public static string SELECT_ALL_METRICFUNCTIONLIST_BY_REPORTPARAMETERID_SP_NAME = "SelectAllMetricFunctionListByReportParameterID";
        public static string SELECT_ALL_METRICFUNCTIONINPERIOD_BY_METRICLISTPERIODID_AND_CALCMETRICID_SP_NAME = "SelectAllMetricFunctionInPeriodByMetricListInPeriodIDAndCalcMetricID";
        public static string SELECT_ALL_METRICFUNCTIONINPERIOD_BY_ACTUALDATE_AND_CALCMETRICID_SP_NAME = "SelectAllMetricFunctionInPeriodByActualDateAndCalcMetricID";
        public static string INSERT_METRICFUNCTIONINPERIOD_SP_NAME = "InsertMetricFunctionInPeriod";
        public static string UPDATE_METRICFUNCTIONINPERIOD_BY_ID_SP_NAME = "UpdateMetricFunctionInPeriodByID";
        public static string CLEAR_METRICFUNCTIONINPERIOD_BY_METRICLISTPERIODID_SP_NAME = "ClearMetricFunctionInPeriodByMetricListInPeriodID";
        public static string CLEAR_METRICFUNCTIONINPERIOD_BY_METRICLISTPERIODID_AND_CALCMETRICID_SP_NAME = "ClearMetricFunctionInPeriodByMetricListInPeriodIDAndCalculatedMetricID";
        public static string DELETE_METRICFUNCTIONINPERIOD_BY_ID_SP_NAME = "DeleteMetricFunctionInPeriodByID";
        public static string GET_ALREADY_EXIST_FACT_DATA_SP_NAME = "GetAlreadyExistFactDataInNextPeriod";

        #endregion

        #region Запросы показателей
        /// <summary>
        /// Metric IDs of a period can be fetched by the period list ID or by actual date. The
        /// variant keyed by report parameter returns only the checked ones.
        /// </summary>
        public static string SELECT_ALL_METRIC_ID_IN_PERIOD_BY_METRICLISTPERIODID_SP_NAME = "SelectAllMetricIDInPeriodByMetricListInPeriodID";
        public static string SELECT_ALL_METRIC_ID_IN_PERIOD_BY_ACTUALDATE_SP_NAME = "SelectAllMetricIDInPeriodByActualDate";
        public static string SELECT_ALL_ONLYCHECKEDMETRICIDINPERIOD_BY_REPORTPARAMETERID_SP_NAME = "SelectAllOnlyCheckedMetricIDInPeriodByReportParameterID";
        public static string INSERT_METRIC_ID_IN_PERIOD_SP_NAME = "InsertMetricIDInPeriod";
        public static string UPDATE_METRIC_ID_IN_PERIOD_BY_ID_SP_NAME = "UpdateMetricIDInPeriodByID";

        public static string SELECT_ALL_METRICLISTINPERIOD_SP_NAME = "SelectAllMetricListInPeriod";
        public static string SELECT_ALL_METRICLISTINPERIOD_BY_ACTUALDATE_SP_NAME = "SelectAllMetricListInPeriodByActualDate";
        public static string INSERT_METRICLISTINPERIOD_SP_NAME = "InsertMetricListInPeriod";
        public static string UPDATE_METRICLISTINPERIOD_BY_ID_SP_NAME = "UpdateMetricListInPeriodByID";

        public static string SELECT_ALL_METRIC_SP_NAME = "SelectAllMetric";
        public static string SELECT_ALL_METRIC_WITHOUT_CALC_AND_TEXT_SP_NAME = "SelectAllMetricWithOutCalcAndText";
        public static string INSERT_METRIC_SP_NAME = "InsertMetric";
        public static string UPDATE_METRIC_BY_ID_SP_NAME = "UpdateMetricByID";

        #endregion

        #region Запросы для подразделений


        #region для подразделений в определенном периоде

        public static string SELECT_ALL_DEPARTMENT_ID_IN_PERIOD_BY_DEPLISTPERIODID_SP_NAME = "SelectAllDepartmentIDInPeriodByDepListInPeriodID";
        public static string SELECT_ALL_DEPARTMENT_ID_IN_PERIOD_BY_ACTUALDATE_SP_NAME = "SelectAllDepartmentIDInPeriodByActualDate";
        public static string INSERT_DEPARTMENT_ID_IN_PERIOD_SP_NAME = "InsertDepartmentIDInPeriod";
        public static string UPDATE_DEPARTMENT_ID_IN_PERIOD_BY_ID_SP_NAME = "UpdateDepartmentIDInPeriodByID";

        /// <summary>
        /// Region directions are keyed by DepPerInclRegID, optionally narrowed by region ID, or
        /// looked up by actual date and department ID.
        /// </summary>
        public static string SELECT_ALL_REGION_DIRECTION_IN_PERIOD_BY_DEPPERINCLID_SP_NAME = "SelectAllRegionDirectionsInPeriodByDepPerInclRegID";
        public static string SELECT_ALL_REGION_DIRECTION_IN_PERIOD_BY_DEPPERINCLID_AND_REGIONID_SP_NAME = "SelectAllRegionDirectionsInPeriodByDepPerInclRegIDAndRegionID";
        public static string SELECT_ALL_REGION_DIRECTION_IN_PERIOD_BY_ACTUALDATE_AND_DEPARTAMENTID_SP_NAME = "SelectAllRegionDirectionsInPeriodByActualDateAndDepartmentID";
        public static string INSERT_REGION_DIRECTION_IN_PERIOD_SP_NAME = "InsertRegionDirectionsInPeriod";
        public static string UPDATE_REGION_DIRECTION_IN_PERIOD_BY_ID_SP_NAME = "UpdateRegionDirectionsInPeriodByID";

        public static string SELECT_ALL_DEPLISTINPERIOD_SP_NAME = "SelectAllDepListInPeriod";
        public static string SELECT_ALL_DEPLISTINPERIOD_BY_ACTUALDATE_SP_NAME = "SelectAllDepListInPeriodByActualDate";
        public static string INSERT_DEPLISTINPERIOD_SP_NAME = "InsertDepListInPeriod";
        public static string UPDATE_DEPLISTINPERIOD_BY_ID_SP_NAME = "UpdateDepListInPeriodByID";

        public static string SELECT_ALL_DEPARTMENT_PERIOD_INCLUDE_REGION_SP_NAME = "SelectAllDepPeriodIncludeRegion";
        public static string SELECT_ALL_DEPARTMENT_PERIOD_INCLUDE_REGION_BY_DEPARTMENT_ID_SP_NAME = "SelectAllDepPeriodIncludeRegionByDepartmentID";
        public static string SELECT_ALL_DEPARTMENT_PERIOD_INCLUDE_REGION_BY_ACTUALDATE_SP_NAME = "SelectAllDepPeriodIncludeRegionByActualDate";
        public static string INSERT_DEPARTMENT_PERIOD_INCLUDE_REGION_SP_NAME = "InsertDepPeriodIncludeRegion";
        public static string UPDATE_DEPARTMENT_PERIOD_INCLUDE_REGION_BY_ID_SP_NAME = "UpdateDepPeriodIncludeRegionByID";

        #endregion

        /// <summary>
        /// Departments and regions have only insert and update procedures here. Their full lists
        /// are read through SelectAllDepartmentsSQL and SelectAllRegionSQL below.
        /// </summary>
        public static string INSERT_DEPARTMENT_SP_NAME = "InsertDepartment";
        public static string UPDATE_DEPARTMENT_SP_NAME = "UpdateDepartmentByID";

        #endregion



        #region Запросы для регионов
        public static string INSERT_REGION_SP_NAME = "InsertRegion";
        public static string UPDATE_REGION_SP_NAME = "UpdateRegionByID";
        #endregion

        #region Запросы для лога выхода

        public static string SELECT_ANY_LOG_MESSAGE_BY_DATE_SP_NAME = "SelectAllLogOuts";
        public static string INSERT_LOGUOT_SP_NAME = "InsertLogOut";
        public static string CLEAR_LOGOUT_SP_NAME = "ClearLogOut";


        #endregion

        #region Параметры отчета

        /// <summary>
        /// Report parameters can be read all at once, filtered by user ID and block, or one by ID.
        /// UPDATE_ONLY_FLAG names a separate procedure from the full update.
        /// </summary>
        public static string SELECT_ALL_REPORTS_PARAMETER_SP_NAME = "SelectAllReportsParameter";
        public static string SELECT_ALL_REPORTS_PARAMETER_BYUSERIDANDBLOCK_SP_NAME = "SelectAllReportsParameterByUserIDAndBlock";
        public static string SELECT_ONE_REPORTS_PARAMETER_BY_ID_SP_NAME = "SelectOnlyOneReportParameterByID";
        public static string SELECT_ALL_BLOCKREPORTPARAMETERHISTORY_BY_REPORTPARAMETERID_SP_NAME = "SelectAllBlockReportParameterHistoryByReportParameterID";
        public static string INSERT_REPORTS_PARAMETER_SP_NAME = "InsertReportsParameter";
        public static string UPDATE_REPORTS_PARAMETER_SP_NAME = "UpdateReportsParameterByID";
        public static string UPDATE_ONLY_FLAG_REPORTS_PARAMETER_SP_NAME = "UpdateOnlyFlagReportsParameterByID";


        #endregion

        #region Запросы для установки прав пользователя

        /// <summary>
        /// Two parallel sets of rights procedures (balance check and artist check) each have a
        /// select, an insert and an update by ID. Neither set has a delete.
        /// </summary>
        public static string SELECT_USER_BALANCE_CHECK_SP_NAME = "SelectUserBalanceCheck";
        public static string INSERT_USER_BALANCE_CHECK_SP_NAME = "InsertUsersBalanceCheck";
        public static string UPDATE_USER_BALANCE_CHECK_SP_NAME = "UpdateUsersBalanceCheckByID";

        public static string SELECT_USER_ARTIST_CHECK_SP_NAME = "SelectUserArtistCheck";
        public static string INSERT_USER_ARTIST_CHECK_SP_NAME = "InsertUsersArtistCheck";
        public static string UPDATE_USER_ARTIST_CHECK_SP_NAME = "UpdateUsersArtistCheckByID";
        #endregion

        #region Запросы для управления пользователями
        public static string SELECT_USERS_SP_NAME = "SelectAllUsers";
        public static string SELECT_MANAGER_USERS_SP_NAME = "SelectAllManagerUser";

        public static string SELECT_ONLY_ONE_USER_SP_NAME = "SelectOnlyOneUser";

        public static string DELETE_USER_SP_NAME = "DeleteUserByID";
        public static string NOT_DELETE_USER_QUERY = "UPDATE Users SET IsDeleted = 0 WHERE UserID = @UserID";


        /// <summary>
        /// User insert and update each come in two procedures, one taking an integer foreign key
        /// and one a string. The caller picks the one that matches the key it holds.
        /// </summary>
        public static string INSERT_USER_INTEGER_FORENT_KEY = "InsertUserByIntegerForentKey";
        public static string INSERT_USER_STRING_FORENT_KEY = "InsertUserByStringForentKey";

        public static string UPDATE_USER_INTEGER_FORENT_KEY = "UpdateUserByIntegerForentKey";
        public static string UPDATE_USER_STRING_FORENT_KEY = "UpdateUserByStringForentKey";

        public static string CHANGE_USER_PASSWORD = "ChangeUserPassword";



        #endregion

        #region Общие запросы

        /// <summary>
        /// Every query here names the LANNOFEN database explicitly. They only work on a server where
        /// that database exists under that exact name.
        /// </summary>
        public static string SelectAllFarmSQL = "SELECT [ID] ,[FarmName] ,[FarmSort] FROM [LANNOFEN].[dbo].[Farm] ORDER BY [FarmSort]";
        /// <summary>
        /// This query differs from SelectAllFarmSQL only in its descending sort, as do the other
        /// *Desc variants below from their pairs.
        /// </summary>
        public static string SelectAllFarmSQLDesc = "SELECT [ID] ,[FarmName] ,[FarmSort] FROM [LANNOFEN].[dbo].[Farm] ORDER BY [FarmSort] DESC";
        public static string SelectAllMetricCategorySQL = "SELECT [ID] ,[MetricCategoryName] FROM [LANNOFEN].[dbo].[MetricCategorys] ORDER BY [MetricCategoryName]";
        public static string SelectAllMetricCategorySQLDesc = "SELECT [ID] ,[MetricCategoryName] FROM [LANNOFEN].[dbo].[MetricCategorys] ORDER BY [MetricCategoryName] DESC";
        /// <summary>
        /// TOP 1000 with no ORDER BY returns at most 1000 rows, and the query does not fix their
        /// order.
        /// </summary>
        public static string SelectAllTypesSQL = "SELECT TOP 1000 [ID] ,[ViewType] ,[ReportName] FROM [LANNOFEN].[dbo].[ViewType] ";
        public static string SelectAllDepartmentsSQL = "SELECT [ID] ,[DepartmentName] ,[DepartmentSort] ,[DepartmentCode] ,[DepartmentCategory] FROM [LANNOFEN].[dbo].[Department] ORDER BY [DepartmentSort]";
        public static string SelectAllYearsSQL = "SELECT [ID] ,[YearName] FROM [LANNOFEN].[dbo].[YearName] ORDER BY [YearName]";
        public static string SelectAllYearsSQLDesc = "SELECT [ID] ,[YearName] FROM [LANNOFEN].[dbo].[YearName] ORDER BY [YearName] DESC";
        public static string SelectAllMounthsSQL = "SELECT [ID] ,[MonthName] FROM [LANNOFEN].[dbo].[MonthName] ORDER BY [ID]";
        /// <summary>
        /// The roles queries use [dbo] with no database name, so they run against whatever database
        /// the connection opens in.
        /// </summary>
        public static string SelectAllRolesSQL = "SELECT [RoleID] ,[RoleName] ,[Flag] FROM [dbo].[Roles] ORDER BY [RoleName]";
        /// <summary>
        /// Only a role whose name equals 'Admin' under the column's collation is filtered out.
        /// </summary>
        public static string SelectRolesWithoutAdminSQL = "SELECT [RoleID] ,[RoleName] ,[Flag] FROM [dbo].[Roles] WHERE [RoleName] <> 'Admin' ORDER BY [RoleName]";
        /// <summary>
        /// Region ID 1 is always excluded from this list.
        /// </summary>
        public static string SelectAllRegionSQL = "SELECT [ID] ,[RegionName] ,[RegionCode] ,[RegionSort] FROM [LANNOFEN].[dbo].[Region] WHERE [LANNOFEN].[dbo].[Region].[ID] <> 1 ORDER BY [RegionSort] ";
        #endregion

        #region Запросы для ввода данных

        #region Динамический (составной) запрос для вывода данных для ввода в фактах


        #region Составная часть для вывода секции вывода значений факта для отдела по региону формата 23 апреля
        /// <summary>
        /// This is the start of the fact-entry statement. Build it in this order: this SELECT, the
        /// region column fragment once per region, the FROM fragment, the region LEFT JOIN once per
        /// region, then WHERE and ORDER BY. Each fragment ends in a space, so plain concatenation
        /// keeps tokens apart. T2.Flag is renamed MetricFlag so it does not clash with T1.Flag.
        /// </summary>
        public static string DinamicSQLSelectFactSectionSelect =
	    @"SELECT T1.[MetricID] " +
               ",T2.[MetricName] " +
               ",T2.[MetricScreenCode] " +
               ",T2.[MetricCode] " +
               ",T2.[MetricSort] " +
               ",T2.[FarmID] " +
               ",T2.[Flag] AS MetricFlag " +
               ",T1.[Flag] ";

        /// <summary>
        /// The LEFT JOIN keeps each MetricIDInPeriod row even when no Metrics row matches; its
        /// metric columns are then NULL.
        /// </summary>
        public static string DinamicSQLSelectFactSectionFrom =
	   @"FROM [LANNOFEN].[dbo].[MetricIDInPeriod] as T1 " +
             "LEFT JOIN [LANNOFEN].[dbo].[Metrics] AS T2 on T1.[MetricID] = T2.ID ";

        /// <summary>
        /// The subquery picks the latest metric list period, ordered by year then month descending,
        /// that has at least one MetricIDInPeriod row and whose first day is on or before day 2 of
        /// the report parameter's month. Only that period's metrics with Flag bit 1 set are kept.
        /// Example: for a report in month 4, periods in months 1 and 4 of that year qualify and
        /// month 4 wins, while a month 5 period is skipped. If no period qualifies, the comparison
        /// is against NULL and no rows return.
        /// </summary>
        public static string DinamicSQLSelectFactSectionWhere =
	   @"WHERE (T1.[MetricListInPeriodID] = " +
             "(SELECT TOP 1  " +
             "T1.[ID] " +
             "FROM [LANNOFEN].[dbo].[MetricListInPeriod] AS T1 " +
             "LEFT JOIN [LANNOFEN].[dbo].[MonthName] AS T3 on T1.MounthID = T3.ID " +
             "LEFT JOIN [LANNOFEN].[dbo].[YearName] AS T4 on T1.YearID = T4.ID " +
	     "LEFT JOIN (select T6.MetricListInPeriodID, Count (T6.ID) AS MetricCount from [LANNOFEN].[dbo].[MetricIDInPeriod] T6 group by T6.MetricListInPeriodID) AS T5 on ((T1.ID = T5.MetricListInPeriodID) and (T5.MetricCount >0)) " +
             "where (DATEFROMPARTS(T4.[YearName],T3.[ID],1) <= ( SELECT TOP 1 DATEFROMPARTS(T31.[YearName],T30.[MonthID],2) FROM [LANNOFEN].[dbo].[ReportsParameter] AS T30 LEFT JOIN [LANNOFEN].[dbo].[YearName] AS T31 ON T30.[YearID] = T31.[ID] WHERE T30.[ID] = @ReportParameterID)) and (T5.MetricCount >0) Order by T4.[YearName] desc, T3.[ID] desc)) AND (T1.[Flag] & 1 = 1) ";

        /// <summary>
        /// This fragment must come last. In SQL Server's ascending order, rows with NULL MetricSort
        /// (no Metrics match) come first.
        /// </summary>
        public static string DinamicSQLSelectFactSectionOrder = "ORDER BY T2.[MetricSort] ";
        #endregion

        #region Составная часть с присоединением данных фактов для регионов по номеру для вывода данных
        public static string DinamicSQLSelectFactSectionAddRegionSelect =
	   @",Fact@Number.[ID] as FactID@Number " +
            ",Fact@Number.[YearPlan] as FactYearPlan@Number " +
            ",Fact@Number.[CumulativePlan] as FactCumulativePlan@Number " +
            ",Fact@Number.[Made] as FactMade@Number ";

        public static string DinamicSQLSelectFactSectionAddRegionLeftJoin =
	   @"left join (SELECT " +
                "[LANNOFEN].[dbo].[Fact].[ID] " +
                ",[LANNOFEN].[dbo].[Fact].[RegionID] " +
                ",[LANNOFEN].[dbo].[Fact].[MetricID] " +
                ",[LANNOFEN].[dbo].[Fact].[DepartmentID] " +
                ",[LANNOFEN].[dbo].[Fact].[ContractorID] " +
                ",[LANNOFEN].[dbo].[Fact].[MonthID] " +
                ",[LANNOFEN].[dbo].[Fact].[YearID] " +
                ",[LANNOFEN].[dbo].[Fact].[TypeID] " +
                ",[LANNOFEN].[dbo].[Fact].[YearPlan] " +
                ",[LANNOFEN].[dbo].[Fact].[CumulativePlan] " +
                ",[LANNOFEN].[dbo].[Fact].[Made] " +
                "FROM [LANNOFEN].[dbo].[Fact] where   " +
                "[LANNOFEN].[dbo].[Fact].[RegionID] = @Number " +
                "and [LANNOFEN].[dbo].[Fact].[DepartmentID] = @DepartmentID " +
                "and [LANNOFEN].[dbo].[Fact].[ContractorID] = @ContractorID " +
                "and [LANNOFEN].[dbo].[Fact].[MonthID] = @MonthID " +
                "and [LANNOFEN].[dbo].[Fact].[YearID] = @YearID " +
                "and [LANNOFEN].[dbo].[Fact].[TypeID] = @TypeID) as Fact@Number on T2.[ID] = Fact@Number.[MetricID] ";

        #endregion




        #endregion

        public static string InsertFactRowWithIDRecord = "dbo.InsertFactRowWithIDRecord";

        public static string UpdateFactOnlyValue = "UPDATE [dbo].[Fact] " +
                 "SET [YearPlan] = @YearPlan " +
                    ",[CumulativePlan] = @CumulativePlan " +
                    ",[Made] = @Made " +
                 "WHERE [ID] = @FactID ";

        public static string DeleteFromFact = "DELETE FROM [dbo].[Fact] WHERE [ID] = @FactID ";

        #endregion

        #region Запрос первой строчки факта.
        public static string SELECT_ONLYONEFACTROW_SP_NAME = "SelectOnlyOneFactRow";
        #endregion
    }
}
