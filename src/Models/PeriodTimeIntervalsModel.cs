using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.UI;
using LANNOFEN.Models;


namespace LANNOFEN.Models
{
    /// <summary>
    ////DepartmentIDInPeriodLine - класс для заполенния структуры параметров "включения" и "активности",
    ////при подчинении непосредственно - Подразделение - Показатель
    /// </summary>
    [Serializable]
    public class DepartmentIDInPeriodLine
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        ////DepListInPeriodID - ID отбора подразделений на период - [LANNOFEN].[dbo].[DepartmentList]
        /// </summary>
        public int DepListInPeriodID { get; set; }
        /// <summary>
        ////DepartmentID - ID Подразделение - [LANNOFEN].[dbo].[REF_Department]
        /// </summary>
        public int DepartmentID { get; set; }
        /// <summary>
        ////DepartmentName - Название подразделения
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        ////DepartmentSort - Сортировка подразделения
        /// </summary>
        public string DepartmentSort { get; set; }
        /// <summary>
        ////DepartmentCode - Код подразделения
        /// </summary>
        public string DepartmentCode { get; set; }
        // ------------------------------------------------------------
        /// <summary>
        /// Flag - далее идут все "включатели" и "атрибуты"
        /// </summary>
        public int Flag { get; private set; }
        /// <summary>
        /// DepartmentIDCheckedInPeriod - Если указан префикс "NotChecked" - значит при подчинении непосредственно "Подразделение - Показатель" - параметр "включения" отсутствует
        /// </summary>
        public bool DepartmentIDCheckedInPeriod { get; private set; }

        /// <summary>
        /// Конструктор заполнения всей структуры  - DepartmentIDInPeriodLine
        /// </summary>
        /// <param name="AID">Ссылка DepartmentIDInPeriodLine на ID в таблице [dbo].[DepartmentIDComposition]</param>
        /// <param name="ADepListInPeriodID">Ссылка DepartmentIDInPeriodLine на ID в таблице [dbo].[DepartmentList]</param>
        /// <param name="ADepartmentID">Ссылка DepartmentIDInPeriodLine на ID в таблице [dbo].[REF_Department]</param>
        /// <param name="ADepartmentName">Название подразделения</param>
        /// <param name="ADepartmentSort">Сортировка подразделения</param>
        /// <param name="ADepartmentCode">Код подразделения</param>
        /// <param name="AFlag">Флаг. Все "включатели" данных, битовые поля</param>
        public DepartmentIDInPeriodLine(int AID, int ADepListInPeriodID, int ADepartmentID, string ADepartmentName, string ADepartmentSort, string ADepartmentCode, int AFlag)
        {
            this.ID = AID;
            this.DepListInPeriodID = ADepListInPeriodID;
            this.DepartmentID = ADepartmentID;
            this.DepartmentName = ADepartmentName;
            this.DepartmentSort = ADepartmentSort;
            this.DepartmentCode = ADepartmentCode;
            this.Flag = AFlag;
            // Flag must be assigned before SetFlagFields runs, because the inclusion property is
            // derived from bit 1 of Flag.
            this.SetFlagFields();
        }
        /// <summary>
        /// Конструктор устанавливает все параметры в значения по умолчанию
        /// </summary>
        public DepartmentIDInPeriodLine()
        {
            this.ID = -1;
            this.DepListInPeriodID = -1;
            this.DepartmentID = -1;
            this.DepartmentName = String.Empty;
            this.DepartmentSort = String.Empty;
            this.DepartmentCode = String.Empty;
            this.Flag = 0;
            // With Flag 0, bit 1 is clear, so a default object starts with
            // DepartmentIDCheckedInPeriod false.
            this.SetFlagFields(); //заполняем все "включатели" данных и "атрибуты"
        }
        /// <summary>
        /// SetID - Присвоить ключевое значение - ID Регионов
        /// </summary>
        /// <param name="AID">Ключевое значение - ID Регионов</param>
        public void SetID(int AID)
        {
            // Only positive keys are kept. Zero or a negative value becomes -1, which is the same
            // marker the default constructor uses for "no record".
            if (AID > 0)
            {
                this.ID = AID;
            }
            else
            {
                this.ID = -1;
            }
        }
        /// <summary>
        /// SetFlag - Автоматически заполняем все "включатели" данных и "атрибуты"
        /// </summary>
        /// <param name="AFlag">Параметры структуры, битовые поля таблицы [dbo].[DepartmentIDComposition]</param>
        public void SetFlag(int AFlag)
        {
            // Negative input, including values with the sign bit set, becomes 0 and is not masked.
            // For example, -1 clears every flag, including bit 1.
            if (AFlag > 0) //положительное, то присваиваем из параметра
            {
                this.Flag = AFlag;
            }
            else
            {
                this.Flag = 0;
            }
            // This re-derives the bool properties so they match the new Flag value.
            this.SetFlagFields();
        }
        /// <summary>
        /// SetFlagValue - Расчитывает битовые параметры полей показателей - структура DepartmentIDInPeriodLine
        /// </summary>
        public void SetFlagValue()
        {
            // The flag is rebuilt from scratch out of the bool properties. Any bits other than bit
            // 1 that were present in Flag are discarded. For example, Flag 5 with
            // DepartmentIDCheckedInPeriod true becomes 1.
            int F=0;

            // --- FLAG ---
            if (this.DepartmentIDCheckedInPeriod)
                F = F | 1;

            // This is the reverse of SetFlagFields. Flag and DepartmentIDCheckedInPeriod stay
            // consistent only as long as bit 1 is the only bit mapped in both methods.
            this.Flag = F;
        }

        /// <summary>
        /// SetFlagFields - Разбор битовых параметров DepartmentIDInPeriodLine 
        /// </summary>
        public void SetFlagFields()
        {
            // --- флаг
            if ((this.Flag & 1) == 1)
                this.DepartmentIDCheckedInPeriod = true;
            else
                this.DepartmentIDCheckedInPeriod = false;
        }
        /// <summary>
        ///DepartmentIDCheckedInPeriod - Установить только этот параметр в структуре DepartmentIDInPeriodLine
        /// Предварительно связав DepartmentList и RegionList через  DepartmentIDInPeriodLine
        /// </summary>
        /// <param name="ADepartmentIDCheckedInPeriod">Если указан префикс "NotChecked" - значит при подчинении непосредственно "Подразделение - Показатель" - параметр "включения" отстуствует</param>
        public void SetDepartmentIDCheckedInPeriod(bool ADepartmentIDCheckedInPeriod)
        {
            // The bool is set first and Flag is then recomputed from it. Reversing these two steps
            // would write the old state of the bool into Flag.
            this.DepartmentIDCheckedInPeriod = ADepartmentIDCheckedInPeriod;
            // Flag has a private setter, so this call is how a change to the inclusion property
            // gets into the stored bit field.
            this.SetFlagValue();
        }
    }
    /// <summary>
    /// DepartmentLine - класс для заполенния структуры [LANNOFEN].[dbo].[REF_Department]
    /// </summary> 
    [Serializable]
    public class DepartmentLine
    {
        /// <summary>
        /// DepartmentID - ID Подразделения - [LANNOFEN].[dbo].[REF_Department]
        /// </summary>
        public int DepartmentID { get; private set; }
        /// <summary>
        ////DepartmentName - Название подразделения
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        ////DepartmentSort - Сортировка подразделения
        /// </summary>
        public string DepartmentSort { get; set; }
        /// <summary>
        ////DepartmentCode - Код подразделения
        /// </summary>
        public string DepartmentCode { get; set; }
        // ------------------------------------------------------------
        /// <summary>
        /// DepartmentCategory - Категория подразделения - не полный перечень  - DIRECTION и ORGANIZATION (DepartmentCategory=0. or DepartmentCategory=1. or DepartmentCategory=2.)
        /// </summary>
        public int? DepartmentCategory { get; private set; }
        /// <summary>
        /// DepartmentCategory - только исполнитель
        /// </summary>
        public bool OnlyPerformerFlag { get; private set; }
        /// <summary>
        /// DepartmentChecked - подразделение выделенное/не выделенное - (DepartmentChecked = true/false)
        /// </summary>
        public bool DepartmentChecked { get; set; }
        /// <summary>
        /// Конструктор заполнения всей структуры  - DepartmentLine
        /// </summary>
        /// <param name="AID">Ссылка DepartmentLine - ID Подразделения - [LANNOFEN].[dbo].[REF_Department]</param>
        /// <param name="ADepartmentName">Название подразделения</param>
        /// <param name="ADepartmentSort">Сортировка подразделения</param>
        /// <param name="ADepartmentCode">Код подразделения</param>
        /// <param name="ADepartmentCategory">Категория подразделения</param>
        /// <param name="ADepartmentChecked">Подразделение выделенное (включенное на ввод)</param>
        public DepartmentLine(int AID, string ADepartmentName, string ADepartmentSort, string ADepartmentCode, int? ADepartmentCategory, bool ADepartmentChecked=false)
        {
            this.DepartmentID = AID;
            this.DepartmentName = ADepartmentName;
            this.DepartmentSort = ADepartmentSort;
            this.DepartmentCode = ADepartmentCode;
            this.DepartmentCategory = ADepartmentCategory;
            this.DepartmentChecked = ADepartmentChecked;
            // Bit 1 of the category is read after it has been assigned. A null category makes the
            // masked value null, the comparison with 1 is false, and so OnlyPerformerFlag is
            // false.
            this.SetFlagFields();
        }
        /// <summary>
        /// Конструктор устанавливает все параметры в значения по умолчанию
        /// </summary>
        public DepartmentLine()
        {
            this.DepartmentID = -1;
            this.DepartmentName = String.Empty;
            this.DepartmentSort = String.Empty;
            this.DepartmentCode = String.Empty;
            // The default object gets category 0, not null, so a default object always has
            // OnlyPerformerFlag false.
            this.DepartmentCategory = 0;
            this.DepartmentChecked = false;
            this.SetFlagFields();
        }
        /// <summary>
        /// SetDepartmentID - Присвоить ключевое значение - DepartmentID
        /// </summary>
        /// <param name="ADepartmentID">Ключевое значение - DepartmentID</param>
        public void SetDepartmentID(int ADepartmentID)
        {
            // A positive ID is kept. Any other value becomes -1, the same marker the default
            // constructor uses.
            if (ADepartmentID > 0)
            {
                this.DepartmentID = ADepartmentID;
            }
            else
            {
                this.DepartmentID = -1;
            }
        }
        /// <summary>
        /// SetFlag - Автоматически заполняем все "включатели" данных и "атрибуты"
        /// </summary>
        /// <param name="AFlag">Параметры структуры, битовые поля таблицы</param>
        public void SetFlag(int AFlag)
        {
            // SetFlag writes the category itself, not a separate flag. A value of zero or below
            // becomes 0 and therefore clears OnlyPerformerFlag.
            if (AFlag > 0) //положительное, то присваиваем из параметра
            {
                this.DepartmentCategory = AFlag;
            }
            else
            {
                this.DepartmentCategory = 0;
            }
            // Without this call, OnlyPerformerFlag would keep the value derived from the previous
            // category.
            this.SetFlagFields();
        }
        /// <summary>
        /// SetFlagFields - Разбор битовых параметров DepartmentLine 
        /// </summary>
        private void SetFlagFields()
        {
            // --- флаг - только исполнитель
            if (((this.DepartmentCategory) & 1) == 1) 
                this.OnlyPerformerFlag = true;
            else
                this.OnlyPerformerFlag = false;
        }

    }
    /// <summary>
    /// DepListInPeriodLine - класс для заполенния структуры [LANNOFEN].[dbo].[DepartmentList]
    /// Отбор подразделений для обработки на период - включается полностью, кроме выделенных перечисленных в [LANNOFEN].[dbo].[DepartmentIDComposition]
    /// </summary>
    [Serializable]
    public class DepListInPeriodLine
    {
        /// <summary>
        /// Лист для заполнения четырехчленной структуры, где:
        /// ParentDepartmenID = IDRegion  - выделен как парент, имена методов: связывания - Linked..., управления - Control...
        /// ChildDepartmentID, parentRegionID = parentID, childRegionID = DepartmenID
        /// </summary>
        private List<DepartmentLine> DepartmentList;

        // ------------------------------------------------------------
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// Name - Обязательное заполнение, отчет в инспекторе показательй
        /// один с одним, возможно удаление - один на один
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// MounthID - текущий месяц - [LANNOFEN].[dbo].[REF_Month]
        /// </summary>
        public int MounthID { get; set; }
        /// <summary>
        /// MounthName - Название текущего месяца 
        /// </summary>
        public string MounthName { get; set; }
        /// <summary>
        /// YearID - текущий год - [LANNOFEN].[dbo].[REF_Year]
        /// </summary>
        public int YearID { get; set; }
        /// <summary>
        /// YearNnamer - Название текущего года 
        /// </summary>
        public string YearName { get; set; }
        /// <summary>
        /// DateIn - дата ввода
        /// </summary>
        public DateTime DateIn { get; set; }
        /// <summary>
        /// Flag - далее идут все "включатели" и "атрибуты"
        /// </summary>
        public int Flag { get; private set; }


        /// <summary>
        /// Конструктор заполнения всей структуры  - DepListInPeriodLine
        /// </summary>
        /// <param name="AID">Ссылка DepListInPeriodLine на ID в таблице [dbo].[DepartmentList]</param>
        /// <param name="AMonthID">текущий месяц - [LANNOFEN].[dbo].[REF_Month]</param>
        /// <param name="AMounthName">Название текущего месяца </param>
        /// <param name="AYearID">текущий год - [LANNOFEN].[dbo].[REF_Year]</param>
        /// <param name="AYearName">Название текущего года </param>
        /// <param name="ADateIn">дата ввода</param>
        /// <param name="AFlag">Флаг. Все "включатели" данных, битовые поля</param>
        public DepListInPeriodLine(int AID, int AMonthID, string AMounthName, int AYearID, string AYearName, DateTime ADateIn, int AFlag)
        {
            this.ID = AID;
            // Name is always set from a constant and ignores the constructor parameters.
            this.Name = Contents.LANNOFENConstants.MessageIncludedDepartment;
            this.MounthID = AMonthID;
            this.MounthName = AMounthName;
            this.YearID = AYearID;
            this.YearName = AYearName;
            this.DateIn = ADateIn;
            this.Flag = AFlag;
            // For this class SetFlagFields is empty, so no properties are derived from Flag.
            this.SetFlagFields();
        }
        /// <summary>
        /// Конструктор устанавливает все параметры в значения по умолчанию
        /// </summary>
        public DepListInPeriodLine()
        {
            this.ID = -1;
            this.Name = Contents.LANNOFENConstants.MessageIncludedDepartment;
            this.MounthID = -1;
            this.MounthName = String.Empty;
            this.YearID = -1;
            this.YearName = String.Empty;
            // The default date is today's date, with no time part, taken when the object is
            // created.
            this.DateIn = DateTime.Today;
            this.Flag = 0;
            this.SetFlagFields(); //заполняем все "включатели" данных и "атрибуты"
        }
        /// <summary>
        /// SetID - Присвоить ключевое значение - ID Регионов
        /// </summary>
        /// <param name="AID">Ключевое значение - ID Регионов</param>
        public void SetID(int AID)
        {
            // A positive ID is kept. Any other value becomes -1.
            if (AID > 0)
            {
                this.ID = AID;
            }
            else
            {
                this.ID = -1;
            }
        }
        /// <summary>
        /// SetFlag - Автоматически заполняем все "включатели" данных и "атрибуты"
        /// </summary>
        /// <param name="AFlag">Параметры структруры - битовые поля таблицы [dbo].[DepListInPeriod]""</param>
        public void SetFlag(int AFlag)
        {
            // A value of zero or below is stored as 0.
            if (AFlag > 0) //положительное, то присваиваем из параметра
            {
                this.Flag = AFlag;
            }
            else
            {
                this.Flag = 0;
            }
            this.SetFlagFields();
        }
        /// <summary>
        /// SetFlagFields - Разбор битовых параметров DepListInPeriodLine 
        /// </summary>
        public void SetFlagFields()
        {
        }
    }
    /// <summary>
    /// DepIncludeRegionLine - класс для заполенния структуры [LANNOFEN].[dbo].[DepIncludeRegionList]
    /// здесь учтено, если регион или показатель удалены по какой либо причине
    /// "хранимые процедуры" предоставляющих фрейму списки [LANNOFEN].[dbo].[DepIncludeRegionDirectionList]
    /// </summary>
    [Serializable]
    public class DepIncludeRegionLine
    {
        /// <summary>
        /// Лист для заполнения четырехчленной структуры, где:
        /// ParentRegionID = IDRegion  - выделен как парент, имена методов: связывания - Linked..., управления - Control...
        /// ChildDirectionID, parentRegionID = parentID, childRegionID = RegionID
        /// </summary>
        private List<RegionLine> RegionList; //исключить регионы
        // ------------------------------------------------------------
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// DepartmentID - ID Подразделения "Общая карта" из [LANNOFEN].[dbo].[REF_Department]
        /// </summary>
        public int DepartmentID { get; set; }
        /// <summary>
        /// DepartmentName - Название подразделения
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// DepartmentSort - Сортировка подразделения
        /// </summary>
        public string DepartmentSort { get; set; }
        /// <summary>
        /// DepartmentCode - Код подразделения
        /// </summary>
        public string DepartmentCode { get; set; }
        /// <summary>
        /// MounthID - Текущий месяц из [LANNOFEN].[dbo].[REF_Month]
        /// </summary>
        public int MounthID { get; set; }
        /// <summary>
        /// MounthName - Название текущего месяца 
        /// </summary>
        public string MounthName { get; set; }
        /// <summary>
        /// YearID - Текущий год из [LANNOFEN].[dbo].[REF_Year]
        /// </summary>
        public int YearID { get; set; }
        /// <summary>
        /// YearNnamer - Название текущего года 
        /// </summary>
        public string YearName { get; set; }
        /// <summary>
        /// DateIn - Дата ввода
        /// </summary>
        public DateTime DateIn { get; set; }
        /// <summary>
        /// Flag - Далее идут все "включатели" и "атрибуты"
        /// </summary>
        public int Flag { get; private set; }

        /// <summary>
        /// Конструктор заполнения всей структуры  - DepIncludeRegionLine
        /// </summary>
        /// <param name="AID">Ссылка DepIncludeRegionLine на ID в таблице [dbo].[DepIncludeRegionsList]</param>
        /// <param name="ADepartmentID">ID подразделения - Полный перечень - [LANNOFEN].[dbo].[REF_Department]</param>     
        /// <param name="ADepartmentName">Название подразделения</param>     
        /// <param name="ADepartmentSort">Сортировка подразделения</param>     
        /// <param name="ADepartmentCode">Код подразделения</param> 
        /// <param name="AMonthID">Текущий месяц из [LANNOFEN].[dbo].[REF_Month]</param>
        /// <param name="AMounthName">Название текущего месяца (Январь, Февраль,...)</param>
        /// <param name="AYearID">Текущий год из [LANNOFEN].[dbo].[REF_Year]</param>
        /// <param name="AYearName">Название текущего года </param>
        /// <param name="ADateIn">Дата ввода</param>
        /// <param name="AFlag">Флаг. Все "включатели" данных, битовые поля</param>
        public DepIncludeRegionLine(int AID, int ADepartmentID, string ADepartmentName, string ADepartmentSort, string ADepartmentCode, int AMonthID, string AMounthName, int AYearID, string AYearName, DateTime ADateIn, int AFlag)
        {
            this.ID = AID;
            this.DepartmentID = ADepartmentID;
            this.DepartmentName = ADepartmentName;
            this.DepartmentCode = ADepartmentCode;
            this.DepartmentSort = ADepartmentSort;
            this.MounthID = AMonthID;
            this.MounthName = AMounthName;
            this.YearID = AYearID;
            this.YearName = AYearName;
            this.DateIn = ADateIn;
            this.Flag = AFlag;
            // SetFlagFields is empty here too, so Flag is only stored.
            this.SetFlagFields();
        }
        /// <summary>
        /// Конструктор устанавливает все параметры в значения по умолчанию
        /// </summary>
        public DepIncludeRegionLine()
        {
            this.ID = -1;
            this.DepartmentID = -1;
            this.DepartmentName = String.Empty;
            this.DepartmentSort = String.Empty;
            this.DepartmentCode = String.Empty;
            this.MounthID = -1;
            this.MounthName = "";
            this.YearID = -1;
            this.YearName = "";
            this.DateIn = DateTime.Today;
            this.Flag = 0;
            this.SetFlagFields(); //заполняем все "включатели" данных и "атрибуты"
        }
        /// <summary>
        /// SetID - Присвоить ключевое значение - ID Регионов
        /// </summary>
        /// <param name="AID">Ключевое значение - ID Регионов</param>
        public void SetID(int AID)
        {
            // A positive ID is kept. Any other value becomes -1.
            if (AID > 0)
            {
                this.ID = AID;
            }
            else
            {
                this.ID = -1;
            }
        }
        /// <summary>
        /// SetFlag - Автоматически заполняем все "включатели" данных и "атрибуты"
        /// </summary>
        /// <param name="AFlag">Параметры структруры - битовые поля таблицы [dbo].[DepIncludeRegionsList]</param>
        public void SetFlag(int AFlag)
        {
            // A value of zero or below is stored as 0.
            if (AFlag > 0) //положительное, то присваиваем из параметра
            {
                this.Flag = AFlag;
            }
            else
            {
                this.Flag = 0;
            }
            this.SetFlagFields();
        }
        /// <summary>
        /// SetFlagFields - Разбор битовых параметров DepIncludeRegionLine 
        /// </summary>
        public void SetFlagFields()
        {
        }
      

    }
    /// <summary>
    /// DinamicFactLine - класс для заполенния факта показателя:
    /// Факта показателя из [LANNOFEN].[dbo].[FactVariablePeriodList] - все значения
    /// годовой план - [LANNOFEN].[dbo].[DirectionCoordinatesList]
    /// итоговые планы и фактические значения из [LANNOFEN].[dbo].[DirectionMonthCoordinatesList]
    /// фактические значения вычисляются функцией [dbo].[LANNOFEN_F_GetFactValue]
    /// </summary>
    [Serializable]
    public class DinamicFactLine
    {
        // ------------------------------------------------------------
        /// <summary>
        /// DirectionID - ID Показателя - [LANNOFEN].[dbo].[REF_Direction]
        /// </summary>
        public int RegionDirectionID { get; set; }
        /// <summary>
        /// FactID - ID Факта показателя - [LANNOFEN].[dbo].[FactVariablePeriodList]
        /// </summary>
        public long? FactID { get; set; }
        /// <summary>
        /// FactYearPlan - годовой план - [LANNOFEN].[dbo].[DirectionCoordinatesList]
        /// </summary>
        public double? FactYearPlan { get; set; }
        /// <summary>
        /// FactCumulativePlan - [факт+] нарастающий итог на конец месяца (ThresholdID=2)
        /// </summary>
        public double? FactCumulativePlan { get; set; }
        /// <summary>
        /// FactMade - [факт]- вычисляется функцией LANNOFEN_F_GetFactValue
        /// </summary>
        public double? FactMade { get; set; }
        /// <summary>
        /// FactFlag - далее идут все "включатели" и "атрибуты"
        /// </summary>
        public long FactFlag { get; set; }

        /// <summary>
        /// Конструктор заполнения всей структуры  - DinamicFactLine
        /// </summary>
        /// <param name="ARegionDirectionID">ДНО - атрибут регионального справочника в виде  LANNOFEN_V_REF_RegionList</param>
        /// <param name="AFactID">ID Факта показателя - [LANNOFEN].[dbo].[FactVariablePeriodList]</param>
        /// <param name="AFactYearPlan">годовой план - [LANNOFEN].[dbo].[DirectionCoordinatesList]</param>
        /// <param name="AFactCumulativePlan">[факт+] нарастающий итог на конец месяца (ThresholdID=2)</param>
        /// <param name="AFactMade">[факт]- вычисляется функцией LANNOFEN_F_GetFactValue</param>
        /// <param name="AFactFlag">Флаг. Все "включатели" данных, битовые поля</param>
        public DinamicFactLine(int ARegionDirectionID, long? AFactID, double? AFactYearPlan, double? AFactCumulativePlan, double? AFactMade, long AFactFlag)
        {
            this.RegionDirectionID = ARegionDirectionID;
            this.FactID = AFactID;
            this.FactYearPlan = AFactYearPlan;
            this.FactCumulativePlan = AFactCumulativePlan;
            this.FactMade = AFactMade;
            // FactFlag is stored as given and is not split into bits here.
            this.FactFlag = AFactFlag;
        }

        /// <summary>
        /// Конструктор устанавливает все параметры в значения по умолчанию
        /// </summary>
        /// <param name="ARegionDirectionID">ДНО - атрибут регионального справочника в виде  LANNOFEN_V_REF_RegionList</param>
        public DinamicFactLine(int ARegionDirectionID)
        {
            this.RegionDirectionID = ARegionDirectionID;
            // All values start as null to mean "no fact yet", which is different from a fact equal
            // to 0. Only RegionDirectionID is set.
            this.FactID = null;
            this.FactYearPlan = null;
            this.FactCumulativePlan = null;
            this.FactMade = null;
            this.FactFlag = 0;
        }
    }
    /// <summary>
    /// DinamicMetricReportLine - класс для заполенния метрик, справочник по показателям и фактам [LANNOFEN].[dbo].[REF_Direction]
    /// разворачивается на всех регионах и содержит в себе DinamicFactLine
    /// из [LANNOFEN].[dbo].[FactVariablePeriodList] - все значения
    /// годовой план - [LANNOFEN].[dbo].[DirectionCoordinatesList]
    /// итоговые планы и фактические значения из [LANNOFEN].[dbo].[DirectionMonthCoordinatesList]
    /// фактические значения вычисляются функцией [dbo].[LANNOFEN_F_GetFactValue]
    /// </summary>
    [Serializable]
    public class DinamicMetricReportLine
    {
        // ------------------------------------------------------------
        /// <summary>
        /// DirectionID - ID Показателя - [LANNOFEN].[dbo].[REF_Direction]
        /// </summary>
        public long MetricID { get; set; }
        /// <summary>
        /// DirectionName - Название показателя
        /// </summary>
        public string MetricName { get; set; }
        /// <summary>
        /// MetricCode - Код показателя
        /// </summary>
        public string MetricCode { get; set; }
        /// <summary>
        /// MetricSort - Сортировка показателя
        /// </summary>
        public string MetricSort { get; set; }
        /// <summary>
        /// MetricScreenCode - Код экрана
        /// </summary>
        public string MetricScreenCode { get; set; }
        /// <summary>
        /// MetricFlag - флаг
        /// </summary>
        public long MetricFlag { get; set; }
        /// <summary>
        /// FlagMetricWrite - Внеочередной ввод
        /// </summary>
        public bool FlagMetricWrite { get; private set; }
        /// <summary>
        /// FlagMetricCalculation - Автоматический расчет
        /// </summary>
        public bool FlagMetricCalculation { get; private set; }
        /// <summary>
        /// FlagMetricTextRow - Строки с " Численные значения, серая"
        /// </summary>
        public bool FlagMetricTextRow { get; private set; }
        /// <summary>
        /// MetricColorCode - Цвет показателя - коды Contents.LANNOFENConstants.clRowBrownCode, clRowYellowCode, clRowGrayCode, clRowDefaultCode, clRowBlueCode, clRowGreenCode
        /// </summary>
        public string MetricColorCode { get; private set; }
        /// <summary>
        /// MetricRegionFactList - Показатели и факты DinamicFactLine
        /// </summary>
        public List<DinamicFactLine> MetricRegionFactList { get; private set; }


        /// <summary>
        /// Конструктор заполнения всей структуры  - DinamicMetricReportLine
        /// </summary>
        /// <param name="AMetricID">Ссылка на ID из таблицы [dbo].[REF_Direction]</param>
        /// <param name="AMetricName">Название показателя</param>
        /// <param name="AMetricCode">Код показателя</param>
        /// <param name="AMetricSort">Сортировка показателя</param>
        /// <param name="AMetricScreenCode">Код экрана</param>
        /// <param name="AMetricFlag">Параметры структруры - битовые поля таблицы [dbo].[REF_Direction]</param>
        public DinamicMetricReportLine(long AMetricID, string AMetricName, string AMetricCode, string AMetricSort, string AMetricScreenCode, long AMetricFlag)
        {
            this.MetricID = AMetricID;
            this.MetricName = AMetricName;
            this.MetricCode = AMetricCode;
            this.MetricSort = AMetricSort;
            this.MetricScreenCode = AMetricScreenCode;
            this.MetricFlag = AMetricFlag;
            //создаем лист регионов показателя
            this.MetricRegionFactList = new List<DinamicFactLine>();
            // MetricFlag must be assigned before this call, because the colour and the three bool
            // properties are derived from it.
            this.SetFlagFields();
        }
        /// <summary>
        /// SetFlagFields - Разбор битовых параметров DinamicMetricReportLine 
        /// </summary>
        private void SetFlagFields()
        {
            // --- эталон
            this.MetricColorCode = Contents.LANNOFENConstants.clRowDefaultCode; //по умолчанию
            //----------коррективы по флагу
            //3.3. Строки с " Численные значения, серая".
            //Если флаг = 4, то строка status-check - серая, клеток для ввода  нет.
            if ((this.MetricFlag & 4) == 4)
            {
                //серая полоска без клеток
                this.FlagMetricTextRow = true; //ячейки не выделяем
                // With bit 4 set the row is a grey text row, and bits 1 and 2 are never read. Flag
                // 7 (1+2+4) therefore gives no urgent input and no calculation, and bits 16 to 128
                // cannot recolour the row, which stays grey.
                this.FlagMetricCalculation = false; //не вычислять
                // This flag is cleared here explicitly because the else branch, which would
                // otherwise set it, is skipped when bit 4 is set.
                this.FlagMetricWrite = false; //не выделять + могуь быть только "Ответственный", но не "исполнитель"
                // The grey code replaces the default code set at the top of the method, and the
                // colour bits are only checked in the else branch, so grey cannot be overridden.
                this.MetricColorCode = Contents.LANNOFENConstants.clRowGrayCode;
            }
            else //нормально
            {
                // In the else branch every bool is assigned on every call, so calling
                // SetFlagFields again with a new MetricFlag leaves no stale values behind.
                this.FlagMetricTextRow = false; // по умолчанию
                //3.1. Внеочередной ввод. 
                //При flag IncreaseAccelerate=1 строка будет подсвечиваться(как сейчас) и в очереди 1 пойдут все данные,
                //отмеченные такой строкой + возможность без записи в IncreaseAccelerate дополнительная запись в десять строк.
                //Сейчас такая цветная подсветка присутствует только у руководителя, а остальные видят данные без подсветки.
                if ((this.MetricFlag & 1) == 1)
                    this.FlagMetricWrite = true; 
                else
                    this.FlagMetricWrite = false;
                //3.2. Автоматический расчет. Сейчас строки с такими показателями закрыты 
                //для ввода у районного уровня, а у руководителя и администратора открыты. 
                //Если flag= 2, то строка будет закрыта для ввода кого бы то ни было, а будет посчитанная по формуле за отчетный период.
                if ((this.MetricFlag & 2) == 2)
                    this.FlagMetricCalculation = true;
                else
                    this.FlagMetricCalculation = false;
                //----------цвет строк
                //2.3. Коричневая строка с показателями и названиями столбцов может становиться коричневой с ранней датой,
                //согласно метрикам 3.4, 3.5, записанным в поле flag - REF_Direction.
                //4. Флаг flag может определить цвет строки: flag=16 – коричневый, flag=32 - зеленый, flag = 64 – желтый, flag= 128 - голубой.
                //Просто все строки, отмеченные этими цветами, меняют цвет с белого на указанный.  
                //---------------------
                if ((this.MetricFlag & 16) == 16)
                    this.MetricColorCode =Contents.LANNOFENConstants.clRowBrownCode;
                // The colour checks run in the order brown, yellow, green, blue and each later
                // match overwrites the earlier one, so when several colour bits are set the last
                // match wins. Flag 16|32 = 48 gives green, 64|128 = 192 gives blue, and 16|64 = 80
                // gives yellow. Reordering these blocks changes the colour of any row that carries
                // more than one colour bit.
                if ((this.MetricFlag & 64) == 64)
                    this.MetricColorCode = Contents.LANNOFENConstants.clRowYellowCode;
                // Green (bit 32) is tested after yellow (bit 64), so a row flagged 96 ends up
                // green even though the yellow bit has the higher value.
                if ((this.MetricFlag & 32) == 32)
                    this.MetricColorCode = Contents.LANNOFENConstants.clRowGreenCode;
                // Blue (bit 128) is tested last, so it overrides every other colour bit; a row
                // with flag 240 (16+32+64+128) is blue.
                if ((this.MetricFlag & 128) == 128)
                    this.MetricColorCode = Contents.LANNOFENConstants.clRowBlueCode;
            }
        }
    }
    /// <summary>
    /// FarmLine - хозяйства - для классификаторов хозяйств в динамике - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
    /// </summary>
    public class FarmLine
    {
        /// <summary>
        ////FarmID - ID хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
        /// </summary>
        public int FarmID { get; private set; }
        /// <summary>
        ////FarmName - Название (полное) хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
        /// </summary>
        public string FarmName { get; private set; }
        /// <summary>
        ////FarmSort - Сортировка названия хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
        /// </summary>
        public string FarmSort { get; private set; }

        /// <summary>
        /// Конструктор заполнения всей структуры  - FarmLine
        /// </summary>
        /// <param name="AID">ID хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList]</param>
        /// <param name="AFarmName">Название (полное) хозяйства</param>
        /// <param name="AFarmSort">Сортировка названия хозяйства</param>
        public FarmLine(int AID, string AFarmName, string AFarmSort)
        {
            // FarmLine properties have private setters and there is no setter method, so the
            // values given here cannot be changed afterwards.
            this.FarmID = AID;
            this.FarmName = AFarmName;
            this.FarmSort = AFarmSort;
        }
    }
    /// <summary>
    /// LogOutLine - класс для заполенния строки журнала событий ([dbo].[LogOut]) для отображения
    /// </summary>
    [Serializable]
    public class LogOutLine
    {
        /// <summary>
        /// ID
        /// </summary>
        public long ID { get; private set; }
        /// <summary>
        /// LogDate - Дата и время события
        /// </summary>
        public DateTime LogDate { get; set; }
        /// <summary>
        /// UserID - ссылка на userid из [dbo].[av_AllUsersOperList] - пользователь права на справочник - в справочники вносится каждый раз запись - может быть NULL
        /// </summary>
        public int? UserID { get; set; }
        /// <summary>
        /// Family - Имя логин из [dbo].[av_AllUsersOperList] возможно заблокирован или удален на момент логирования
        /// </summary>
        public string Family { get; set; }
        /// <summary>
        /// FirstName - Имя пользователя из [dbo].[av_AllUsersOperList] возможно заблокирован или удален на момент логирования
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// SecondName - Фамилия пользователя из [dbo].[av_AllUsersOperList] возможно заблокирован или удален на момент логирования
        /// </summary>
        public string SecondName { get; set; }
        /// <summary>
        /// UserFlag - Флаги - битовые параметры пользователя
        /// </summary>
        public long UserFlag { get; set; }
        /// <summary>
        /// RoleName - Роль, в которой работает пользователь, XML из [dbo].[LANNOFEN_V_Role] возможна ситуации роль может отсутствовать
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// DepartmentName - Подразделение, в котором работает пользователь [dbo].[LANNOFEN_V_REF_Department] возможна ситуации подразделение может отсутствовать
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// TypeFlag - Тип события таблица [dbo].[LogOutType]
        /// все предусмотренные Флаги (битовые параметры) вступают в действие 
        /// только при выходе из приложения см.процедуру [dbo].[LogOut_Pr_UserLogOut]
        /// </summary>
        public long TypeFlag { get; private set; }
        /// <summary>
        /// LogType - Описание флага
        /// </summary>
        public string LogType { get; private set; }
        /// <summary>
        /// Только сессии - Время сессии:[Время выхода] – [Время входа] – [Уникальный номер события] – [Полное имя пользователя (из таблицы [dbo].[av_AllUsersOperList]:
        /// Family, FirstName, SecondName)] – [Роль: Роль (из таблицы OperRoleList: RoleName); возможно пустое имя, если не смогли восстановить XML]; 
        /// [Подразделение: Подразделение (из [dbo].[REF_DepartmentStructure]): DismountStructureName – SovStructureName – AgrofirmStructureName – FarmStructureName]
        /// Все события регистрируются после выхода из приложения один раз
        /// </summary>
        public string LogMessage { get; set; }

        /// <summary>
        /// Конструктор заполнения всей структуры  - LogOutLine
        /// для всех объектов, кроме "сессии пользователя" и "подразделения"
        /// </summary>
        /// <param name="ALogID">Ссылка LogOutLine - уникальный номер события</param>
        /// <param name="ALogDate">Дата и время события</param>
        /// <param name="AUserID">Идентификатор пользователя UserID из таблицы [dbo].[av_AllUsersOperList] - возможно Null, если произошло удаление пользователей, тогда  только ФИО</param>
        /// <param name="AFamily">Семейство - Логин</param>
        /// <param name="AFirstName">Имя</param>
        /// <param name="ASecondName">Фамилия</param>
        /// <param name="AUserFlag">Боевые параметры пользователя - [dbo].[av_AllUsersOperList] - [users_flag]</param>
        /// <param name="ARoleName">Роль: Роль (из [dbo].[OperRoleList]: RoleName); возможно пустое имя, если не смогли восстановить XML</param>
        /// <param name="ADepartmentName">
        /// Подразделение (из [dbo].[REF_DepartmentStructure]):
        ///  [DismountStructureName - SovStructureName - AgrofirmStructureName - FarmStructureName]
        ///  Все события регистрируются после выхода из приложения один раз
        /// </param>
        /// <param name="ATypeFlag">Типы события таблицы [dbo].[LogOutType] - Тип события таблица [dbo].[LogOutType] (если сессия 3, то пользователь ксперт, если 2 нормальный или 2 интструктаж)</param>
        /// <param name="ALogMessage">Если нет события, то затрагиваются "имя пользователя", "его подразделение" и "менял ли он роли", "кем были заблокированы", "кем возобновлены", "кем удалены" и т.д.</param>
        public LogOutLine(long ALogID, DateTime ALogDate, int? AUserID, string AFamily, string AFirstName, string ASecondName, long AUserFlag, string ARoleName, string ADepartmentName, long ATypeFlag, string ALogMessage)
        {
            this.ID = ALogID;
            this.LogDate = ALogDate;
            this.UserID = AUserID;
            this.Family = AFamily;
            this.FirstName = AFirstName;
            this.SecondName = ASecondName;
            this.UserFlag = AUserFlag;
            this.RoleName = ARoleName;
            this.DepartmentName = ADepartmentName;
            this.TypeFlag = ATypeFlag;
            this.LogMessage = ALogMessage;
            //расчитать Тип события таблицы [dbo].[LogOutType]
            SetLogType();
        }
        /// <summary>
        /// Конструктор заполнения всей структуры LogOutLine - для всех объектов, кроме "сессии пользователя"
        /// </summary>
        /// <param name="ALogDate">Дата и время события</param>
        /// <param name="AUserID">Идентификатор пользователя UserID из таблицы [dbo].[av_AllUsersOperList] - возможно Null, если произошло удаление пользователей, тогда  только ФИО</param>
        /// <param name="AFamily">Семейство - Логин</param>
        /// <param name="AFirstName">Имя</param>
        /// <param name="ASecondName">Фамилия</param>
        /// <param name="AUserFlag">Боевые параметры пользователя - [dbo].[av_AllUsersOperList] - [users_flag]</param>
        /// <param name="ARoleName">Роль: Роль (из таблицы OperRoleList: RoleName); возможно пустое имя, если не смогли восстановить XML</param>
        /// <param name="ADepartmentName">Подразделение (из [dbo].[REF_DepartmentStructure]): DismountStructureName - SovStructureName - AgrofirmStructureName - FarmStructureName.  Все события регистрируются после выхода из приложения один раз</param>
        /// <param name="ATypeFlag">Типы события таблицы [dbo].[LogOutType] - Тип события таблица [dbo].[LogOutType] (если сессия 3, то пользователь ксперт, если 2 нормальный или 2 инструктаж)</param>
        /// <param name="ALogMessage">Если нет события, то затрагиваются "имя пользователя", "его подразделение" и "менял ли он роли", "кем были заблокированы", "кем возобновлены", "кем удалены" и т.д.</param>
        public LogOutLine(DateTime ALogDate, int? AUserID, string AFamily, string AFirstName, string ASecondName, long AUserFlag, string ARoleName, string ADepartmentName, long ATypeFlag, string ALogMessage)
        {
            // A record built with this constructor is not yet stored in the table, so it has no
            // database key; -1 marks it as unsaved.
            this.ID = -1; //переменная, которая ничего не знает о ключе IDENTITY(1,1)
            this.LogDate = ALogDate;
            this.UserID = AUserID;
            this.Family = AFamily;
            this.FirstName = AFirstName;
            this.SecondName = ASecondName;
            this.UserFlag = AUserFlag;
            this.RoleName = ARoleName;
            this.DepartmentName = ADepartmentName;
            this.TypeFlag = ATypeFlag;
            this.LogMessage = ALogMessage;
            //расчитать Тип события таблицы [dbo].[LogOutType]
            SetLogType();
        }
        /// <summary>
        /// Конструктор устанавливает все параметры в значения по умолчанию
        /// </summary>
        public LogOutLine()
        {
            this.ID = -1;
            this.LogDate = DateTime.MinValue;
            // In the default object UserID is -1, not null, so code that treats a null UserID as a
            // deleted user will not see this object that way.
            this.UserID = -1;
            this.Family = String.Empty;
            this.FirstName = String.Empty;
            this.SecondName = String.Empty;
            this.UserFlag = 0;
            this.RoleName = String.Empty;
            this.DepartmentName = String.Empty;
            this.TypeFlag = 0; //тип флага событие
            this.LogMessage = String.Empty;
            //расчитать Тип события таблицы [dbo].[LogOutType]
            SetLogType();
        }
        /// <summary>
        /// SetID - Присвоить ключевое значение - ID
        /// </summary>
        /// <param name="ALogID">Ключевое значение - ID</param>
        public void SetID(int ALogID)
        {
            // The key is kept only if it is positive. Zero or a negative value becomes -1, the
            // same "no key" marker the constructors use.
            if (ALogID > 0)
            {
                this.ID = ALogID;
            }
            else
            {
                this.ID = -1;
            }
        }
        /// <summary>
        /// SetFlag - Присвоить параметр BitFild целиком
        /// </summary>
        /// <param name="AFlag">Параметры структруры - битовые поля таблицы [dbo].[LogOutType]</param>
        public void SetFlag(int AFlag)
        {
            // Any value of zero or below is stored as 0. LogType is recomputed afterwards, as the
            // other classes do.
            if (AFlag > 0) //положительное, то присваиваем из параметра
            {
                this.TypeFlag = AFlag;
            }
            else
            {
                this.TypeFlag  = 0;
            }
            SetLogType();
        }
        /// <summary>
        /// SetLogType - Установить дополнительные поля класса LogOutLine
        /// 
        /// Конкретное событие позволяется выводить много раз разными пользователями
        /// в режиме on-line одновременно
        /// 
        /// Ранее выведенные события по одному разу выводит - "пользователь сессии", пользователь авторизации (Администратор приложения),
        /// как только пользователь дал команду «Сменить  пользователя», время выхода из сессии не фиксируется
        /// 
        /// Другие события выводятся всем администраторам приложения в режиме on-line сразу же после их свершения.
        /// </summary>
        private void SetLogType()
        {
            // Starting from an empty string means that if neither bit 1 nor bit 2 is set (for
            // example TypeFlag 0 or 4), LogType ends up empty rather than null.
            string lLogType = String.Empty;

            // Bit 2 is checked before bit 1, so when both are set (TypeFlag 3) the session text
            // comes first: "<session> | <exchange>".
            if ((this.TypeFlag & 2) == 2) //Время выхода из сессии, вывод один раз
                lLogType = Contents.LANNOFENConstants.lgLogUserSessionType;

            // Bit 1 adds the user-exchange text. If the session text is already present it is
            // appended after a " | " separator; otherwise it becomes the whole text, so the result
            // never starts with the separator.
            if ((this.TypeFlag & 1) == 1) //Обмен пользователями
            {
                if (lLogType.Length > 0)
                    lLogType = lLogType + " | " + Contents.LANNOFENConstants.lgExchangeUsersType;
                else
                    lLogType = Contents.LANNOFENConstants.lgExchangeUsersType;
            }

            // LogType is derived only from TypeFlag and has a private setter, so it is set only
            // here, from the constructors and from SetFlag.
            this.LogType = lLogType;
        }
    }
    /// <summary>
    /// MetricCategoryLine - класс для заполенния структуры категории показателей (регионов) - вывод второго столбца в режиме "Разработка показателей"
    /// </summary>
    public class MetricCategoryLine
    {
        /// <summary>
        /// MetricCategoryID - ID категории
        /// </summary>
        public int MetricCategoryID { get; private set; }
        /// <summary>
        ///MetricCategoryName - Название категории
        /// </summary>
        public string MetricCategoryName { get; private set; }
        /// <summary>
        /// Конструктор заполнения всей структуры  - MetricCategoryLine
        /// </summary>
        /// <param name="AID">Ссылка Category - ID [LANNOFEN].[dbo].[REF_DirectionCategory]</param>
        /// <param name="AMetricCategoryName">Название категории</param>
        public MetricCategoryLine(int AID, string AMetricCategoryName)
        {
            // Both values are fixed at construction, because the properties have private setters.
            this.MetricCategoryID = AID;
            this.MetricCategoryName = AMetricCategoryName;
        }
    }


}
