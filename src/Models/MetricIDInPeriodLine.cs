/*
 * Records that a metric appears in a given metric list for a period, carrying the metric's name,
 * sort key, codes and two bit fields. Flag holds per-period state, and its bit 1 is exposed as
 * MetricIDCheckedInPeriod. MetricFlag is the metric's own flag set, and its bit 2 is exposed as
 * FlagMetricCalculated. SetFlagFields decodes these bits into the booleans, while
 * SetMetricIDCheckedInPeriod and SetFlagValue encode the boolean back into Flag.
 */
using System;

namespace LANNOFEN.Models
{
    [Serializable]
    public class MetricIDInPeriodLine
    {
        #region Fields
        private int _id;
        private int _MetricListInPeriodID;
        private int _MetricID;
        private string _MetricName;
        private string _MetricSort;
        private string _MetricCode;
        private string _MetricScreenCode;
        private long _MetricFlag;
        private int _Flag;
        private bool _MetricIDCheckedInPeriod;
        private bool _FlagMetricCalculated;
        #endregion
        #region Properties
        public int ID { get => _id; private set => _id = value; }
        public int MetricListInPeriodID { get => _MetricListInPeriodID; set => _MetricListInPeriodID = value; }
        public int MetricID { get => _MetricID; set => _MetricID = value; }
        public string MetricName { get => _MetricName; set => _MetricName = value; }
        public string MetricSort { get => _MetricSort; set => _MetricSort = value; }
        public string MetricCode { get => _MetricCode; set => _MetricCode = value; }
        public string MetricScreenCode { get => _MetricScreenCode; set => _MetricScreenCode = value; }
        public long MetricFlag { get => _MetricFlag; private set => _MetricFlag = value; }
        public int Flag { get => _Flag; private set => _Flag = value; }
        public bool MetricIDCheckedInPeriod { get => _MetricIDCheckedInPeriod; private set => _MetricIDCheckedInPeriod = value; }
        public bool FlagMetricCalculated { get => _FlagMetricCalculated; private set => _FlagMetricCalculated = value; }
        #endregion
        #region Constructors
        public MetricIDInPeriodLine(int AID, int AMetricListInPeriodID, int AMetricID, string AMetricName,
            string AMetricSort, string AMetricCode, string AMetricScreenCode, long AMetricFlag, int AFlag)
        {
            ID = AID;
            MetricListInPeriodID = AMetricListInPeriodID;
            MetricID = AMetricID;
            MetricName = AMetricName;
            MetricSort = AMetricSort;
            MetricCode = AMetricCode;
            MetricScreenCode = AMetricScreenCode;
            MetricFlag = AMetricFlag;
            Flag = AFlag;

            SetFlagFields();
        }
        
        public MetricIDInPeriodLine()
        {
            ID = -1;
            MetricListInPeriodID = -1;
            MetricID = -1;
            MetricName = "";
            MetricSort = "";
            MetricCode = "";
            MetricScreenCode = "";
            MetricFlag = 0;
            Flag = 0;

            SetFlagFields();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Positive IDs are kept and anything else becomes -1, the same marker the parameterless
        /// constructor uses.
        /// </summary>
        public void SetID(int AID)
        {
            if (AID > 0)
                ID = AID;
            else
                ID = -1;
        }

        /// <summary>
        /// Zero or negative input becomes 0, and the booleans are then decoded again so they match
        /// the new value.
        /// </summary>
        public void SetFlag(int AFlag)
        {
            if (AFlag > 0) 
                Flag = AFlag;
            else
                Flag = 0;

            SetFlagFields();
        }

        /// <summary>
        /// Rebuilds Flag from MetricIDCheckedInPeriod alone, so every other bit is dropped: with
        /// Flag 5 and the box checked the result is 1, and unchecked it is 0.
        /// </summary>
        public void SetFlagValue()
        {
            int l_flag = 0;
            if (MetricIDCheckedInPeriod)
                l_flag = l_flag | 1;
            Flag = l_flag;
        }

        /// <summary>
        /// Flag 3 gives MetricIDCheckedInPeriod true. MetricFlag 6 has bit 2 set and gives
        /// FlagMetricCalculated true, while MetricFlag 1 gives false.
        /// </summary>
        public void SetFlagFields()
        {
            if ((Flag & 1) == 1)
                MetricIDCheckedInPeriod = true;
            else
                MetricIDCheckedInPeriod = false;

            if ((MetricFlag & 2L) == 2L)
                FlagMetricCalculated = true;
            else
                FlagMetricCalculated = false;
        }

        /// <summary>
        /// Updates the boolean first and then writes it into Flag, which keeps Flag and the boolean
        /// in step without decoding MetricFlag again.
        /// </summary>
        public void SetMetricIDCheckedInPeriod(bool AMetricIDCheckedInPeriod)
        {
            MetricIDCheckedInPeriod = AMetricIDCheckedInPeriod;

            SetFlagValue();
        }
        #endregion
    }
}
