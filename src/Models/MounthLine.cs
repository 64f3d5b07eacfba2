/*
 * Pairs a month ID with its name. The constructor sets both once and stores them unchecked, and
 * they cannot be changed after construction.
 */
namespace LANNOFEN.Models
{
    /// <summary>
    /// Линия справ. месяца
    /// </summary>
    public class MounthLine
    {
        #region Свойства

        public int MounthID { get; private set; }
        public string MounthName { get; private set; }

        #endregion

        #region Конструкторы

        public MounthLine(int AID, string AMounthName)
        {
            MounthID = AID;
            MounthName = AMounthName;
        }

        #endregion
    }
}
