using System;
using System.Collections.Generic;

namespace LANNOFEN.Models
{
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
}
