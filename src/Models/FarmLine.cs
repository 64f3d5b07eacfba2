using System;

namespace LANNOFEN.Models
{
    /// <summary>
    /// FarmLine - хозяйства - для классификаторов хозяйств в динамике - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
    /// </summary>
    public class FarmLine
    {
        /// <summary>
        ////FarmID - ID хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
        /// </summary>
        public int FarmID { get; private set; }
        /// <summary>
        ////FarmName - Название (полное) хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
        /// </summary>
        public string FarmName { get; private set; }
        /// <summary>
        ////FarmSort - Сортировка названия хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList] 
        /// </summary>
        public string FarmSort { get; private set; }

        /// <summary>
        /// Конструктор заполнения всей структуры  - FarmLine
        /// </summary>
        /// <param name="AID">ID хозяйства - [LANNOFEN].[dbo].[LANNOFEN_V_REF_FarmNameList]</param>
        /// <param name="AFarmName">Название (полное) хозяйства</param>
        /// <param name="AFarmSort">Сортировка названия хозяйства</param>
        public FarmLine(int AID, string AFarmName, string AFarmSort)
        {
            // FarmLine properties have private setters and there is no setter method, so the
            // values given here cannot be changed afterwards.
            this.FarmID = AID;
            this.FarmName = AFarmName;
            this.FarmSort = AFarmSort;
        }
    }
}
