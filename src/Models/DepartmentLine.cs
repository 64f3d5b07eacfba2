using System;

namespace LANNOFEN.Models
{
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
}
