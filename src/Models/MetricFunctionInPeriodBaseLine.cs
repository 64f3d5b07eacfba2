/*
 * Holds one header record that ties a calculated metric (its ID, name, sort key, code, screen code
 * and flag) to a month, a year and an entry date. Both constructors fill every field and then call
 * SetFlagFields. The parameterless one marks unset values with -1 for IDs, empty strings for text
 * and DateTime.Today for the date. ID, CalcMetricID and CalcMetricFlag have private setters, so
 * after construction they change only through SetID and SetFlag, which clamp non-positive input.
 */
using System;

namespace LANNOFEN.Models
{
    [Serializable]
    public class MetricFunctionInPeriodBaseLine
    {
        #region Fields
        /// <summary>
        /// Backs ID; -1 marks a record without a positive ID, as set by the parameterless
        /// constructor and by SetID.
        /// </summary>
        private int _id;
        private string _Name;
        private int _MounthID;
        private string _MounthName;
        private int _YearID;
        private string _YearName;
        private DateTime _DateIn;
        private int _CalcMetricID;
        private string _CalcMetricName;
        private string _CalcMetricSort;
        private string _CalcMetricCode;
        private string _CalcMetricScreenCode;
        private long _CalcMetricFlag;
        #endregion
        #region Properties
        public int ID { get => _id; private set => _id = value; }
        public string Name { get => _Name; set => _Name = value; }
        public int MounthID { get => _MounthID; set => _MounthID = value; }
        public string MounthName { get => _MounthName; set => _MounthName = value; }
        public int YearID { get => _YearID; set => _YearID = value; }
        public string YearName { get => _YearName; set => _YearName = value; }
        public DateTime DateIn { get => _DateIn; set => _DateIn = value; }
        public int CalcMetricID { get => _CalcMetricID; private set => _CalcMetricID = value; }
        public string CalcMetricName { get => _CalcMetricName; set => _CalcMetricName = value; }
        public string CalcMetricSort { get => _CalcMetricSort; set => _CalcMetricSort = value; }
        public string CalcMetricCode { get => _CalcMetricCode; set => _CalcMetricCode = value; }
        public string CalcMetricScreenCode { get => _CalcMetricScreenCode; set => _CalcMetricScreenCode = value; }
        public long CalcMetricFlag { get => _CalcMetricFlag; private set => _CalcMetricFlag = value; }

        #endregion
        #region Constructors
        /// <summary>
        /// Values are stored as given with no clamping, so a zero or negative AID or
        /// ACalcMetricFlag is kept here, although SetID and SetFlag would turn it into -1 or 0.
        /// </summary>
        public MetricFunctionInPeriodBaseLine(int AID, int AMonthID, string AMounthName, int AYearID, string AYearName,
            DateTime ADateIn, int ACalcMetricID, string ACalcMetricName, string ACalcMetricSort, string ACalcMetricCode,
            string ACalcMetricScreenCode, long ACalcMetricFlag)
        {
            ID = AID;
            // Name is not a parameter: both constructors put the MessageIncludedMetricFunction
            // constant here, and only the public setter can change it afterwards.
            Name = LANNOFEN.Contents.LANNOFENConstants.MessageIncludedMetricFunction;
            MounthID = AMonthID;
            MounthName = AMounthName;
            YearID = AYearID;
            YearName = AYearName;
            DateIn = ADateIn;
            CalcMetricID = ACalcMetricID;
            CalcMetricName = ACalcMetricName;
            CalcMetricSort = ACalcMetricSort;
            CalcMetricCode = ACalcMetricCode;
            CalcMetricScreenCode = ACalcMetricScreenCode;
            CalcMetricFlag = ACalcMetricFlag;

            SetFlagFields();
        }

        public MetricFunctionInPeriodBaseLine()
        {
            ID = -1;
            Name = LANNOFEN.Contents.LANNOFENConstants.MessageIncludedMetricFunction;
            MounthID = -1;
            MounthName = "";
            YearID = -1;
            YearName = "";
            DateIn = DateTime.Today;
            CalcMetricID = -1;
            CalcMetricName = "";
            CalcMetricSort = "";
            CalcMetricCode = "";
            CalcMetricScreenCode = "";
            CalcMetricFlag = 0;

            SetFlagFields();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Keeps only positive IDs: SetID(7) stores 7, while SetID(0) or SetID(-5) stores -1.
        /// </summary>
        public void SetID(int AID)
        {
            if (AID > 0)
                ID = AID;
            else
                ID = -1;
        }

        /// <summary>
        /// Takes an int and widens it into the long CalcMetricFlag, storing 0 for zero or negative
        /// input, then re-runs SetFlagFields as the constructors do.
        /// </summary>
        public void SetFlag(int AFlag)
        {
            if (AFlag > 0)
                CalcMetricFlag = AFlag;
            else
                CalcMetricFlag = 0;

            SetFlagFields();
        }
        public void SetFlagFields()
        {
        }
        #endregion
    }
}
