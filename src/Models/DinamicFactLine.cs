using System;
using System.Collections.Generic;

namespace LANNOFEN.Models
{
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
}
