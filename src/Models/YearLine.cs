/*
 * Pairs a year ID with its name; the constructor sets both once, as given, and nothing outside the
 * class can change them.
 */
namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия справ. годов
    /// </summary>
    public class YearLine
    {
        #region Свойства

        public int YearID { get; private set; }
        public string YearName { get; private set; }
        #endregion

        #region Конструкторы

        public YearLine(int AID, string AYearName)
        {
            YearID = AID;
            YearName = AYearName;
        }

        #endregion
    }
}
