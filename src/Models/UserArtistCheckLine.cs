using System;

namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия (строка) списка Контрольных кодов АС
    /// в разрезе Регионов
    /// Левый список
    /// </summary>
    [Serializable]
    public class UserArtistCheckLine
    {
        #region Свойства

        /// <summary>
        /// RegionID can only be changed through SetID, which stores values of zero or below as -1.
        /// </summary>
        public int RegionID { get; private set; } // ID справочника регионов - RegionID
        public int UserID { get; set; } // ID справочника Пользователей - UserID
        public int? ArtistRegionID { get; set; } // Контрольный код по АС - ArtistRegionID
        public string ArtistRegionName { get; set; } // Контрольная сумма по АС - ArtistRegionName
        public string ArtistRegionCode { get; set; } // Код по АС - ArtistRegionCode
        public string ArtistRegionSort { get; set; } // Сортировка по АС - ArtistRegionSort
        /// <summary>
        /// Bit 1 sets CheckRead, bit 2 sets CheckWrite, bit 4 sets CheckDepartment and bit 8 sets
        /// CheckRegion; for example Flag 9 gives read and region access.
        /// </summary>
        public long Flag { get; private set; } // Флаг (свойства) -- Flag

        public bool CheckRead { get; private set; } // Признак от флага Чтение данных - CheckRead
        public bool CheckWrite { get; private set; } // Признак от флага Запись данных - CheckWrite
        public bool CheckDepartment { get; private set; } // Признак от флага Участвует в отчетах всех регионов - CheckDepartment
        public bool CheckRegion { get; private set; } // Признак от флага Участвует в отчетах соответствующего региона - CheckRegion

        #endregion

        #region Конструкторы

        public UserArtistCheckLine(int ARegionID, int AUserID, int? AArtistRegionID,
            string AArtistRegionName, string AArtistRegionCode, string AArtistRegionSort, long AFlag)
        {
            // ArtistRegionID may be null here; only the other constructors fill in -1.
            RegionID = ARegionID;
            UserID = AUserID;
            ArtistRegionID = AArtistRegionID;
            ArtistRegionName = AArtistRegionName;
            ArtistRegionCode = AArtistRegionCode;
            ArtistRegionSort = AArtistRegionSort;
            // The flag is stored without the positive check that SetFlag applies.
            Flag = AFlag;

            // This must run after Flag is set, so the four booleans match it.
            SetFlagFields();// Обновление флагов
        }

        public UserArtistCheckLine(int ARegionID, int AUserID,
            string AArtistRegionName, string AArtistRegionCode, string AArtistRegionSort, long AFlag)
        {
            RegionID = ARegionID;
            UserID = AUserID;
            // With no ArtistRegionID passed, it is set to -1 rather than null.
            ArtistRegionID = -1;
            ArtistRegionName = AArtistRegionName;
            ArtistRegionCode = AArtistRegionCode;
            ArtistRegionSort = AArtistRegionSort;
            Flag = AFlag;

            SetFlagFields();// Обновление флагов
        }

        public UserArtistCheckLine()
        {
            // Minus one in the IDs, empty strings and a zero flag mark an empty row with no
            // access.
            RegionID = -1;
            UserID = -1;
            ArtistRegionID = -1;
            ArtistRegionName = "";
            ArtistRegionCode = "";
            ArtistRegionSort = "";
            Flag = 0;

            SetFlagFields();// Обновление флагов
        }
        #endregion

        #region Методы

        /// <summary>
        /// Обновление свойства RegionID
        /// </summary>
        /// <param name="ARegionID">ID</param>
        public void SetID(int ARegionID)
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
            // The input is an int, and any value of zero or below clears every access bit, so all
            // four booleans become false.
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
            // Each access bit is tested on its own; for example Flag 3 gives read and write only.
            if ((Flag & 1) == 1) { CheckRead = true; } else { CheckRead = false; }
            if ((Flag & 2) == 2) { CheckWrite = true; } else { CheckWrite = false; }
            if ((Flag & 4) == 4) { CheckDepartment = true; } else { CheckDepartment = false; }
            if ((Flag & 8) == 8) { CheckRegion = true; } else { CheckRegion = false; }
        }
        #endregion
    }
}
