using System;

namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия (строка) списка Контрольных кодов БУ
    /// в разрезе Регионов
    /// Правый список
    /// </summary>
    [Serializable]
    public class UserBalanceCheckLine
    {
        #region Свойства

        /// <summary>
        /// RegionID can only be changed through SetRegionID, which stores values of zero or below
        /// as -1.
        /// </summary>
        public int RegionID { get; private set; } // ID справочника регионов - RegionID
        public int UserID { get; set; } // ID справочника Пользователей - UserID
        public int? BalanceRegionID { get; set; } // Контрольный код по БУ - BalanceRegionID
        public string BalanceRegionName { get; set; } // Контрольная сумма по БУ - BalanceRegionName
        public string BalanceRegionCode { get; set; } // Код по БУ - BalanceRegionCode
        public string BalanceRegionSort { get; set; } // Сортировка по БУ - BalanceRegionSort
        /// <summary>
        /// The bits match UserArtistCheckLine: 1 for read, 2 for write, 4 for department and 8 for
        /// region.
        /// </summary>
        public long Flag { get; private set; } // Флаг (свойства) -- Flag

        public bool CheckRead { get; private set; } // Признак от флага Чтение данных - CheckRead
        public bool CheckWrite { get; private set; } // Признак от флага Запись данных - CheckWrite
        public bool CheckDepartment { get; private set; } // Признак от флага Участвует в отчетах всех регионов - CheckDepartment
        public bool CheckRegion { get; private set; } // Признак от флага Участвует в отчетах соответствующего региона - CheckRegion

        #endregion

        #region Конструкторы

        public UserBalanceCheckLine(int ARegionID, int AUserID, int? ABalanceRegionID,
            string ABalanceRegionName, string ABalanceRegionCode, string ABalanceRegionSort, long AFlag)
        {
            // BalanceRegionID may be null here; the other constructors set it to -1.
            RegionID = ARegionID;
            UserID = AUserID;
            BalanceRegionID = ABalanceRegionID;
            BalanceRegionName = ABalanceRegionName;
            BalanceRegionCode = ABalanceRegionCode;
            BalanceRegionSort = ABalanceRegionSort;
            Flag = AFlag;

            SetFlagFields();// Обновление флагов
        }

        public UserBalanceCheckLine(int ARegionID, int AUserID,
            string ABalanceRegionName, string ABalanceRegionCode, string ABalanceRegionSort, long AFlag)
        {
            RegionID = ARegionID;
            UserID = AUserID;
            // With no BalanceRegionID passed, it is set to -1 rather than null.
            BalanceRegionID = -1;
            BalanceRegionName = ABalanceRegionName;
            BalanceRegionCode = ABalanceRegionCode;
            BalanceRegionSort = ABalanceRegionSort;
            Flag = AFlag;

            SetFlagFields();// Обновление флагов
        }

        public UserBalanceCheckLine()
        {
            // Minus one marks missing IDs, and a zero flag leaves all four booleans false.
            RegionID = -1;
            UserID = -1;
            BalanceRegionID = -1;
            BalanceRegionName = "";
            BalanceRegionCode = "";
            BalanceRegionSort = "";
            Flag = 0;

            SetFlagFields();// Обновление флагов
        }
        #endregion

        #region Методы

        /// <summary>
        /// Обновление свойства RegionID
        /// </summary>
        /// <param name="ARegionID">ID</param>
        public void SetRegionID(int ARegionID)
        {
            // Zero and negative values are both stored as -1.
            if (ARegionID > 0)
                RegionID = ARegionID;
            else
                RegionID = -1;
        }

        /// <summary>
        /// Обновление Свойства Flag
        /// </summary>
        /// <param name="AFlag">Флаг</param>
        public void SetFlag(int AFlag)
        {
            // Values of zero or below are stored as 0, and SetFlagFields then clears the booleans.
            if (AFlag > 0)
                Flag = AFlag;
            else
                Flag = 0;

            SetFlagFields();// Обновление флагов
        }

        /// <summary>
        /// Обновление флагов по свойству Flag
        /// </summary>
        private void SetFlagFields()
        {
            // When Flag is zero every boolean is cleared; for example a change from Flag 3 to 0
            // leaves read and write false.
            if (Flag > 0)
            {
                // For a positive Flag each bit is tested on its own; for example Flag 12 gives
                // department and region only.
                if ((Flag & 1) == 1) { CheckRead = true; } else { CheckRead = false; }
                if ((Flag & 2) == 2) { CheckWrite = true; } else { CheckWrite = false; }
                if ((Flag & 4) == 4) { CheckDepartment = true; } else { CheckDepartment = false; }
                if ((Flag & 8) == 8) { CheckRegion = true; } else { CheckRegion = false; }
            }
            else { CheckRead = false; CheckWrite = false; CheckDepartment = false; CheckRegion = false; }
        }
        #endregion
    }
}
