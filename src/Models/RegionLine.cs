/*
 * Holds one row of the region directory: ID, name, code, sort key and a long user flag. Three
 * constructors fill it. The four-argument one sets RegionUserFlag to 0, and the parameterless one
 * marks the row as unset with RegionID -1 and empty strings.
 */
using System;

namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия (строка) таблицы Справочник регионов
    /// </summary>
    [Serializable]
    public class RegionLine
    {
        #region Свойства

        public int RegionID { get; private set; }
        public string RegionName { get; set; }
        public string RegionCode { get; set; }
        public string RegionSort { get; set; }
        public long RegionUserFlag { get; set; }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Stores the ID as given; only SetRegionID applies the positive check.
        /// </summary>
        public RegionLine(int AID, string AName, string ACode, string ASort, long AUserFlag)
        {
            RegionID = AID;
            RegionName = AName;
            RegionCode = ACode;
            RegionSort = ASort;
            RegionUserFlag = AUserFlag;
        }

        public RegionLine(int AID, string AName, string ACode, string ASort)
        {
            RegionID = AID;
            RegionName = AName;
            RegionCode = ACode;
            RegionSort = ASort;
            RegionUserFlag = 0;
        }

        public RegionLine()
        {
            RegionID = -1;
            RegionName = "";
            RegionSort = "";
            RegionCode = "";
            RegionUserFlag = 0;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Метод обновления свойства RegionID
        /// </summary>
        /// <param name="ARegionID"></param>
        public void SetRegionID(int ARegionID)
        {
            // Only positive IDs are kept, so zero or a negative value becomes -1, the same marker
            // the parameterless constructor uses.
            if (ARegionID > 0)
                RegionID = ARegionID;
            else
                RegionID = -1;
        }

        #endregion
    }
}
