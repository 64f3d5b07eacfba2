using System;

namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия (строка) списка Направлений по региону
    /// из Направлений в отчетном периоде
    /// </summary>
    [Serializable]
    public class RegionDirectionInPeriodLine
	{
		#region Свойства

		public int ID { get; private set; } // ID записи в таблице
		public int DepPerInclRegID { get; set; } // ID записи в таблице
		public int RegionID { get; set; } // ID справочника регионов
		public string RegionName { get; set; } // Наименование направления из справ.таблицы по Регионам
		public string RegionSort { get; set; } // Признак сортировки
		public string RegionCode { get; set; } // Код направления
		public string RegionDirectionName { get; set; } // Наименование направления (из таблицы)
		public int Flag { get; private set; } // Флаг (свойства) направления по Региону
		public bool RegionDirectionCheckedInPeriod { get; private set; } // включен ли Регион в Направления участвующих в отчетном периоде 1-Да 0-Нет

        #endregion

		#region Конструкторы

		public RegionDirectionInPeriodLine(int AID, int ADepPerInclRegID, int ARegionID,
			string ARegionName, string ARegionSort, string ARegionCode, string ARegionDirectionName, int AFlag)
        {
			// Every value is taken as given, without the positive check that SetID applies, so an
			// ID of zero or below stays as it is.
			ID = AID;
			DepPerInclRegID = ADepPerInclRegID;
            RegionID = ARegionID;
			RegionName = ARegionName;
			RegionSort = ARegionSort;
			RegionCode = ARegionCode;
			RegionDirectionName = ARegionDirectionName;
            // Flag must be assigned before SetFlagFields, because the boolean is read from it and
            // would otherwise come from the default zero.
            Flag = AFlag;

			SetFlagFields();// Обновление флагов
		}

		public RegionDirectionInPeriodLine()
        {
            // Minus one is the "no record" marker used by SetID, and an empty string stands in for
            // every text field.
            ID = -1;
			DepPerInclRegID = -1;
			RegionID = -1;
            RegionName = "";
			RegionSort = "";
			RegionCode = "";
			RegionDirectionName = "";
            Flag = 0;

			SetFlagFields();// Обновление флагов
		}

        #endregion

		#region Методы

		/// <summary>
		/// Обновление свойства ID
		/// </summary>
		/// <param name="AID">ID записи в таблице</param>
		public void SetID(int AID)
        {
            // Zero and negative IDs are both stored as -1, so callers see one marker for "no
            // record".
            if (AID > 0)
                ID = AID;
            else
                ID = -1;
        }

        /// <summary>
        /// Обновление Свойства Flag
        /// </summary>
        /// <param name="AFlag">Флаг</param>
        public void SetFlag(int AFlag)
        {
            // A zero or negative flag clears every bit, so RegionDirectionCheckedInPeriod ends up
            // false.
            if (AFlag > 0)
                Flag = AFlag;
            else
                Flag = 0;

            SetFlagFields();// Обновление флагов
        }

        /// <summary>
        /// Обновление Свойства Flag
        /// </summary>
        public void SetFlagValue()
        {
            // Only bit 1 is rebuilt here, so any higher bits already in Flag are dropped; for
            // example Flag 5 becomes 1 once the region is checked.
            int TempFlag = 0;

            if (RegionDirectionCheckedInPeriod) { TempFlag = TempFlag | 1; }

            Flag = TempFlag;
        }

        /// <summary>
		/// Обновление флагов по свойству Flag
		/// </summary>
		public void SetFlagFields()
        {
            // Bit 1 set gives true; for example Flag 3 gives true and Flag 2 gives false.
            if ((Flag & 1) == 1) { RegionDirectionCheckedInPeriod = true; } else { RegionDirectionCheckedInPeriod = false; }
        }

        /// <summary>
        /// Обновление свойства RegionDirectionCheckedInPeriod
        /// </summary>
        /// <param name="ARegionDirectionCheckedInPeriod">1-Да 0-Нет</param>
        public void SetRegionDirectionCheckedInPeriod(bool ARegionDirectionCheckedInPeriod)
        {
            RegionDirectionCheckedInPeriod = ARegionDirectionCheckedInPeriod;

            // The boolean is set first and Flag is then rebuilt from it, so the two stay in step.
            SetFlagValue();
        }

        #endregion
    }
}
