using System;
using System.Collections.Generic;

namespace LANNOFEN.Models
{
    /// <summary>
    /// DinamicMetricReportLine - класс для заполенния метрик, справочник по показателям и фактам [LANNOFEN].[dbo].[REF_Direction]
    /// разворачивается на всех регионах и содержит в себе DinamicFactLine
    /// из [LANNOFEN].[dbo].[FactVariablePeriodList] - все значения
    /// годовой план - [LANNOFEN].[dbo].[DirectionCoordinatesList]
    /// итоговые планы и фактические значения из [LANNOFEN].[dbo].[DirectionMonthCoordinatesList]
    /// фактические значения вычисляются функцией [dbo].[LANNOFEN_F_GetFactValue]
    /// </summary>
    [Serializable]
    public class DinamicMetricReportLine
    {
        // ------------------------------------------------------------
        /// <summary>
        /// DirectionID - ID Показателя - [LANNOFEN].[dbo].[REF_Direction]
        /// </summary>
        public long MetricID { get; set; }
        /// <summary>
        /// DirectionName - Название показателя
        /// </summary>
        public string MetricName { get; set; }
        /// <summary>
        /// MetricCode - Код показателя
        /// </summary>
        public string MetricCode { get; set; }
        /// <summary>
        /// MetricSort - Сортировка показателя
        /// </summary>
        public string MetricSort { get; set; }
        /// <summary>
        /// MetricScreenCode - Код экрана
        /// </summary>
        public string MetricScreenCode { get; set; }
        /// <summary>
        /// MetricFlag - флаг
        /// </summary>
        public long MetricFlag { get; set; }
        /// <summary>
        /// FlagMetricWrite - Внеочередной ввод
        /// </summary>
        public bool FlagMetricWrite { get; private set; }
        /// <summary>
        /// FlagMetricCalculation - Автоматический расчет
        /// </summary>
        public bool FlagMetricCalculation { get; private set; }
        /// <summary>
        /// FlagMetricTextRow - Строки с " Численные значения, серая"
        /// </summary>
        public bool FlagMetricTextRow { get; private set; }
        /// <summary>
        /// MetricColorCode - Цвет показателя - коды Contents.LANNOFENConstants.clRowBrownCode, clRowYellowCode, clRowGrayCode, clRowDefaultCode, clRowBlueCode, clRowGreenCode
        /// </summary>
        public string MetricColorCode { get; private set; }
        /// <summary>
        /// MetricRegionFactList - Показатели и факты DinamicFactLine
        /// </summary>
        public List<DinamicFactLine> MetricRegionFactList { get; private set; }


        /// <summary>
        /// Конструктор заполнения всей структуры  - DinamicMetricReportLine
        /// </summary>
        /// <param name="AMetricID">Ссылка на ID из таблицы [dbo].[REF_Direction]</param>
        /// <param name="AMetricName">Название показателя</param>
        /// <param name="AMetricCode">Код показателя</param>
        /// <param name="AMetricSort">Сортировка показателя</param>
        /// <param name="AMetricScreenCode">Код экрана</param>
        /// <param name="AMetricFlag">Параметры структруры - битовые поля таблицы [dbo].[REF_Direction]</param>
        public DinamicMetricReportLine(long AMetricID, string AMetricName, string AMetricCode, string AMetricSort, string AMetricScreenCode, long AMetricFlag)
        {
            this.MetricID = AMetricID;
            this.MetricName = AMetricName;
            this.MetricCode = AMetricCode;
            this.MetricSort = AMetricSort;
            this.MetricScreenCode = AMetricScreenCode;
            this.MetricFlag = AMetricFlag;
            //создаем лист регионов показателя
            this.MetricRegionFactList = new List<DinamicFactLine>();
            // MetricFlag must be assigned before this call, because the colour and the three bool
            // properties are derived from it.
            this.SetFlagFields();
        }
        /// <summary>
        /// SetFlagFields - Разбор битовых параметров DinamicMetricReportLine 
        /// </summary>
        private void SetFlagFields()
        {
            // --- эталон
            this.MetricColorCode = Contents.LANNOFENConstants.clRowDefaultCode; //по умолчанию
            //----------коррективы по флагу
            //3.3. Строки с " Численные значения, серая".
            //Если флаг = 4, то строка status-check - серая, клеток для ввода  нет.
            if ((this.MetricFlag & 4) == 4)
            {
                //серая полоска без клеток
                this.FlagMetricTextRow = true; //ячейки не выделяем
                // With bit 4 set the row is a grey text row, and bits 1 and 2 are never read. Flag
                // 7 (1+2+4) therefore gives no urgent input and no calculation, and bits 16 to 128
                // cannot recolour the row, which stays grey.
                this.FlagMetricCalculation = false; //не вычислять
                // This flag is cleared here explicitly because the else branch, which would
                // otherwise set it, is skipped when bit 4 is set.
                this.FlagMetricWrite = false; //не выделять + могуь быть только "Ответственный", но не "исполнитель"
                // The grey code replaces the default code set at the top of the method, and the
                // colour bits are only checked in the else branch, so grey cannot be overridden.
                this.MetricColorCode = Contents.LANNOFENConstants.clRowGrayCode;
            }
            else //нормально
            {
                // In the else branch every bool is assigned on every call, so calling
                // SetFlagFields again with a new MetricFlag leaves no stale values behind.
                this.FlagMetricTextRow = false; // по умолчанию
                //3.1. Внеочередной ввод. 
                //При flag IncreaseAccelerate=1 строка будет подсвечиваться(как сейчас) и в очереди 1 пойдут все данные,
                //отмеченные такой строкой + возможность без записи в IncreaseAccelerate дополнительная запись в десять строк.
                //Сейчас такая цветная подсветка присутствует только у руководителя, а остальные видят данные без подсветки.
                if ((this.MetricFlag & 1) == 1)
                    this.FlagMetricWrite = true; 
                else
                    this.FlagMetricWrite = false;
                //3.2. Автоматический расчет. Сейчас строки с такими показателями закрыты 
                //для ввода у районного уровня, а у руководителя и администратора открыты. 
                //Если flag= 2, то строка будет закрыта для ввода кого бы то ни было, а будет посчитанная по формуле за отчетный период.
                if ((this.MetricFlag & 2) == 2)
                    this.FlagMetricCalculation = true;
                else
                    this.FlagMetricCalculation = false;
                //----------цвет строк
                //2.3. Коричневая строка с показателями и названиями столбцов может становиться коричневой с ранней датой,
                //согласно метрикам 3.4, 3.5, записанным в поле flag - REF_Direction.
                //4. Флаг flag может определить цвет строки: flag=16 – коричневый, flag=32 - зеленый, flag = 64 – желтый, flag= 128 - голубой.
                //Просто все строки, отмеченные этими цветами, меняют цвет с белого на указанный.  
                //---------------------
                if ((this.MetricFlag & 16) == 16)
                    this.MetricColorCode =Contents.LANNOFENConstants.clRowBrownCode;
                // The colour checks run in the order brown, yellow, green, blue and each later
                // match overwrites the earlier one, so when several colour bits are set the last
                // match wins. Flag 16|32 = 48 gives green, 64|128 = 192 gives blue, and 16|64 = 80
                // gives yellow. Reordering these blocks changes the colour of any row that carries
                // more than one colour bit.
                if ((this.MetricFlag & 64) == 64)
                    this.MetricColorCode = Contents.LANNOFENConstants.clRowYellowCode;
                // Green (bit 32) is tested after yellow (bit 64), so a row flagged 96 ends up
                // green even though the yellow bit has the higher value.
                if ((this.MetricFlag & 32) == 32)
                    this.MetricColorCode = Contents.LANNOFENConstants.clRowGreenCode;
                // Blue (bit 128) is tested last, so it overrides every other colour bit; a row
                // with flag 240 (16+32+64+128) is blue.
                if ((this.MetricFlag & 128) == 128)
                    this.MetricColorCode = Contents.LANNOFENConstants.clRowBlueCode;
            }
        }
    }
}
