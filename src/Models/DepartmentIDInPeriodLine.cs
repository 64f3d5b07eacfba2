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
}
