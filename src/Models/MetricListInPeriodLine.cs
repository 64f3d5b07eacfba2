/*
 * Holds the header of a metric list for one period: a month and a year with their display names,
 * an entry date and an int flag. Both constructors fix Name to the MessageIncludedMetric constant
 * and end by calling SetFlagFields. The parameterless one marks unset IDs with -1, text with empty
 * strings and the date with DateTime.Today.
 */
using System;

namespace LANNOFEN.Models
{
    [Serializable]
    public class MetricListInPeriodLine
    {
        #region Fields
        private int _id;
        private string _Name;
        private int _MounthID;
        private string _MounthName;
        private int _YearID;
        private string _YearName;
        private DateTime _DateIn;
        private int _Flag;
        #endregion
        #region Properties
        public int ID { get => _id; private set => _id = value; }
        public string Name { get => _Name; set => _Name = value; }
        public int MounthID { get => _MounthID; set => _MounthID = value; }
        public string MounthName { get => _MounthName; set => _MounthName = value; }
        public int YearID { get => _YearID; set => _YearID = value; }
        public string YearName { get => _YearName; set => _YearName = value; }
        public DateTime DateIn { get => _DateIn; set => _DateIn = value; }
        public int Flag { get => _Flag; private set => _Flag = value; }
        #endregion
        #region Constructors
        /// <summary>
        /// AID and AFlag are stored as passed, so zero or negative values survive here, although
        /// SetID and SetFlag would replace them with -1 and 0.
        /// </summary>
        public MetricListInPeriodLine(int AID, int AMonthID, string AMounthName, int AYearID, string AYearName, 
            DateTime ADateIn, int AFlag)
        {
            ID = AID;
            Name = LANNOFEN.Contents.LANNOFENConstants.MessageIncludedMetric;
            MounthID = AMonthID;
            MounthName = AMounthName;
            YearID = AYearID;
            YearName = AYearName;
            DateIn = ADateIn;
            Flag = AFlag;

            SetFlagFields();
        }

        public MetricListInPeriodLine()
        {
            ID = -1;
            Name = LANNOFEN.Contents.LANNOFENConstants.MessageIncludedMetric;
            MounthID = -1;
            MounthName = "";
            YearID = -1;
            YearName = "";
            DateIn = DateTime.Today;
            Flag = 0;

            SetFlagFields();
        }
        #endregion
        #region Methods
        /// <summary>
        /// SetID(12) keeps 12, while SetID(0) or any negative value stores -1.
        /// </summary>
        public void SetID(int AID)
        {
            if (AID > 0)
                ID = AID;
            else
                ID = -1;
        }

        /// <summary>
        /// Negative input is clamped to 0 before SetFlagFields runs, so Flag is never negative
        /// after this call.
        /// </summary>
        public void SetFlag(int AFlag)
        {
            if (AFlag > 0)
                Flag = AFlag;
            else
                Flag = 0;

            SetFlagFields();
        }

        public void SetFlagFields()
        {
        }
        #endregion
    }
}
