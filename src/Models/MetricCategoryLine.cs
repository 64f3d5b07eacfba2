using System;

namespace LANNOFEN.Models
{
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
