/*
 * Describes one term of a metric function within a period: the calculated metric it belongs to,
 * the list-in-period it sits in, and the summed metric with its name, sort key, codes and flags.
 * SumMetricDK holds the term's sign, and SumMetricIDIsNegative mirrors it. SetFlagFields derives
 * the boolean from the sign, while SetSumMetricIDIsNegative goes the other way and rewrites the
 * sign. Both constructors default SumMetricDK to 1, so a term counts as positive unless a caller
 * passes or sets something else.
 */
using System;

namespace LANNOFEN.Models
{
    [Serializable]
    public class MetricFunctionInPeriodLine
    {
        #region Fields
        private int _id;
        private int _MetricListInPeriodID;
        private int _CalcMetricID;
        private int _SumMetricID;
        private string _SumMetricName;
        private string _SumMetricSort;
        private string _SumMetricCode;
        private string _SumMetricScreenCode;
        private bool _SumMetricIDIsNegative;
        private long _CalcMetricFlag;
        private long _SumMetricFlag;
        private int _SumMetricDK;
        private bool _SumMetricIDCheckedInFunction;
        #endregion
        #region Properties
        public int ID { get => _id; private set => _id = value; }
        public int MetricListInPeriodID { get => _MetricListInPeriodID; set => _MetricListInPeriodID = value; }
        public int CalcMetricID { get => _CalcMetricID; set => _CalcMetricID = value; }
        public int SumMetricID { get => _SumMetricID; set => _SumMetricID = value; }
        public string SumMetricName { get => _SumMetricName; set => _SumMetricName = value; }
        public string SumMetricSort { get => _SumMetricSort; set => _SumMetricSort = value; }
        public string SumMetricCode { get => _SumMetricCode; set => _SumMetricCode = value; }
        public string SumMetricScreenCode { get => _SumMetricScreenCode; set => _SumMetricScreenCode = value; }
        public bool SumMetricIDIsNegative { get => _SumMetricIDIsNegative; private set => _SumMetricIDIsNegative = value; }
        public long CalcMetricFlag { get => _CalcMetricFlag; private set => _CalcMetricFlag = value; }
        public long SumMetricFlag { get => _SumMetricFlag; private set => _SumMetricFlag = value; }
        public int SumMetricDK { get => _SumMetricDK; set => _SumMetricDK = value; }
        public bool SumMetricIDCheckedInFunction { get => _SumMetricIDCheckedInFunction; set => _SumMetricIDCheckedInFunction = value; }
        #endregion
        #region Constructors
        /// <summary>
        /// ASumMetricDK defaults to 1 and ASumMetricIDCheckedInFunction to false. IDs and flags are
        /// stored as given, without the clamping that SetID applies.
        /// </summary>
        public MetricFunctionInPeriodLine(int AID, int AMetricListInPeriodID, int ACalcMetricID, long ACalcMetricFlag,
            int ASumMetricID, string ASumMetricName, string ASumMetricSort, string ASumMetricCode,
            string ASumMetricScreenCode, long ASumMetricFlag, int ASumMetricDK = 1, bool ASumMetricIDCheckedInFunction = false)
        {
            ID = AID;
            MetricListInPeriodID = AMetricListInPeriodID;
            CalcMetricID = ACalcMetricID;
            CalcMetricFlag = ACalcMetricFlag;
            SumMetricID = ASumMetricID;
            SumMetricName = ASumMetricName;
            SumMetricSort = ASumMetricSort;
            SumMetricCode = ASumMetricCode;
            SumMetricScreenCode = ASumMetricScreenCode;
            SumMetricFlag = ASumMetricFlag;
            SumMetricDK = ASumMetricDK;
            SumMetricIDCheckedInFunction = ASumMetricIDCheckedInFunction;

            SetFlagFields();
        }

        public MetricFunctionInPeriodLine()
        {
            ID = -1;
            MetricListInPeriodID = -1;
            CalcMetricID = -1;
            CalcMetricFlag = 0;
            SumMetricID = -1;
            SumMetricName = "";
            SumMetricSort = "";
            SumMetricCode = "";
            SumMetricScreenCode = "";
            SumMetricFlag = 0;
            SumMetricDK = 1;
            SumMetricIDCheckedInFunction = false;

            SetFlagFields();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Keeps positive IDs and turns zero or negative ones into -1, the same marker the
        /// parameterless constructor uses.
        /// </summary>
        public void SetID(int AID)
        {
            if (AID > 0)
                ID = AID;
            else
                ID = -1;
        }

        /// <summary>
        /// Only the sign of SumMetricDK counts: -3 and -1 both give true, while 0 and 2 give false.
        /// SumMetricIDIsNegative is recomputed only here, so assigning SumMetricDK through its
        /// public setter leaves the boolean unchanged until this method runs.
        /// </summary>
        public void SetFlagFields()
        {
            if (SumMetricDK < 0)
                SumMetricIDIsNegative = true;
            else
                SumMetricIDIsNegative = false;
        }

        /// <summary>
        /// Sets the boolean and forces SumMetricDK to -1 or 1, so any larger magnitude is lost: a
        /// term with DK 3 becomes 1 after SetSumMetricIDIsNegative(false), and -1 after passing
        /// true.
        /// </summary>
        public void SetSumMetricIDIsNegative(bool AIsnegative)
        {
            SumMetricIDIsNegative = AIsnegative;
            if (SumMetricIDIsNegative)
                SumMetricDK = -1;
            else
                SumMetricDK = 1;
        }

        #endregion
    }
}
