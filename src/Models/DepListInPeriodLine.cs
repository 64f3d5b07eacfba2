using System;
using System.Collections.Generic;

namespace LANNOFEN.Models
{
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
}
