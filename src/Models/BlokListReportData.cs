namespace LANNOFEN.Models
{
    /// <summary>
    /// Биты ReportsParameterLine.ReportFlag: уровни подписи строки отчета (ReportsParameterLine.SetFlagFields)
    /// </summary>
    public enum BlokListReportData : long
    {
        Economic = 1,
        Filial = 2,
        Region = 4
    }
}
