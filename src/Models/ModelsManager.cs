/*
 * Moves data between SQL Server and model objects: reference lists, regions, departments, metrics,
 * period lists with child rows, formulas, report rows with flag history, report facts, per-region
 * user rights and the journal. Each public database method opens its own connection from
 * "EFDbContext". The private Read helpers open the connection of the command they receive and
 * leave closing to the caller's using block. Save methods choose insert or update by whether the
 * object's ID is above 0, and an insert writes the ID from ExecuteScalar back into the object. A
 * serializable history row and a GridView cell template also live here.
 */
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
    /// Holds one history entry of a report row's flag value, together with who made the change.
    /// [Serializable] lets instances pass through binary serialization. An ID of -1 means the entry
    /// has no database ID yet.
    /// </summary>
    [Serializable]
    public class BlockReportParameterHistoryLine
    {
        private int m_ID;
        private int m_ReportParameterID;
        private int m_UserID;
        private string m_UserFullName;
        private int m_RoleID;
        private string m_RoleName;
        private int m_DepartmentID;
        private string m_DepartmentName;
        private string m_OfficeName;
        private long m_BlockValue;
        private string m_OperationDesription;
        private string m_OperationData;
        private string m_Comment;

        /// <summary>
        /// The setter is private, so after construction the ID changes only through SetID.
        /// </summary>
        public int ID
        {
            get => m_ID;
            private set => m_ID = value;
        }
        public int ReportParameterID
        {
            get => m_ReportParameterID;
            set => m_ReportParameterID = value;
        }
        public int UserID
        {
            get => m_UserID;
            set => m_UserID = value;
        }
        public string UserFullName
        {
            get => m_UserFullName;
            set => m_UserFullName = value;
        }
        public int RoleID
        {
            get => m_RoleID;
            set => m_RoleID = value;
        }
        public string RoleName
        {
            get => m_RoleName;
            set => m_RoleName = value;
        }
        public int DepartmentID
        {
            get => m_DepartmentID;
            set => m_DepartmentID = value;
        }
        public string DepartmentName
        {
            get => m_DepartmentName;
            set => m_DepartmentName = value;
        }
        public string OfficeName
        {
            get => m_OfficeName;
            set => m_OfficeName = value;
        }
        public long BlockValue
        {
            get => m_BlockValue;
            set => m_BlockValue = value;
        }
        public string OperationDesription
        {
            get => m_OperationDesription;
            set => m_OperationDesription = value;
        }
        public string OperationData
        {
            get => m_OperationData;
            set => m_OperationData = value;
        }
        public string Comment
        {
            get => m_Comment;
            set => m_Comment = value;
        }

        /// <summary>
        /// Builds an entry read from the database, keeping its stored ID.
        /// </summary>
        public BlockReportParameterHistoryLine(int AID, int AReportParameterID, int AUserID, string AUserFullName, int ARoleID, string ARoleName, int ADepartmentID, string ADepartmentName, string AOfficeName, long ABlockValue, string AOperationDesription, string AOperationData, string AComment)
        {
            ID = AID;
            ReportParameterID = AReportParameterID;
            UserID = AUserID;
            UserFullName = AUserFullName;
            RoleID = ARoleID;
            RoleName = ARoleName;
            DepartmentID = ADepartmentID;
            DepartmentName = ADepartmentName;
            OfficeName = AOfficeName;
            BlockValue = ABlockValue;
            OfficeName = AOfficeName;
            OperationDesription = AOperationDesription;
            OperationData = AOperationData;
            Comment = AComment;
        }
        /// <summary>
        /// Builds an entry that is not stored yet, so ID is set to -1.
        /// </summary>
        public BlockReportParameterHistoryLine(int AReportParameterID, int AUserID, string AUserFullName, int ARoleID, string ARoleName, int ADepartmentID, string ADepartmentName, string AOfficeName, long ABlockValue, string AOperationDesription, string AOperationData, string AComment)
        {
            ID = -1;
            ReportParameterID = AReportParameterID;
            UserID = AUserID;
            UserFullName = AUserFullName;
            RoleID = ARoleID;
            RoleName = ARoleName;
            DepartmentID = ADepartmentID;
            DepartmentName = ADepartmentName;
            OfficeName = AOfficeName;
            BlockValue = ABlockValue;
            OfficeName = AOfficeName;
            OperationDesription = AOperationDesription;
            OperationData = AOperationData;
            Comment = AComment;
        }

        /// <summary>
        /// Empty entry: every ID is -1, every text is empty and BlockValue is 0, so no property
        /// starts out null.
        /// </summary>
        public BlockReportParameterHistoryLine()
        {
            ID = -1;
            ReportParameterID = -1;
            UserID = -1;
            UserFullName = "";
            RoleID = -1;
            RoleName = "";
            DepartmentID = -1;
            DepartmentName = "";
            OfficeName = "";
            BlockValue = 0;
            OfficeName = "";
            OperationDesription = "";
            OperationData = "";
            Comment = "";
        }

        /// <summary>
        /// Any ID of 0 or below becomes -1, which keeps a single value for "no ID". For example,
        /// SetID(0) and SetID(-5) both give -1, while SetID(12) gives 12.
        /// </summary>
        public void SetID(int AID)
        {
            if (AID > 0) ID = AID; else ID = -1;
        }
    }

    /// <summary>
    /// Builds the cells of one GridView template column in code. The header gets the column name in
    /// bold. Data rows get a label and, unless onlyLabel is set, a text box, both filled from the
    /// column named colname when the row is data-bound. It has to be used inside a GridView, since
    /// the binding handlers cast the naming container to GridViewRow.
    /// </summary>
    public class CellTemplate : System.Web.UI.ITemplate
    {
        /// <summary>
        /// Row type chosen at construction. InstantiateIn builds content only for Header and
        /// DataRow, and nothing for other types such as Footer.
        /// </summary>
        private DataControlRowType templateType;
        private string columnName;
        /// <summary>
        /// When true, data rows get only the label and no text box.
        /// </summary>
        private bool _onlyLabel;

        public CellTemplate(DataControlRowType type, string colname, bool onlyLabel = false)
        {
            templateType = type;
            columnName = colname;
            _onlyLabel = onlyLabel;
        }

        /// <summary>
        /// ITemplate entry point, run for each cell built from this template. It only adds controls
        /// and binding handlers; the values arrive later, when the row is data-bound.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            switch (templateType)
            {
                case DataControlRowType.Header:
                    // Build the content for the header
                    // of the current cell.
                    Literal l = new Literal();
                    l.Text = "<B>" + columnName + "</B>";
                    container.Controls.Add(l);
                    break;

                case DataControlRowType.DataRow:
                    // Display the label and, unless only the label is wanted,
                    // the textbox for each row; bind to the appropriate column.
                    Label lbl = new Label();
                    // IDs are "lbl" and "tb" plus the column name, for example "lblAmount" and
                    // "tbAmount" for column Amount. They stay unique within a row because
                    // GridViewRow is a naming container.
                    lbl.ID = "lbl" + columnName;
                    // The handler runs when the row is data-bound and reads the row's data item at
                    // that moment.
                    lbl.DataBinding += new EventHandler(this.lLabel_DataBinding);
                    container.Controls.Add(lbl);
                    if (!_onlyLabel)
                    {
                        // The text box carries the ssTextBox CSS class and starts with the same
                        // value as the label.
                        TextBox tb = new TextBox();
                        tb.ID = "tb" + columnName;
                        tb.CssClass = "ssTextBox";
                        tb.DataBinding += new EventHandler(this.lTextBox_DataBinding);
                        container.Controls.Add(tb);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills the label with the value of columnName from the row's DataItem, looked up by name
        /// through DataBinder.Eval. The value must not be null because ToString is called on it; a
        /// database NULL arrives as DBNull and shows as an empty string.
        /// </summary>
        private void lLabel_DataBinding(Object sender, EventArgs e)
        {
            // Get the Label control, its owning row,
            // and then the underlying row data object.
            Label l = (Label)sender;
            // In a template cell the naming container is the GridViewRow; the cast throws if the
            // template is used anywhere else.
            GridViewRow row = (GridViewRow)l.NamingContainer;
            l.Text = DataBinder.Eval(row.DataItem, columnName).ToString();
        }

        /// <summary>
        /// Same lookup as lLabel_DataBinding, applied to the text box so that it starts with the
        /// column's current value.
        /// </summary>
        private void lTextBox_DataBinding(Object sender, EventArgs e)
        {
            // Get the TextBox control, its owning row,
            // and then the underlying row data object.
            TextBox tb = (TextBox)sender;

            GridViewRow row = (GridViewRow)tb.NamingContainer;
            tb.Text = DataBinder.Eval(row.DataItem, columnName).ToString();
        }
    }

    /// <summary>
    /// ModelsManager - данные и сессия приложения: справочники, списки в периоде, отчеты, ввод фактов, права по регионам, журнал
    /// </summary>
    public static class ModelsManager
    {
        #region Справочники

        /// <summary>
        /// Список месяцев
        /// </summary>
        public static List<MounthLine> GetMounthList()
        {
            // Reads all months with SelectAllMounthsSQL into MounthLine objects.
            List<MounthLine> fList = new List<MounthLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SelectAllMounthsSQL, CommandType = CommandType.Text };
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    // Convert.ToInt32 accepts any numeric column type for ID but throws on DBNull,
                    // so ID is required; a NULL MonthName becomes an empty string.
                    while (fReader.Read())
                        fList.Add(new MounthLine(Convert.ToInt32(fReader["ID"]), fReader["MonthName"] != DBNull.Value ? (string)fReader["MonthName"] : string.Empty));
                }
            }
            return fList;
        }

        /// <summary>
        /// Список годов (ADesc - по убыванию)
        /// </summary>
        public static List<YearLine> GetYearList(bool ADesc)
        {
            // ADesc only chooses between the two SQL texts SelectAllYearsSQLDesc and
            // SelectAllYearsSQL; the sort order itself comes from the query.
            List<YearLine> fList = new List<YearLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = ADesc ? KROSQLs.SelectAllYearsSQLDesc : KROSQLs.SelectAllYearsSQL, CommandType = CommandType.Text };
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new YearLine(Convert.ToInt32(fReader["ID"]), fReader["YearName"] != DBNull.Value ? fReader["YearName"].ToString() : string.Empty));
                }
            }
            return fList;
        }

        /// <summary>
        /// Список подразделений (филиалов)
        /// </summary>
        public static List<DepartmentLine> GetDepartmentList()
        {
            // The using block owns the connection: ReadDepartmentList opens it, and the using
            // closes it once the list is returned.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SelectAllDepartmentsSQL, CommandType = CommandType.Text };
                return ReadDepartmentList(fCommand);
            }
        }

        /// <summary>
        /// Филиалы для отчета РЦКУ по пользователю, месяцу и году
        /// </summary>
        public static List<DepartmentLine> GetDepartmentListForRKCUReport(int AUserID, int AMonthID, int AYearID)
        {
            // Shares its reader with GetDepartmentList, so the procedure must return the same
            // columns: ID, DepartmentName, DepartmentSort, DepartmentCode and DepartmentCategory.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.GET_DEPARTMENTLIST_BY_USERID_MONTHID_YEARID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@UserID", AUserID);
                fCommand.Parameters.AddWithValue("@MonthID", AMonthID);
                fCommand.Parameters.AddWithValue("@YearID", AYearID);
                return ReadDepartmentList(fCommand);
            }
        }

        /// <summary>
        /// Shared reader for department lists. It opens the command's connection, which must be
        /// closed when passed in, and maps each row to a DepartmentLine.
        /// </summary>
        private static List<DepartmentLine> ReadDepartmentList(SqlCommand ACommand)
        {
            List<DepartmentLine> fList = new List<DepartmentLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                // A NULL DepartmentCategory becomes a null int? rather than 0, so callers can tell
                // "no category" from category 0.
                while (fReader.Read())
                    fList.Add(new DepartmentLine(Convert.ToInt32(fReader["ID"]), fReader["DepartmentName"] != DBNull.Value ? (string)fReader["DepartmentName"] : string.Empty, fReader["DepartmentSort"] != DBNull.Value ? (string)fReader["DepartmentSort"] : string.Empty, fReader["DepartmentCode"] != DBNull.Value ? (string)fReader["DepartmentCode"] : string.Empty, fReader["DepartmentCategory"] != DBNull.Value ? Convert.ToInt32(fReader["DepartmentCategory"]) : (int?)null));
            }
            return fList;
        }

        /// <summary>
        /// Список типов отчета
        /// </summary>
        public static List<TypeLine> GetTypeList()
        {
            // Reads report types; a NULL ViewType or ReportName becomes an empty string.
            List<TypeLine> fList = new List<TypeLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SelectAllTypesSQL, CommandType = CommandType.Text };
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new TypeLine(Convert.ToInt32(fReader["ID"]), fReader["ViewType"] != DBNull.Value ? (string)fReader["ViewType"] : string.Empty, fReader["ReportName"] != DBNull.Value ? (string)fReader["ReportName"] : string.Empty));
                }
            }
            return fList;
        }

        /// <summary>
        /// Список хозяйств (ADesc - по убыванию)
        /// </summary>
        public static List<FarmLine> GetFarmList(bool ADesc)
        {
            // ADesc selects the descending or the ascending SQL text; a NULL FarmName or FarmSort
            // becomes an empty string.
            List<FarmLine> fList = new List<FarmLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = ADesc ? KROSQLs.SelectAllFarmSQLDesc : KROSQLs.SelectAllFarmSQL, CommandType = CommandType.Text };
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new FarmLine(Convert.ToInt32(fReader["ID"]), fReader["FarmName"] != DBNull.Value ? (string)fReader["FarmName"] : string.Empty, fReader["FarmSort"] != DBNull.Value ? (string)fReader["FarmSort"] : string.Empty));
                }
            }
            return fList;
        }

        /// <summary>
        /// Список категорий показателей (ADesc - по убыванию)
        /// </summary>
        public static List<MetricCategoryLine> GetMetricCategoryList(bool ADesc)
        {
            // Same pattern as GetFarmList, applied to metric categories.
            List<MetricCategoryLine> fList = new List<MetricCategoryLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = ADesc ? KROSQLs.SelectAllMetricCategorySQLDesc : KROSQLs.SelectAllMetricCategorySQL, CommandType = CommandType.Text };
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new MetricCategoryLine(Convert.ToInt32(fReader["ID"]), fReader["MetricCategoryName"] != DBNull.Value ? (string)fReader["MetricCategoryName"] : string.Empty));
                }
            }
            return fList;
        }

        #endregion

        #region Регионы, подразделения, показатели

        /// <summary>
        /// Список регионов (без ID = 1)
        /// </summary>
        public static List<RegionLine> GetRegionList()
        {
            // Reads regions with SelectAllRegionSQL. The loop adds every row it reads, so leaving
            // out ID 1 depends on that query.
            List<RegionLine> fList = new List<RegionLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SelectAllRegionSQL, CommandType = CommandType.Text };
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new RegionLine(Convert.ToInt32(fReader["ID"]), fReader["RegionName"] != DBNull.Value ? (string)fReader["RegionName"] : string.Empty, fReader["RegionCode"] != DBNull.Value ? (string)fReader["RegionCode"] : string.Empty, fReader["RegionSort"] != DBNull.Value ? (string)fReader["RegionSort"] : string.Empty));
                }
            }
            return fList;
        }

        /// <summary>
        /// Добавление региона
        /// </summary>
        public static bool InsertRegion(RegionLine ARegion)
        {
            // ExecuteRegion takes the insert path, reading back a new ID, only when RegionID is 0
            // or below.
            return ExecuteRegion(ARegion, KROSQLs.INSERT_REGION_SP_NAME);
        }

        /// <summary>
        /// Изменение региона
        /// </summary>
        public static bool UpdateRegionCheck(RegionLine ARegion)
        {
            // With a positive RegionID, ExecuteRegion adds @RegionID and runs the procedure
            // without reading a result.
            return ExecuteRegion(ARegion, KROSQLs.UPDATE_REGION_SP_NAME);
        }

        private static bool ExecuteRegion(RegionLine ARegion, string ASPName)
        {
            bool fRez = false;
            try
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = ASPName, CommandType = CommandType.StoredProcedure };
                    if (ARegion.RegionID > 0) fCommand.Parameters.AddWithValue("@RegionID", ARegion.RegionID);
                    fCommand.Parameters.AddWithValue("@RegionName", ARegion.RegionName);
                    fCommand.Parameters.AddWithValue("@RegionCode", ARegion.RegionCode);
                    fCommand.Parameters.AddWithValue("@RegionSort", ARegion.RegionSort);
                    fConnection.Open();
                    // Convert.ToInt32 turns a null scalar (no rows) into 0. A DBNull value throws
                    // InvalidCastException instead, which is not a SqlException and so is not
                    // caught here.
                    if (ARegion.RegionID > 0) fCommand.ExecuteNonQuery(); else ARegion.SetRegionID(Convert.ToInt32(fCommand.ExecuteScalar()));
                    fRez = true;
                }
            }
            catch (SqlException)
            {
                fRez = false;
            }
            return fRez;
        }

        /// <summary>
        /// Добавление подразделения
        /// </summary>
        public static bool InsertDepartment(DepartmentLine ADepartment)
        {
            // Insert path of ExecuteDepartment; a new ID comes back only when DepartmentID is 0 or
            // below.
            return ExecuteDepartment(ADepartment, KROSQLs.INSERT_DEPARTMENT_SP_NAME);
        }

        /// <summary>
        /// Изменение подразделения
        /// </summary>
        public static bool UpdateDepartmentCheck(DepartmentLine ADepartment)
        {
            // Update path of ExecuteDepartment, used when DepartmentID is above 0.
            return ExecuteDepartment(ADepartment, KROSQLs.UPDATE_DEPARTMENT_SP_NAME);
        }

        /// <summary>
        /// Same insert-or-update logic as ExecuteRegion, keyed on DepartmentID, with a SqlException
        /// turned into false.
        /// </summary>
        private static bool ExecuteDepartment(DepartmentLine ADepartment, string ASPName)
        {
            bool fRez = false;
            try
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = ASPName, CommandType = CommandType.StoredProcedure };
                    if (ADepartment.DepartmentID > 0) fCommand.Parameters.AddWithValue("@DepartmentID", ADepartment.DepartmentID);
                    fCommand.Parameters.AddWithValue("@DepartmentName", ADepartment.DepartmentName);
                    fCommand.Parameters.AddWithValue("@DepartmentSort", ADepartment.DepartmentSort);
                    fCommand.Parameters.AddWithValue("@DepartmentCode", ADepartment.DepartmentCode);
                    // A null DepartmentCategory is sent as DBNull. With a plain null, AddWithValue
                    // would leave the parameter without a value, and SqlClient would treat it as
                    // not supplied.
                    fCommand.Parameters.AddWithValue("@DepartmentCategory", (object)ADepartment.DepartmentCategory ?? DBNull.Value);
                    fConnection.Open();
                    if (ADepartment.DepartmentID > 0) fCommand.ExecuteNonQuery(); else ADepartment.SetDepartmentID(Convert.ToInt32(fCommand.ExecuteScalar()));
                    fRez = true;
                }
            }
            catch (SqlException)
            {
                fRez = false;
            }
            return fRez;
        }

        /// <summary>
        /// Список показателей (AWithoutCalcAndText - без расчетных и текстовых)
        /// </summary>
        public static List<MetricLine> GetMetricList(bool AWithoutCalcAndText)
        {
            // AWithoutCalcAndText selects which of two procedures runs, and both must return the
            // same columns. A NULL FarmID or MetricCategoryID becomes -1, the "no ID" value, and a
            // NULL Flag becomes 0.
            List<MetricLine> fList = new List<MetricLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = AWithoutCalcAndText ? KROSQLs.SELECT_ALL_METRIC_WITHOUT_CALC_AND_TEXT_SP_NAME : KROSQLs.SELECT_ALL_METRIC_SP_NAME, CommandType = CommandType.StoredProcedure };
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new MetricLine(Convert.ToInt32(fReader["ID"]), fReader["MetricName"] != DBNull.Value ? (string)fReader["MetricName"] : string.Empty, fReader["MetricSecondName"] != DBNull.Value ? (string)fReader["MetricSecondName"] : string.Empty, fReader["MetricCode"] != DBNull.Value ? (string)fReader["MetricCode"] : string.Empty, fReader["MetricSort"] != DBNull.Value ? (string)fReader["MetricSort"] : string.Empty, fReader["MetricScreenCode"] != DBNull.Value ? (string)fReader["MetricScreenCode"] : string.Empty, fReader["FarmID"] != DBNull.Value ? Convert.ToInt32(fReader["FarmID"]) : -1, fReader["FarmName"] != DBNull.Value ? (string)fReader["FarmName"] : string.Empty, fReader["FarmSort"] != DBNull.Value ? (string)fReader["FarmSort"] : string.Empty, fReader["MetricCategoryID"] != DBNull.Value ? Convert.ToInt32(fReader["MetricCategoryID"]) : -1, fReader["MetricCategoryName"] != DBNull.Value ? (string)fReader["MetricCategoryName"] : string.Empty, fReader["Flag"] != DBNull.Value ? Convert.ToInt64(fReader["Flag"]) : 0L));
                }
            }
            return fList;
        }

        /// <summary>
        /// Добавление показателя
        /// </summary>
        public static bool InsertMetric(MetricLine AMetric)
        {
            return ExecuteMetric(AMetric, KROSQLs.INSERT_METRIC_SP_NAME);
        }

        /// <summary>
        /// Изменение показателя
        /// </summary>
        public static bool UpdateMetricCheck(MetricLine AMetric)
        {
            return ExecuteMetric(AMetric, KROSQLs.UPDATE_METRIC_BY_ID_SP_NAME);
        }

        /// <summary>
        /// Same insert-or-update logic as ExecuteRegion, keyed on MetricID. MetricFarmID and
        /// MetricCategoryID are sent as they are, so a -1 read from a NULL column goes back as -1,
        /// not as NULL.
        /// </summary>
        private static bool ExecuteMetric(MetricLine AMetric, string ASPName)
        {
            bool fRez = false;
            try
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = ASPName, CommandType = CommandType.StoredProcedure };
                    if (AMetric.MetricID > 0) fCommand.Parameters.AddWithValue("@MetricID", AMetric.MetricID);
                    fCommand.Parameters.AddWithValue("@MetricName", AMetric.MetricName);
                    fCommand.Parameters.AddWithValue("@MetricSecondName", AMetric.MetricSecondName);
                    fCommand.Parameters.AddWithValue("@MetricCode", AMetric.MetricCode);
                    fCommand.Parameters.AddWithValue("@MetricSort", AMetric.MetricSort);
                    fCommand.Parameters.AddWithValue("@MetricScreenCode", AMetric.MetricScreenCode);
                    fCommand.Parameters.AddWithValue("@FarmID", AMetric.MetricFarmID);
                    fCommand.Parameters.AddWithValue("@MetricCategoryID", AMetric.MetricCategoryID);
                    fCommand.Parameters.AddWithValue("@Flag", AMetric.Flag);
                    fConnection.Open();
                    if (AMetric.MetricID > 0) fCommand.ExecuteNonQuery(); else AMetric.SetMetricID(Convert.ToInt32(fCommand.ExecuteScalar()));
                    fRez = true;
                }
            }
            catch (SqlException)
            {
                fRez = false;
            }
            return fRez;
        }

        #endregion

        #region Дирекции филиала в периоде (DepIncludeRegion)

        /// <summary>
        /// Все списки дирекций филиалов по периодам
        /// </summary>
        public static List<DepIncludeRegionLine> GetDepIncludeRegionList()
        {
            // Lists every department-in-period header through ReadDepIncludeRegionList; the helper
            // opens the connection and this using closes it.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_DEPARTMENT_PERIOD_INCLUDE_REGION_SP_NAME, CommandType = CommandType.StoredProcedure };
                return ReadDepIncludeRegionList(fCommand);
            }
        }

        /// <summary>
        /// Списки дирекций филиалов, действующие на дату
        /// </summary>
        public static List<DepIncludeRegionLine> GetDepIncludeRegionByActualDate(DateTime AActualDate)
        {
            // Same columns as GetDepIncludeRegionList, limited by the procedure to the headers in
            // force on AActualDate. AddWithValue sends a DateTime, time of day included.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_DEPARTMENT_PERIOD_INCLUDE_REGION_BY_ACTUALDATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                return ReadDepIncludeRegionList(fCommand);
            }
        }

        /// <summary>
        /// Maps header rows to DepIncludeRegionLine. ID, DepartmentID, MounthID and YearID are
        /// required. A NULL DateIn becomes today's date and a NULL Flag becomes 0.
        /// </summary>
        private static List<DepIncludeRegionLine> ReadDepIncludeRegionList(SqlCommand ACommand)
        {
            List<DepIncludeRegionLine> fList = new List<DepIncludeRegionLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new DepIncludeRegionLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["DepartmentID"]), fReader["DepartmentName"] != DBNull.Value ? (string)fReader["DepartmentName"] : string.Empty, fReader["DepartmentSort"] != DBNull.Value ? (string)fReader["DepartmentSort"] : string.Empty, fReader["DepartmentCode"] != DBNull.Value ? (string)fReader["DepartmentCode"] : string.Empty, Convert.ToInt32(fReader["MounthID"]), fReader["MonthName"] != DBNull.Value ? (string)fReader["MonthName"] : string.Empty, Convert.ToInt32(fReader["YearID"]), fReader["YearName"] != DBNull.Value ? fReader["YearName"].ToString() : string.Empty, fReader["DateIn"] != DBNull.Value ? (DateTime)fReader["DateIn"] : DateTime.Today, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Дирекции (регионы) списка филиала в периоде
        /// </summary>
        public static List<RegionDirectionInPeriodLine> GetRegionDirectionListByDepPerInclID(int ADepPerInclRegID)
        {
            // Child rows of one header, selected by the header ID in @DepPerInclRegID.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_REGION_DIRECTION_IN_PERIOD_BY_DEPPERINCLID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@DepPerInclRegID", ADepPerInclRegID);
                return ReadRegionDirectionList(fCommand);
            }
        }

        /// <summary>
        /// Дирекции (регионы) филиала из списка, действующего на дату
        /// </summary>
        public static List<RegionDirectionInPeriodLine> GetRegionDirectionListByDepartmentIDAndActualDate(int ADepartmentID, DateTime AActualDate)
        {
            // Child rows for one department, taken from the header in force on AActualDate.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_REGION_DIRECTION_IN_PERIOD_BY_ACTUALDATE_AND_DEPARTAMENTID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                fCommand.Parameters.AddWithValue("@DepartmentID", ADepartmentID);
                return ReadRegionDirectionList(fCommand);
            }
        }

        /// <summary>
        /// Maps child rows to RegionDirectionInPeriodLine. ID, DepPerInclRegID and RegionID are
        /// required; text falls back to empty and Flag to 0.
        /// </summary>
        private static List<RegionDirectionInPeriodLine> ReadRegionDirectionList(SqlCommand ACommand)
        {
            List<RegionDirectionInPeriodLine> fList = new List<RegionDirectionInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new RegionDirectionInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["DepPerInclRegID"]), Convert.ToInt32(fReader["RegionID"]), fReader["RegionName"] != DBNull.Value ? (string)fReader["RegionName"] : string.Empty, fReader["RegionSort"] != DBNull.Value ? (string)fReader["RegionSort"] : string.Empty, fReader["RegionCode"] != DBNull.Value ? (string)fReader["RegionCode"] : string.Empty, fReader["RegionDirectionName"] != DBNull.Value ? (string)fReader["RegionDirectionName"] : string.Empty, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Добавление списка дирекций филиала в периоде (SqlException с IX_DepPeriodIncludeRegion уходит вызывающему)
        /// </summary>
        public static bool InsertDepIncludeRegion(DepIncludeRegionLine ADepIncludeRegion, List<RegionDirectionInPeriodLine> ARegionDirectionList)
        {
            // SqlException is not caught on this path, so a duplicate header reaches the caller as
            // an exception; a call that returns always returns true.
            return ExecuteDepIncludeRegion(ADepIncludeRegion, ARegionDirectionList, KROSQLs.INSERT_DEPARTMENT_PERIOD_INCLUDE_REGION_SP_NAME);
        }

        /// <summary>
        /// Изменение списка дирекций филиала в периоде (SqlException уходит вызывающему)
        /// </summary>
        public static bool UpdateDepIncludeRegionCheck(DepIncludeRegionLine ADepIncludeRegion, List<RegionDirectionInPeriodLine> ARegionDirectionList)
        {
            return ExecuteDepIncludeRegion(ADepIncludeRegion, ARegionDirectionList, KROSQLs.UPDATE_DEPARTMENT_PERIOD_INCLUDE_REGION_BY_ID_SP_NAME);
        }

        private static bool ExecuteDepIncludeRegion(DepIncludeRegionLine ADepIncludeRegion, List<RegionDirectionInPeriodLine> ARegionDirectionList, string ASPName)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = ASPName, CommandType = CommandType.StoredProcedure };
                if (ADepIncludeRegion.ID > 0) fCommand.Parameters.AddWithValue("@DepPerInclRegID", ADepIncludeRegion.ID);
                fCommand.Parameters.AddWithValue("@DepartmentID", ADepIncludeRegion.DepartmentID);
                fCommand.Parameters.AddWithValue("@MounthID", ADepIncludeRegion.MounthID);
                fCommand.Parameters.AddWithValue("@YearID", ADepIncludeRegion.YearID);
                fCommand.Parameters.AddWithValue("@DateIn", ADepIncludeRegion.DateIn);
                fCommand.Parameters.AddWithValue("@Flag", ADepIncludeRegion.Flag);
                fConnection.Open();
                // After an insert, ADepIncludeRegion.ID holds the new header ID, which the loop
                // below gives to new child lines.
                if (ADepIncludeRegion.ID > 0) fCommand.ExecuteNonQuery(); else ADepIncludeRegion.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
                // Lines absent from ARegionDirectionList are left untouched; this method never
                // deletes child rows.
                foreach (RegionDirectionInPeriodLine fLine in ARegionDirectionList)
                {
                    if (fLine.ID > 0)
                    {
                        // On update only @ID, the name and the flag are sent, so an existing line
                        // cannot move to another header or region.
                        fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.UPDATE_REGION_DIRECTION_IN_PERIOD_BY_ID_SP_NAME, CommandType = CommandType.StoredProcedure };
                        fCommand.Parameters.AddWithValue("@ID", fLine.ID);
                    }
                    else
                    {
                        // The header ID is also written into the line object, so the caller's list
                        // matches the database after saving.
                        fLine.DepPerInclRegID = ADepIncludeRegion.ID;
                        fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_REGION_DIRECTION_IN_PERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                        fCommand.Parameters.AddWithValue("@DepPerInclRegID", fLine.DepPerInclRegID);
                        fCommand.Parameters.AddWithValue("@RegionID", fLine.RegionID);
                    }
                    // A null direction name is sent as an empty string rather than as NULL.
                    fCommand.Parameters.AddWithValue("@RegionDirectionName", fLine.RegionDirectionName ?? string.Empty);
                    fCommand.Parameters.AddWithValue("@Flag", fLine.Flag);
                    // fLine.ID is still 0 or below on the insert branch, so the new ID is read
                    // here through ExecuteScalar and stored in the line.
                    if (fLine.ID > 0) fCommand.ExecuteNonQuery(); else fLine.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
                }
            }
            return true;
        }

        #endregion

        #region Филиалы в периоде (DepListInPeriod)

        /// <summary>
        /// Все списки филиалов по периодам
        /// </summary>
        public static List<DepListInPeriodLine> GetDepListInPeriodList()
        {
            // Lists every department-list header through ReadDepListInPeriodList.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_DEPLISTINPERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                return ReadDepListInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Список филиалов, действующий на дату
        /// </summary>
        public static List<DepListInPeriodLine> GetDepListInPeriodListByActualDate(DateTime AActualDate)
        {
            // Same columns as GetDepListInPeriodList, limited to the list in force on AActualDate.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_DEPLISTINPERIOD_BY_ACTUALDATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                return ReadDepListInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Maps department-list headers. ID, MounthID and YearID are required. A NULL DateIn
        /// becomes today, a NULL Flag becomes 0, and a NULL MonthName or YearName becomes an empty
        /// string.
        /// </summary>
        private static List<DepListInPeriodLine> ReadDepListInPeriodList(SqlCommand ACommand)
        {
            List<DepListInPeriodLine> fList = new List<DepListInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new DepListInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["MounthID"]), fReader["MonthName"] != DBNull.Value ? (string)fReader["MonthName"] : string.Empty, Convert.ToInt32(fReader["YearID"]), fReader["YearName"] != DBNull.Value ? fReader["YearName"].ToString() : string.Empty, fReader["DateIn"] != DBNull.Value ? (DateTime)fReader["DateIn"] : DateTime.Today, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Филиалы списка в периоде
        /// </summary>
        public static List<DepartmentIDInPeriodLine> GetDepartmentIDInPeriodByDepListInPeriodID(int ADepListInPeriodID)
        {
            // Department lines of one list, selected by @DepListInPeriodID.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_DEPARTMENT_ID_IN_PERIOD_BY_DEPLISTPERIODID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@DepListInPeriodID", ADepListInPeriodID);
                return ReadDepartmentIDInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Филиалы списка, действующего на дату
        /// </summary>
        public static List<DepartmentIDInPeriodLine> GetDepartmentIDInPeriodListByActualDate(DateTime AActualDate)
        {
            // Department lines of the list in force on AActualDate.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_DEPARTMENT_ID_IN_PERIOD_BY_ACTUALDATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                return ReadDepartmentIDInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Maps department lines; ID, DepListInPeriodID and DepartmentID are required, and a NULL
        /// Flag becomes 0.
        /// </summary>
        private static List<DepartmentIDInPeriodLine> ReadDepartmentIDInPeriodList(SqlCommand ACommand)
        {
            List<DepartmentIDInPeriodLine> fList = new List<DepartmentIDInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new DepartmentIDInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["DepListInPeriodID"]), Convert.ToInt32(fReader["DepartmentID"]), fReader["DepartmentName"] != DBNull.Value ? (string)fReader["DepartmentName"] : string.Empty, fReader["DepartmentSort"] != DBNull.Value ? (string)fReader["DepartmentSort"] : string.Empty, fReader["DepartmentCode"] != DBNull.Value ? (string)fReader["DepartmentCode"] : string.Empty, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Добавление списка филиалов в периоде (SqlException с IX_DepListInPeriod уходит вызывающему)
        /// </summary>
        public static bool InsertDepListInPeriod(DepListInPeriodLine ADepListInPeriod, List<DepartmentIDInPeriodLine> ADepartmentIDInPeriodList)
        {
            // Duplicate-period SqlExceptions reach the caller; a call that returns always returns
            // true.
            return ExecuteDepListInPeriod(ADepListInPeriod, ADepartmentIDInPeriodList, KROSQLs.INSERT_DEPLISTINPERIOD_SP_NAME);
        }

        /// <summary>
        /// Изменение списка филиалов в периоде (SqlException уходит вызывающему)
        /// </summary>
        public static bool UpdateDepListInPeriodCheck(DepListInPeriodLine ADepListInPeriod, List<DepartmentIDInPeriodLine> ADepartmentIDInPeriodList)
        {
            return ExecuteDepListInPeriod(ADepListInPeriod, ADepartmentIDInPeriodList, KROSQLs.UPDATE_DEPLISTINPERIOD_BY_ID_SP_NAME);
        }

        /// <summary>
        /// Same two-stage save as ExecuteDepIncludeRegion, for department lists. The header goes
        /// first, then each line is updated by ID or inserted with the header ID. All of it runs on
        /// one connection, with no transaction and no deletes.
        /// </summary>
        private static bool ExecuteDepListInPeriod(DepListInPeriodLine ADepListInPeriod, List<DepartmentIDInPeriodLine> ADepartmentIDInPeriodList, string ASPName)
        {
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = ASPName, CommandType = CommandType.StoredProcedure };
                if (ADepListInPeriod.ID > 0) fCommand.Parameters.AddWithValue("@DepListInPeriodID", ADepListInPeriod.ID);
                fCommand.Parameters.AddWithValue("@MounthID", ADepListInPeriod.MounthID);
                fCommand.Parameters.AddWithValue("@YearID", ADepListInPeriod.YearID);
                fCommand.Parameters.AddWithValue("@DateIn", ADepListInPeriod.DateIn);
                fCommand.Parameters.AddWithValue("@Flag", ADepListInPeriod.Flag);
                fConnection.Open();
                // The ID is needed here, before the loop, because new lines are linked to it.
                if (ADepListInPeriod.ID > 0) fCommand.ExecuteNonQuery(); else ADepListInPeriod.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
                foreach (DepartmentIDInPeriodLine fLine in ADepartmentIDInPeriodList)
                {
                    if (fLine.ID > 0)
                    {
                        fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.UPDATE_DEPARTMENT_ID_IN_PERIOD_BY_ID_SP_NAME, CommandType = CommandType.StoredProcedure };
                        fCommand.Parameters.AddWithValue("@ID", fLine.ID);
                    }
                    else
                    {
                        // Links the new line to the header saved above, whose ID is now known.
                        fLine.DepListInPeriodID = ADepListInPeriod.ID;
                        fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_DEPARTMENT_ID_IN_PERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                        fCommand.Parameters.AddWithValue("@DepListInPeriodID", fLine.DepListInPeriodID);
                        fCommand.Parameters.AddWithValue("@DepartmentID", fLine.DepartmentID);
                    }
                    // Flag is the only value an existing line can change.
                    fCommand.Parameters.AddWithValue("@Flag", fLine.Flag);
                    if (fLine.ID > 0) fCommand.ExecuteNonQuery(); else fLine.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
                }
            }
            return true;
        }

        #endregion

        #region Журнал

        /// <summary>
        /// Текст сообщения журнала: тип (индекс в lgTypeLogMessage) и сообщение
        /// </summary>
        public static string GetLogMessage(string AMessage, int AType)
        {
            // Puts the type text at index AType of lgTypeLogMessage and " | " before the message.
            // Example: GetLogMessage("Saved", 3) gives the element at index 3 followed by " |
            // Saved". AType must be a valid index.
            return lgTypeLogMessage[AType] + " | " + AMessage;
        }

        /// <summary>
        /// Запись в журнал (ATypeFlag: 1 - пользователи и справочники, 2 - сессии)
        /// </summary>
        public static void InsertLogOut(string AMessage, long ATypeFlag, int AUserID)
        {
            // Writes one journal row with AUserID as author and ATypeFlag as a long. A failed
            // write throws to the caller, so a method that logs after its own work can still throw
            // after that work has succeeded.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_LOGUOT_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@Message", AMessage);
                fCommand.Parameters.AddWithValue("@TypeFlag", ATypeFlag);
                fCommand.Parameters.AddWithValue("@UserID", AUserID);
                fConnection.Open();
                fCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Журнал за период с ABeginDate по AEndDate включительно (страница LogOuts)
        /// </summary>
        public static List<LogOutLine> GetLogOutList(DateTime ABeginDate, DateTime AEndDate)
        {
            // Reads journal rows between the two dates. ID, LogDate and TypeFlag have no NULL
            // check; a NULL UserID stays null, so entries without a user still load.
            List<LogOutLine> fList = new List<LogOutLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ANY_LOG_MESSAGE_BY_DATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                // SqlDbType.Date sends only the date part of each bound; how the end day is
                // included is left to the procedure.
                fCommand.Parameters.Add("@BeginDate", SqlDbType.Date).Value = ABeginDate;
                fCommand.Parameters.Add("@EndDate", SqlDbType.Date).Value = AEndDate;
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new LogOutLine(Convert.ToInt64(fReader["ID"]), (DateTime)fReader["LogDate"], fReader["UserID"] != DBNull.Value ? Convert.ToInt32(fReader["UserID"]) : (int?)null, fReader["Family"] != DBNull.Value ? (string)fReader["Family"] : string.Empty, fReader["FirstName"] != DBNull.Value ? (string)fReader["FirstName"] : string.Empty, fReader["SecondName"] != DBNull.Value ? (string)fReader["SecondName"] : string.Empty, fReader["UserFlag"] != DBNull.Value ? Convert.ToInt64(fReader["UserFlag"]) : 0, fReader["RoleName"] != DBNull.Value ? (string)fReader["RoleName"] : string.Empty, fReader["DepartmentName"] != DBNull.Value ? (string)fReader["DepartmentName"] : string.Empty, Convert.ToInt64(fReader["TypeFlag"]), fReader["LogMessage"] != DBNull.Value ? (string)fReader["LogMessage"] : string.Empty));
                }
            }
            return fList;
        }

        /// <summary>
        /// Очистка журнала за период с ABeginDate по AEndDate включительно (страница LogOuts)
        /// </summary>
        public static void ClearLogOut(DateTime ABeginDate, DateTime AEndDate)
        {
            // Deletes journal rows in the date range through a procedure; as in GetLogOutList,
            // both bounds lose their time of day.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.CLEAR_LOGOUT_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.Add("@BeginDate", SqlDbType.Date).Value = ABeginDate;
                fCommand.Parameters.Add("@EndDate", SqlDbType.Date).Value = AEndDate;
                fConnection.Open();
                fCommand.ExecuteNonQuery();
            }
        }

        #endregion

        #region Списки показателей в периоде (MetricListInPeriod)

        /// <summary>
        /// Все списки показателей по периодам
        /// </summary>
        public static List<MetricListInPeriodLine> GetMetricListInPeriodList()
        {
            // Lists every metric-list header through ReadMetricListInPeriodList.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICLISTINPERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                return ReadMetricListInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Список показателей, действующий на дату
        /// </summary>
        public static List<MetricListInPeriodLine> GetMetricListInPeriodListByActualDate(DateTime AActualDate)
        {
            // Same columns as GetMetricListInPeriodList, limited to the list in force on
            // AActualDate.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICLISTINPERIOD_BY_ACTUALDATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                return ReadMetricListInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Maps metric-list headers. ReadText turns NULL month and year names into empty strings; a
        /// NULL DateIn becomes today and a NULL Flag becomes 0.
        /// </summary>
        private static List<MetricListInPeriodLine> ReadMetricListInPeriodList(SqlCommand ACommand)
        {
            List<MetricListInPeriodLine> fList = new List<MetricListInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new MetricListInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["MounthID"]), ReadText(fReader, "MonthName"), Convert.ToInt32(fReader["YearID"]), ReadText(fReader, "YearName"), fReader["DateIn"] != DBNull.Value ? (DateTime)fReader["DateIn"] : DateTime.Today, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Выбранный список показателей для страницы изменения
        /// </summary>
        public static void AddChangeMetricListInPeriodLineInSession(HttpSessionState ASession, MetricListInPeriodLine AMetricListInPeriodLine)
        {
            // Stores the line under SESSION_CHANGE_METRICLISTINPERIOD_LINE, replacing any earlier
            // one; GetChangeMetricListInPeriodLineFromSession reads it back.
            ASession[SESSION_CHANGE_METRICLISTINPERIOD_LINE] = AMetricListInPeriodLine;
        }

        public static MetricListInPeriodLine GetChangeMetricListInPeriodLineFromSession(HttpSessionState ASession)
        {
            // The as cast gives null both when nothing is stored and when the stored object has
            // another type, so callers must check for null.
            return ASession[SESSION_CHANGE_METRICLISTINPERIOD_LINE] as MetricListInPeriodLine;
        }

        /// <summary>
        /// Показатели списка в периоде
        /// </summary>
        public static List<MetricIDInPeriodLine> GetMetricIDInPeriodByMetricListInPeriodID(int AMetricListInPeriodID)
        {
            // Metric lines of one list, selected by @MetricListInPeriodID.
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
            // Metric lines of the list in force on AActualDate.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRIC_ID_IN_PERIOD_BY_ACTUALDATE_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                return ReadMetricIDInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Maps metric lines of a list. ID, MetricListInPeriodID and MetricID are required;
        /// MetricFlag and Flag fall back to 0 when NULL.
        /// </summary>
        private static List<MetricIDInPeriodLine> ReadMetricIDInPeriodList(SqlCommand ACommand)
        {
            List<MetricIDInPeriodLine> fList = new List<MetricIDInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new MetricIDInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["MetricListInPeriodID"]), Convert.ToInt32(fReader["MetricID"]), ReadText(fReader, "MetricName"), ReadText(fReader, "MetricSort"), ReadText(fReader, "MetricCode"), ReadText(fReader, "MetricScreenCode"), fReader["MetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["MetricFlag"]) : 0L, fReader["Flag"] != DBNull.Value ? Convert.ToInt32(fReader["Flag"]) : 0));
            }
            return fList;
        }

        /// <summary>
        /// Есть ли данные фактов за периоды позже указанного
        /// </summary>
        public static bool GetAlreadyExistFactDataLastPeriod(int AMonthID, int AYearID)
        {
            // Asks the procedure whether fact data exists for periods after the given month and
            // year.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.GET_ALREADY_EXIST_FACT_DATA_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@MonthID", AMonthID);
                fCommand.Parameters.AddWithValue("@YearID", AYearID);
                fConnection.Open();
                // True only when the first value returned equals 1. A null scalar (no rows)
                // becomes 0 through Convert and gives false.
                return Convert.ToInt32(fCommand.ExecuteScalar()) == 1;
            }
        }

        /// <summary>
        /// Добавление списка показателей в периоде с показателями и формулами (SqlException с IX_MetricListInPeriod уходит вызывающему)
        /// </summary>
        public static bool InsertMetricListInPeriod(MetricListInPeriodLine AMetricListInPeriod, List<MetricIDInPeriodLine> AMetricIDInPeriodList, List<MetricFunctionLine> AMetricFunctionList)
        {
            // Inserts a metric-list header, then its metric lines through
            // ExecuteMetricIDInPeriodList, then its formula rows. All of this runs on one
            // connection without a transaction. Returns whether the header received an ID above 0.
            // A SqlException, such as a duplicate period, goes to the caller.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_METRICLISTINPERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@MounthID", AMetricListInPeriod.MounthID);
                fCommand.Parameters.AddWithValue("@YearID", AMetricListInPeriod.YearID);
                fCommand.Parameters.AddWithValue("@DateIn", AMetricListInPeriod.DateIn);
                fCommand.Parameters.AddWithValue("@Flag", AMetricListInPeriod.Flag);
                fConnection.Open();
                // The header ID has to be known before either child set is written, so the insert
                // result is stored at once.
                AMetricListInPeriod.SetID(Convert.ToInt32(fCommand.ExecuteScalar()));
                ExecuteMetricIDInPeriodList(fConnection, AMetricListInPeriod.ID, AMetricIDInPeriodList);
                // Every formula row is inserted, with no ID check, so AMetricFunctionList must
                // hold only rows not yet stored for this new list. The IDs these inserts return
                // are not kept.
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
            // Updates the header by @ID, then saves its metric lines; formula rows are not touched
            // on this path. Returns true whenever no exception occurs.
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
            // Works on the caller's connection, which must already be open; this method neither
            // opens nor closes it.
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
                    // Written into the line object so that the caller's list carries the list ID
                    // after saving.
                    fLine.MetricListInPeriodID = AMetricListInPeriodID;
                    fCommand = new SqlCommand { Connection = AConnection, CommandText = KROSQLs.INSERT_METRIC_ID_IN_PERIOD_SP_NAME, CommandType = CommandType.StoredProcedure };
                    fCommand.Parameters.AddWithValue("@MetricListInPeriodID", fLine.MetricListInPeriodID);
                    fCommand.Parameters.AddWithValue("@MetricID", fLine.MetricID);
                }
                fCommand.Parameters.AddWithValue("@Flag", fLine.Flag);
                // Lines missing from the list stay in the database; this loop never deletes.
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
            // Formula rows (calculated metric, summed metric, DK) of one metric list.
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
            // Same row shape, found through the metric list used by report row AReportParameterID.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICFUNCTIONLIST_BY_REPORTPARAMETERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                return ReadMetricFunctionList(fCommand);
            }
        }

        /// <summary>
        /// CalcMetricID, SumMetricID and DK are all required, since Convert.ToInt32 throws on
        /// DBNull.
        /// </summary>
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
            // Formula lines of one calculated metric within one list.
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
            // Formula lines of one calculated metric, taken from the latest list on AActualDate
            // that defines it.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_METRICFUNCTIONINPERIOD_BY_ACTUALDATE_AND_CALCMETRICID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ActualDate", AActualDate);
                fCommand.Parameters.AddWithValue("@CalcMetricID", ACalcMetricID);
                return ReadMetricFunctionInPeriodList(fCommand);
            }
        }

        /// <summary>
        /// Every line read is built with its last argument true, so loaded formula lines start out
        /// marked as included; UpdateMetricFunctionListInPeriodCheck deletes the stored lines a
        /// user unmarks.
        /// </summary>
        private static List<MetricFunctionInPeriodLine> ReadMetricFunctionInPeriodList(SqlCommand ACommand)
        {
            List<MetricFunctionInPeriodLine> fList = new List<MetricFunctionInPeriodLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new MetricFunctionInPeriodLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["MetricListInPeriodID"]), Convert.ToInt32(fReader["CalcMetricID"]), fReader["CalcMetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["CalcMetricFlag"]) : 0L, Convert.ToInt32(fReader["SumMetricID"]), ReadText(fReader, "SumMetricName"), ReadText(fReader, "SumMetricSort"), ReadText(fReader, "SumMetricCode"), ReadText(fReader, "SumMetricScreenCode"), fReader["SumMetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["SumMetricFlag"]) : 0L, Convert.ToInt32(fReader["SumMetricDK"]), true));
            }
            return fList;
        }

        /// <summary>
        /// Сохранение формулы: включенные строки добавляются или меняют знак, выключенные удаляются
        /// (SqlException с IX_MetricFunctionInPeriod уходит вызывающему)
        /// </summary>
        public static bool UpdateMetricFunctionListInPeriodCheck(MetricFunctionInPeriodBaseLine AMetricFunctionInPeriodBase, List<MetricFunctionInPeriodLine> AMetricFunctionInPeriodList)
        {
            // Saves the formula of one calculated metric line by line. A stored line still
            // included gets its DK updated, and a stored line no longer included is deleted. A new
            // included line is inserted under the base object's list ID and CalcMetricID and
            // receives its new ID; a new line not included is skipped. One connection, opened
            // before the loop, serves every command.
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
                        // @DK is sent only on update; the delete procedure gets just @ID.
                        if (fLine.SumMetricIDCheckedInFunction) fCommand.Parameters.AddWithValue("@DK", fLine.SumMetricDK);
                        fCommand.ExecuteNonQuery();
                    }
                    else if (fLine.SumMetricIDCheckedInFunction)
                    {
                        // New lines take their list and calculated metric from the base object,
                        // overwriting whatever the line held before.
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
            // Returns true whenever the loop finishes; a SqlException, such as a duplicate formula
            // line, goes to the caller.
            return true;
        }

        #endregion

        #region Параметры отчетов (ReportsParameter)

        /// <summary>
        /// Строки отчетов, видимые пользователю, без строк с выбранными отметками
        /// </summary>
        public static List<ReportsParameterLine> GetReportsParameterListByUserIDAndBlock(int AUserID, bool AWithOutEconomicBlock, bool AWithOutFilialBlock, bool AWithOutRegionBlock)
        {
            // The three flags go to the procedure as bit parameters; which rows they exclude, and
            // which rows AUserID may see, is decided there.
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
            // Reads a single report row by ID through the shared report reader.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ONE_REPORTS_PARAMETER_BY_ID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                List<ReportsParameterLine> fList = ReadReportsParameterList(fCommand);
                // Only the first row is used, and an empty result gives null.
                return fList.Count > 0 ? fList[0] : null;
            }
        }

        /// <summary>
        /// Maps report rows. ReportParameterID, MonthID, YearID, TypeID, DepartmentID and
        /// ContractorID are required. DepartmentCategory is read as text through ReadText, and a
        /// NULL ReportFlag becomes 0.
        /// </summary>
        private static List<ReportsParameterLine> ReadReportsParameterList(SqlCommand ACommand)
        {
            List<ReportsParameterLine> fList = new List<ReportsParameterLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new ReportsParameterLine(Convert.ToInt32(fReader["ReportParameterID"]), Convert.ToInt32(fReader["MonthID"]), ReadText(fReader, "MonthName"), Convert.ToInt32(fReader["YearID"]), ReadText(fReader, "YearName"), Convert.ToInt32(fReader["TypeID"]), ReadText(fReader, "TypeReportName"), ReadText(fReader, "ViewType"), Convert.ToInt32(fReader["DepartmentID"]), ReadText(fReader, "DepartmentCode"), ReadText(fReader, "DepartmentName"), ReadText(fReader, "DepartmentCategory"), ReadText(fReader, "DepartmentSort"), Convert.ToInt32(fReader["ContractorID"]), fReader["ReportFlag"] != DBNull.Value ? Convert.ToInt64(fReader["ReportFlag"]) : 0L, ReadText(fReader, "Comment")));
            }
            return fList;
        }

        /// <summary>
        /// Добавление строки отчета (новый ID записывается в строку)
        /// </summary>
        public static bool InsertReportsParameter(ReportsParameterLine AReportsParameter)
        {
            // With ReportParameterID 0 or below, ExecuteReportsParameter sends @Flag and stores
            // the ID the procedure returns.
            return ExecuteReportsParameter(AReportsParameter, KROSQLs.INSERT_REPORTS_PARAMETER_SP_NAME);
        }

        /// <summary>
        /// Изменение строки отчета (отметки не меняются)
        /// </summary>
        public static bool UpdateReportsParameter(ReportsParameterLine AReportsParameter)
        {
            // With a positive ReportParameterID, ExecuteReportsParameter sends that ID and no
            // @Flag.
            return ExecuteReportsParameter(AReportsParameter, KROSQLs.UPDATE_REPORTS_PARAMETER_SP_NAME);
        }

        private static bool ExecuteReportsParameter(ReportsParameterLine AReportsParameter, string ASPName)
        {
            try
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = ASPName, CommandType = CommandType.StoredProcedure };
                    // @Flag goes only with an insert, giving the new row its starting flags; flag
                    // changes to an existing row go through UpdateOnlyFlagReportsParameter.
                    if (AReportsParameter.ReportParameterID > 0) fCommand.Parameters.AddWithValue("@ReportParameterID", AReportsParameter.ReportParameterID);
                    else fCommand.Parameters.AddWithValue("@Flag", AReportsParameter.ReportFlag);
                    fCommand.Parameters.AddWithValue("@MonthID", AReportsParameter.MonthID);
                    fCommand.Parameters.AddWithValue("@YearID", AReportsParameter.YearID);
                    fCommand.Parameters.AddWithValue("@TypeID", AReportsParameter.TypeID);
                    fCommand.Parameters.AddWithValue("@DepartmentID", AReportsParameter.DepartmentID);
                    fCommand.Parameters.AddWithValue("@ContractorID", AReportsParameter.ContractorID);
                    // A null comment is sent as DBNull, so the parameter still counts as supplied.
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
            // Writes a new ReportFlag for one report row through a procedure that also gets the
            // session user, AOperationDesription and AComment, then logs the outcome to the
            // journal with type flag 1. The user ID is read from the session before the database
            // call. The journal entry is written whether or not the update succeeded. A
            // SqlException gives false, but a failure of the journal write itself goes to the
            // caller.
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
                    // Null description and comment are sent as DBNull so that both parameters
                    // count as supplied.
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
            // Success is logged with log type index 6 and failure with TypeMessage_Log.Error. For
            // row 15 the message is the operation text followed by " | ReportParameterID = 15".
            InsertLogOut(GetLogMessage(AOperationDesription + " | ReportParameterID = " + AReportsParameter.ReportParameterID.ToString(), fRez ? 6 : (int)TypeMessage_Log.Error), 1, fUserID);
            return fRez;
        }

        /// <summary>
        /// История отметок отчета
        /// </summary>
        public static List<BlockReportParameterHistoryLine> GetBlockReportParameterHistoryList(int AReportParameterID)
        {
            // Reads the flag history of one report row. A NULL RoleID or DepartmentID becomes -1.
            // ID, ReportParameterID, UserID and BlockValue are required.
            List<BlockReportParameterHistoryLine> fList = new List<BlockReportParameterHistoryLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_BLOCKREPORTPARAMETERHISTORY_BY_REPORTPARAMETERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new BlockReportParameterHistoryLine(Convert.ToInt32(fReader["ID"]), Convert.ToInt32(fReader["ReportParameterID"]), Convert.ToInt32(fReader["UserID"]), ReadText(fReader, "UserFullName"), fReader["RoleID"] != DBNull.Value ? Convert.ToInt32(fReader["RoleID"]) : -1, ReadText(fReader, "RoleName"), fReader["DepartmentID"] != DBNull.Value ? Convert.ToInt32(fReader["DepartmentID"]) : -1, ReadText(fReader, "DepartmentName"), ReadText(fReader, "OfficeName"), Convert.ToInt64(fReader["BlockValue"]), ReadText(fReader, "OperationDesription"), ReadText(fReader, "OperationData"), ReadText(fReader, "Comment")));
                }
            }
            return fList;
        }

        /// <summary>
        /// Выбранная строка отчета для ввода данных (MetricsList)
        /// </summary>
        public static void AddChangeReportParameterLineInSession(HttpSessionState ASession, ReportsParameterLine AReportsParameter)
        {
            // Keeps the row chosen for data entry under SESSION_CHANGE_REPORTPARAMETER_LINE. The
            // row chosen for flag editing uses its own key, so the two selections do not overwrite
            // each other.
            ASession[SESSION_CHANGE_REPORTPARAMETER_LINE] = AReportsParameter;
        }

        public static ReportsParameterLine GetChangeReportParameterLineFromSession(HttpSessionState ASession)
        {
            // Null when nothing was stored or the stored value is not a ReportsParameterLine.
            return ASession[SESSION_CHANGE_REPORTPARAMETER_LINE] as ReportsParameterLine;
        }

        /// <summary>
        /// Выбранная строка отчета для отметок (ChangeReportParameterBlock)
        /// </summary>
        public static void AddChangeReportParameterLineBlockInSession(HttpSessionState ASession, ReportsParameterLine AReportsParameter)
        {
            // Stored under SESSION_CHANGE_REPORTPARAMETER_LINE_BLOCK, apart from the data-entry
            // selection.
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
            // AOnlyWrite chooses between two procedures. Both results are read with the user flag,
            // so each must return a RegionUserFlag column.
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
            // Read without the user flag, so this procedure need not return RegionUserFlag, and
            // every region's flag is 0.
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
            // Also read without the user flag; the procedure selects the report's regions that are
            // not yet flagged.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ALL_UN_BLOCK_REGION_BY_REPORTPARAMETERID_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@ReportParameterID", AReportParameterID);
                return ReadReportRegionList(fCommand, false);
            }
        }

        /// <summary>
        /// Maps region rows. When AWithUserFlag is false, the &amp;&amp; stops before
        /// RegionUserFlag is read, so the column may be absent and the flag is 0. When it is true,
        /// a NULL flag also gives 0.
        /// </summary>
        private static List<RegionLine> ReadReportRegionList(SqlCommand ACommand, bool AWithUserFlag)
        {
            List<RegionLine> fList = new List<RegionLine>();
            ACommand.Connection.Open();
            using (var fReader = ACommand.ExecuteReader())
            {
                while (fReader.Read())
                    fList.Add(new RegionLine(Convert.ToInt32(fReader["ID"]), ReadText(fReader, "RegionName"), ReadText(fReader, "RegionCode"), ReadText(fReader, "RegionSort"), AWithUserFlag && fReader["RegionUserFlag"] != DBNull.Value ? Convert.ToInt64(fReader["RegionUserFlag"]) : 0L));
            }
            return fList;
        }

        /// <summary>
        /// Показатели отчета со значениями фактов по выбранным регионам: части KROSQLs.DinamicSQLSelectFactSection*
        /// в порядке Select + (по региону) AddRegionSelect + From + (по региону) AddRegionLeftJoin + Where + Order
        /// </summary>
        public static List<DinamicMetricReportLine> GetMetricReportListFull(ReportsParameterLine AReportsParameter, List<RegionLine> ARegionList)
        {
            // Builds the SQL text on each call, adding columns and a left join for every region in
            // ARegionList. Returns one line per metric, holding a fact entry for each region in
            // list order. Example for regions 2 and 5: the select gets the region part twice, with
            // @Number replaced by 2 and by 5. The joins compare against @RegionID2 and @RegionID5,
            // which carry the values 2 and 5. With an empty region list, only the fixed parts
            // remain and every line has no facts.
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
                    // Only the integer region ID enters the text, as digits; no name or other text
                    // of the region is spliced in.
                    fSelect += KROSQLs.DinamicSQLSelectFactSectionAddRegionSelect.Replace("@Number", fNumber);
                    // The order of the two Replace calls matters. "= @Number" becomes a parameter
                    // reference first, and only then do the remaining @Number marks become the
                    // bare number. Reversed, the join would compare against the literal number and
                    // never use @RegionIDn.
                    fLeftJoin += KROSQLs.DinamicSQLSelectFactSectionAddRegionLeftJoin.Replace("= @Number", "= @RegionID" + fNumber).Replace("@Number", fNumber);
                    // Each region adds a parameter named after its ID, so the region IDs in
                    // ARegionList must be distinct.
                    fCommand.Parameters.AddWithValue("@RegionID" + fNumber, fRegion.RegionID);
                }
                // Final order of the text: select with region columns, fixed from part, region
                // joins, where, order by.
                fCommand.CommandText = fSelect + KROSQLs.DinamicSQLSelectFactSectionFrom + fLeftJoin + KROSQLs.DinamicSQLSelectFactSectionWhere + KROSQLs.DinamicSQLSelectFactSectionOrder;
                // These fixed parameters come after the region ones; SqlClient binds parameters by
                // name, so their order in the collection does not matter.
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
                        // MetricID is read as a long; the line starts with no facts and gets one
                        // per region below.
                        DinamicMetricReportLine fLine = new DinamicMetricReportLine(Convert.ToInt64(fReader["MetricID"]), ReadText(fReader, "MetricName"), ReadText(fReader, "MetricCode"), ReadText(fReader, "MetricSort"), ReadText(fReader, "MetricScreenCode"), fReader["MetricFlag"] != DBNull.Value ? Convert.ToInt64(fReader["MetricFlag"]) : 0L);
                        foreach (RegionLine fRegion in ARegionList)
                        {
                            string fNumber = fRegion.RegionID.ToString();
                            // Columns are found by name, with the region number as suffix:
                            // FactID5, FactYearPlan5, FactCumulativePlan5 and FactMade5 for region
                            // 5. A NULL fact ID or value stays null, so a metric with no stored
                            // fact for a region still gets an entry. The last argument is always
                            // 0.
                            fLine.MetricRegionFactList.Add(new DinamicFactLine(fRegion.RegionID, fReader["FactID" + fNumber] != DBNull.Value ? Convert.ToInt64(fReader["FactID" + fNumber]) : (long?)null, ReadFactValue(fReader, "FactYearPlan" + fNumber), ReadFactValue(fReader, "FactCumulativePlan" + fNumber), ReadFactValue(fReader, "FactMade" + fNumber), 0L));
                        }
                        fList.Add(fLine);
                    }
                }
            }
            // One line per result row, in the order set by the query's order part.
            return fList;
        }

        /// <summary>
        /// NULL becomes a null double rather than 0, which keeps "no value entered" apart from a
        /// real 0.
        /// </summary>
        private static double? ReadFactValue(SqlDataReader AReader, string AColumn)
        {
            return AReader[AColumn] != DBNull.Value ? Convert.ToDouble(AReader[AColumn]) : (double?)null;
        }

        /// <summary>
        /// Any non-NULL value becomes text through ToString and NULL becomes an empty string; an
        /// unknown column name throws IndexOutOfRangeException from the reader.
        /// </summary>
        private static string ReadText(SqlDataReader AReader, string AColumn)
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
            // Reads one row per region for the user. BalanceRegionID stays null for a region
            // without a rights record; InsertUserBalanceCheck fills it, and UpdateUserBalanceCheck
            // needs it. RegionID, UserID and Flag are required.
            List<UserBalanceCheckLine> fList = new List<UserBalanceCheckLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_USER_BALANCE_CHECK_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@UserID", AUserID);
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    while (fReader.Read())
                        fList.Add(new UserBalanceCheckLine(Convert.ToInt32(fReader["RegionID"]), Convert.ToInt32(fReader["UserID"]), fReader["BalanceRegionID"] != DBNull.Value ? Convert.ToInt32(fReader["BalanceRegionID"]) : (int?)null, ReadText(fReader, "BalanceRegionName"), ReadText(fReader, "BalanceRegionCode"), ReadText(fReader, "BalanceRegionSort"), Convert.ToInt64(fReader["Flag"])));
                }
            }
            return fList;
        }

        /// <summary>
        /// Добавление записи прав (новый ID записывается в BalanceRegionID)
        /// </summary>
        public static void InsertUserBalanceCheck(UserBalanceCheckLine AUserBalanceCheck)
        {
            // Inserts a rights record for UserID and RegionID and stores the returned ID in
            // BalanceRegionID, so later changes to the same object can go through
            // UpdateUserBalanceCheck.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.INSERT_USER_BALANCE_CHECK_SP_NAME, CommandType = CommandType.StoredProcedure };
                fCommand.Parameters.AddWithValue("@UserID", AUserBalanceCheck.UserID);
                fCommand.Parameters.AddWithValue("@RegionID", AUserBalanceCheck.RegionID);
                fCommand.Parameters.AddWithValue("@Flag", AUserBalanceCheck.Flag);
                fConnection.Open();
                // Convert.ToInt32 turns a null scalar into 0, so a procedure that returns no row
                // leaves BalanceRegionID at 0 rather than null.
                AUserBalanceCheck.BalanceRegionID = Convert.ToInt32(fCommand.ExecuteScalar());
            }
        }

        /// <summary>
        /// Изменение записи прав с ID BalanceRegionID
        /// </summary>
        public static void UpdateUserBalanceCheck(UserBalanceCheckLine AUserBalanceCheck)
        {
            // Changes only Flag on the record whose ID is BalanceRegionID; UserID and RegionID are
            // not sent.
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.UPDATE_USER_BALANCE_CHECK_SP_NAME, CommandType = CommandType.StoredProcedure };
                // BalanceRegionID must hold a value, either set by InsertUserBalanceCheck or read
                // from the database. A null would give @ID no value, and SqlClient would treat it
                // as not supplied.
                fCommand.Parameters.AddWithValue("@ID", AUserBalanceCheck.BalanceRegionID);
                fCommand.Parameters.AddWithValue("@Flag", AUserBalanceCheck.Flag);
                fConnection.Open();
                fCommand.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
