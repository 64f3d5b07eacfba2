/*
 * Holds one row of report parameters: month, year, report type, department, contractor, a comment
 * and a long ReportFlag. SetFlagFields derives the three ReportIsCheck booleans from ReportFlag,
 * and every constructor and every flag-changing method calls it last, so after each public call
 * the booleans match the flag. The flag is changed either as a whole through SetReportFlag or one
 * value at a time through the paired Check/UnCheck methods for the Economic, Filial and Region
 * values of BlokListReportData. -1 marks an unset ID and empty strings mark unset text.
 */
using System;

namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия (строка) параметров для отчетов
    /// </summary>
    [Serializable]
    public class ReportsParameterLine
    {
        #region Свойства

        /// <summary>
        /// Stays -1 until a real record ID is supplied; only the first constructor and
        /// SetReportParameterID change it.
        /// </summary>
        public int ReportParameterID { get; private set; }
        public int MonthID { get; set; }
        public string MonthName { get; set; }
        public int YearID { get; set; }
        public string YearName { get; set; }
        public int TypeID { get; set; }
        public string TypeReportName { get; set; }
        public string ViewType { get; set; }
        public int DepartmentID { get; set; }
        public string DepartmentCode { get; set; }
        public string DepartmentName { get; set; }
        public string DepartmentCategory { get; set; }
        public string DepartmentSort { get; set; }
        public int ContractorID { get; set; }
        /// <summary>
        /// Can only be written inside the class, by the constructors and Set methods, each of which
        /// then recomputes the booleans.
        /// </summary>
        public long ReportFlag { get; private set; }
        public string Comment { get; set; }


        #region Признаки

        /// <summary>
        /// These mirror bits of ReportFlag and are recomputed by SetFlagFields rather than set on
        /// their own.
        /// </summary>
        public bool ReportIsCheckEconomic { get; private set; }
		public bool ReportIsCheckFilial { get; private set; }
		public bool ReportIsCheckRegion { get; private set; }

        #endregion

        #endregion

        #region Конструкторы

        /// <summary>
        /// Takes the record ID as given, without the positive check that SetReportParameterID
        /// applies, then derives the booleans from AReportFlag.
        /// </summary>
        public ReportsParameterLine(int AReportParameterID, int AMonthID, string AMonthName, int AYearID,
                string AYearName, int ATypeID, string ATypeReportName, string AViewType, int ADepartmentID,
                string ADepartmentCode, string ADepartmentName, string ADepartmentCategory, string ADepartmentSort,
                int AContractorID, long AReportFlag, string AComment)
        {
            ReportParameterID = AReportParameterID;
            MonthID = AMonthID;
            MonthName = AMonthName;
            YearID = AYearID;
            YearName = AYearName;
            TypeID = ATypeID;
            TypeReportName = ATypeReportName;
            ViewType = AViewType;
            DepartmentID = ADepartmentID;
            DepartmentCode = ADepartmentCode;
            DepartmentName = ADepartmentName;
            DepartmentCategory = ADepartmentCategory;
            DepartmentSort = ADepartmentSort;
            ContractorID = AContractorID;
            ReportFlag = AReportFlag;
            Comment = AComment;

            SetFlagFields();// Обновление флагов
        }

        /// <summary>
        /// Same as the first constructor but for a row without a record ID yet: the ID is fixed at
        /// -1.
        /// </summary>
        public ReportsParameterLine(int AMonthID, string AMonthName, int AYearID,
                string AYearName, int ATypeID, string ATypeReportName, string AViewType, int ADepartmentID,
                string ADepartmentCode, string ADepartmentName, string ADepartmentCategory, string ADepartmentSort,
                int AContractorID, long AReportFlag, string AComment)
        {
            ReportParameterID = -1;
            MonthID = AMonthID;
            MonthName = AMonthName;
            YearID = AYearID;
            YearName = AYearName;
            TypeID = ATypeID;
            TypeReportName = ATypeReportName;
            ViewType = AViewType;
            DepartmentID = ADepartmentID;
            DepartmentCode = ADepartmentCode;
            DepartmentName = ADepartmentName;
            DepartmentCategory = ADepartmentCategory;
            DepartmentSort = ADepartmentSort;
            ContractorID = AContractorID;
            ReportFlag = AReportFlag;
            Comment = AComment;

            SetFlagFields();// Обновление флагов
        }

        /// <summary>
        /// Every ID is -1, every string is empty and the flag is 0, so all three booleans come out
        /// false.
        /// </summary>
        public ReportsParameterLine()
        {
            ReportParameterID = -1;
            MonthID = -1;
            MonthName = "";
            YearID = -1;
            YearName = "";
            TypeID = -1;
            TypeReportName = "";
            ViewType = "";
            DepartmentID = -1;
            DepartmentCode = "";
            DepartmentName = "";
            DepartmentCategory = "";
            DepartmentSort = "";
            ContractorID = -1;
            ReportFlag = 0;
            Comment = "";

            SetFlagFields();// Обновление флагов
        }

        #endregion

        #region Методы

        /// <summary>
        /// Обновление свойства ReportParameterID
        /// </summary>
        /// <param name="AReportParameterID">ID в справ. таблице параметров для отчетов</param>
        public void SetReportParameterID(int AReportParameterID)
        {
            // Zero and negative values become -1; for example, SetReportParameterID(0) leaves
            // ReportParameterID at -1.
            if (AReportParameterID > 0)
                ReportParameterID = AReportParameterID;
            else
                ReportParameterID = -1;
        }

        /// <summary>
        /// Обновление Свойства ReportFlag
        /// </summary>
        /// <param name="AReportFlag">Флаг</param>
        public void SetReportFlag(int AReportFlag)
        {
            // The parameter is an int widened to long, so only bits within the int range can be
            // set here. Anything at or below zero resets the flag: SetReportFlag(-3) gives
            // ReportFlag 0 and all three booleans false.
            if (AReportFlag > 0)
                ReportFlag = AReportFlag;
            else
                ReportFlag = 0;

            // Without this call the booleans would keep the values of the previous flag.
            SetFlagFields();// Обновление флагов
        }

        /// <summary>
        /// Обновление свойств флагов по свойству ReportFlag
        /// </summary>
        public void SetFlagFields()
        {
            // Each test needs every bit of the enum value to be set, not just one of them, before
            // the boolean becomes true.
            if ((ReportFlag & (long)BlokListReportData.Economic) == (long)BlokListReportData.Economic) { ReportIsCheckEconomic = true; } else { ReportIsCheckEconomic = false; }
            if ((ReportFlag & (long)BlokListReportData.Filial) == (long)BlokListReportData.Filial) { ReportIsCheckFilial = true; } else { ReportIsCheckFilial = false; }
            if ((ReportFlag & (long)BlokListReportData.Region) == (long)BlokListReportData.Region) { ReportIsCheckRegion = true; } else { ReportIsCheckRegion = false; }
        }

        /// <summary>
        /// Обновление Свойства ReportFlag
        /// </summary>
        public void SetReportIsCheckEconomic()
        {
            // OR sets the Economic bits and leaves all other bits as they were, so calling it
            // twice has the same result as calling it once.
            ReportFlag = ReportFlag | (long)BlokListReportData.Economic;
            SetFlagFields();
        }

        /// <summary>
        /// Обновление Свойства ReportFlag
        /// </summary>
        public void SetReportIsUnCheckEconomic()
        {
            // AND with the complement clears only the Economic bits; other values such as Filial
            // keep their state.
            ReportFlag = ReportFlag & ~(long)BlokListReportData.Economic;
            SetFlagFields();
        }

        /// <summary>
        /// Обновление Свойства ReportFlag
        /// </summary>
        public void SetReportIsCheckFilial()
        {
            // Same pattern as the Economic pair, applied to the Filial value.
            ReportFlag = ReportFlag | (long)BlokListReportData.Filial;
            SetFlagFields();
        }

        /// <summary>
        /// Обновление Свойства ReportFlag
        /// </summary>
        public void SetReportIsUnCheckFilial()
        {
            ReportFlag = ReportFlag & ~(long)BlokListReportData.Filial;
            SetFlagFields();
        }

        /// <summary>
        /// Обновление Свойства ReportFlag
        /// </summary>
        public void SetReportIsCheckRegion()
        {
            // Same pattern for the Region value; the recompute after it is what updates
            // ReportIsCheckRegion.
            ReportFlag = ReportFlag | (long)BlokListReportData.Region;
            SetFlagFields();
        }

        /// <summary>
        /// Обновление Свойства ReportFlag
        /// </summary>
        public void SetReportIsUnCheckRegion()
        {
            // Clearing a bit that is already clear leaves ReportFlag unchanged.
            ReportFlag = ReportFlag & ~(long)BlokListReportData.Region;
            SetFlagFields();
        }
        #endregion
    }
}
