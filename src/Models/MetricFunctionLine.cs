/*
 * Holds a bare link between a calculated metric and one summed metric, with DK as an int stored
 * exactly as passed; the constructor does no checking, and all three properties stay publicly
 * settable.
 */
using System;

namespace LANNOFEN.Models
{
    [Serializable]
    public class MetricFunctionLine
    {
        #region Fields
        private int _CalcMetricID;
        private int _SumMetricID;
        private int _DK;
        #endregion
        #region Properties
        public int CalcMetricID { get => _CalcMetricID; set => _CalcMetricID = value; }
        public int SumMetricID { get => _SumMetricID; set => _SumMetricID = value; }
        public int DK { get => _DK; set => _DK = value; }
        #endregion
        #region Constructors
        public MetricFunctionLine(int ACalcMetricID, int ASumMetricID, int ADK)
        {
            CalcMetricID = ACalcMetricID;
            SumMetricID = ASumMetricID;
            DK = ADK;
        }
        #endregion
    }
}
