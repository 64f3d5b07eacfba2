/*
 * Holds one report type as an ID, a view type string and a report name. The constructor sets all
 * three once, without validation, and they are read-only afterwards.
 */
namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия типов отчетов
    /// </summary>
    public class TypeLine
    {
        #region Свойства

        public int TypeID { get; private set; }
        public string ViewType { get; private set; }
        public string TypeReportName { get; private set; }
        #endregion

        #region Конструкторы

        public TypeLine(int AID, string AViewType, string ATypeReportName)
        {
            TypeID = AID;
            ViewType = AViewType;
            TypeReportName = ATypeReportName;
        }

        #endregion
    }
}
