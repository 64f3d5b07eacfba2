/*
 * Describes one metric row for display and editing: the metric's names, sort key and codes, the
 * farm and category it belongs to, and a long bit field Flag. From Flag, SetFlagFields derives
 * whether the row is writable, calculated or a text row, and which color code it gets. Flag has a
 * private setter, so it changes only through the constructors and SetFlag, and each of them
 * re-runs SetFlagFields so the derived booleans and MetricColorCode follow every change.
 * MetricChecked is a separate, freely settable selection mark that the flag bits do not touch.
 */
using System;

namespace LANNOFEN.Models
{
    [Serializable]
    public class MetricLine
    {
        #region Fields
        private int _MetricID;
        private string _MetricName;
        private string _MetricSecondName;
        private string _MetricSort;
        private string _MetricCode;
        private string _MetricScreenCode;
        private int _MetricFarmID;
        private string _MetricFarmName;
        private string _MetricFarmSort;
        private int _MetricCategoryID;
        private string _MetricCategoryName;
        private long _Flag;
        private bool _MetricChecked;
        private bool _FlagMetricWrite;
        private bool _FlagMetricCalculation;
        private bool _FlagMetricTextRow;
        private string _MetricColorCode;
        #endregion
        #region Properties
        public int MetricID { get => _MetricID; private set => _MetricID = value; }
        public string MetricName { get => _MetricName; set => _MetricName = value; }
        public string MetricSecondName { get => _MetricSecondName; set => _MetricSecondName = value; }
        public string MetricSort { get => _MetricSort; set => _MetricSort = value; }
        public string MetricCode { get => _MetricCode; set => _MetricCode = value; }
        public string MetricScreenCode { get => _MetricScreenCode; set => _MetricScreenCode = value; }
        public int MetricFarmID { get => _MetricFarmID; set => _MetricFarmID = value; }
        public string MetricFarmName { get => _MetricFarmName; set => _MetricFarmName = value; }
        public string MetricFarmSort { get => _MetricFarmSort; set => _MetricFarmSort = value; }
        public int MetricCategoryID { get => _MetricCategoryID; set => _MetricCategoryID = value; }
        public string MetricCategoryName { get => _MetricCategoryName; set => _MetricCategoryName = value; }
        public long Flag { get => _Flag; private set => _Flag = value; }
        public bool MetricChecked { get => _MetricChecked; set => _MetricChecked = value; }
        public bool FlagMetricWrite { get => _FlagMetricWrite; private set => _FlagMetricWrite = value; }
        public bool FlagMetricCalculation { get => _FlagMetricCalculation; private set => _FlagMetricCalculation = value; }
        public bool FlagMetricTextRow { get => _FlagMetricTextRow; private set => _FlagMetricTextRow = value; }
        public string MetricColorCode { get => _MetricColorCode; private set => _MetricColorCode = value; }
        #endregion
        #region Constructors
        /// <summary>
        /// AMetricCode comes before AMetricSort in this parameter list, the reverse of the field
        /// order, so callers passing them by position must follow the signature. All values,
        /// including AID, are stored without clamping.
        /// </summary>
        public MetricLine(int AID, string AMetricName, string AMetricSecondName, string AMetricCode, string AMetricSort,
            string AMetricScreenCode, int AMetricFarmID, string AMetricFarmName, string AMetricFarmSort,
            int AMetricCategoryID, string AMetricCategoryName, long AFlag, bool AMetricChecked = false)
        {
            MetricID = AID;
            MetricName = AMetricName;
            MetricSecondName = AMetricSecondName;
            MetricSort = AMetricSort;
            MetricCode = AMetricCode;
            MetricScreenCode = AMetricScreenCode;
            MetricFarmID = AMetricFarmID;
            MetricFarmName = AMetricFarmName;
            MetricFarmSort = AMetricFarmSort;
            MetricCategoryID = AMetricCategoryID;
            MetricCategoryName = AMetricCategoryName;
            Flag = AFlag;
            MetricChecked = AMetricChecked;

            SetFlagFields();
        }

        public MetricLine()
        {
            MetricID = -1;
            MetricName = "";
            MetricSecondName = "";
            MetricSort = "";
            MetricCode = "";
            MetricScreenCode = "";
            MetricFarmID = -1;
            MetricFarmName = "";
            MetricFarmSort = "";
            MetricCategoryID = -1;
            MetricCategoryName = "";
            Flag = 0;
            MetricChecked = false;

            SetFlagFields();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Positive IDs are kept and any other value becomes -1, matching the parameterless
        /// constructor.
        /// </summary>
        public void SetMetricID(int AMetricID)
        {
            if (AMetricID > 0)
                MetricID = AMetricID;
            else
                MetricID = -1;
        }

        /// <summary>
        /// Zero or negative values become 0, which decodes to a row that is neither writable,
        /// calculated nor a text row, with the default color.
        /// </summary>
        public void SetFlag(long AFlag)
        {
            if (AFlag > 0)
                Flag = AFlag;
            else
                Flag = 0;

            SetFlagFields();
        }

        /// <summary>
        /// Private, so the decoded fields are refreshed only from the constructors and SetFlag.
        /// </summary>
        private void SetFlagFields()
        {
            // The default color is set first, so a flag with none of the color bits, such as 3,
            // keeps it.
            MetricColorCode = LANNOFEN.Contents.LANNOFENConstants.clRowDefaultCode;
            // Bit 4 wins over everything else: Flag 7 gives a gray text row with write and
            // calculation both off, even though bits 1 and 2 are set.
            if ((Flag & 4L) == 4L)
            {
                FlagMetricTextRow = true;
                FlagMetricCalculation = false;
                FlagMetricWrite = false;
                MetricColorCode = LANNOFEN.Contents.LANNOFENConstants.clRowGrayCode;
            }
            else
            {
                FlagMetricTextRow = false;
                // Bits 1 and 2 are independent, so Flag 3 makes the row both writable and
                // calculated.
                if ((Flag & 1L) == 1L)
                    FlagMetricWrite = true;
                else
                    FlagMetricWrite = false;

                if ((Flag & 2L) == 2L)
                    FlagMetricCalculation = true;
                else
                    FlagMetricCalculation = false;

                // The color checks run in this order, and a later match overwrites an earlier one,
                // giving blue (128) over green (32) over yellow (64) over brown (16). Flag 48 (16
                // + 32) ends up green, and Flag 240 ends up blue.
                if ((Flag & 16L) == 16L)
                    MetricColorCode = LANNOFEN.Contents.LANNOFENConstants.clRowBrownCode;
                if ((Flag & 64L) == 64L)
                    MetricColorCode = LANNOFEN.Contents.LANNOFENConstants.clRowYellowCode;
                if ((Flag & 32L) == 32L)
                    MetricColorCode = LANNOFEN.Contents.LANNOFENConstants.clRowGreenCode;
                if ((Flag & 128L) == 128L)
                    MetricColorCode = LANNOFEN.Contents.LANNOFENConstants.clRowBlueCode;
            }
        }
        #endregion
    }
}
