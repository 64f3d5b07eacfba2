using System;
using System.Web;

/// <summary>
/// Сводное представление о роли пользователя
/// </summary>
namespace LANNOFEN.Models {
    /// <summary>
    /// Immutable once built: every setter is private, so the only way to set the ID, name and flag
    /// is through a constructor.
    /// </summary>
    public class RoleLine
    {
        private int roleID;
        private String roleName;
        /// <summary>
        /// Set of role rights held as bits in a long, so up to 64 distinct rights fit in one value.
        /// </summary>
        private long roleFlag;

        /// <summary>
        /// Получает RoleID
        /// </summary>
        public int RoleID {
            get {
                return roleID;
            }
            private set {
                roleID = value;
            } 
        }

        /// <summary>
        /// Получает RoleName
        /// </summary>
        public String RoleName {
            get {
                return roleName;
            }
            private set {
                roleName = value;
            } 
        }

        /// <summary>
        /// множество прав роли 
        /// </summary>
        public long RoleFlag {
            get {
                return roleFlag;
            }
            private set {
                roleFlag = value;
            } 
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="AID">ID роли</param>
        /// <param name="AName">Имя роли</param>
        public RoleLine(int AID, String AName) {
            this.RoleID = AID;
            this.RoleName = AName;
            // A role made without flags starts with an empty rights set, value 0.
            this.RoleFlag = 0;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="AID">ID роли</param>
        /// <param name="AName">Имя роли</param>
        public RoleLine(int AID, String AName, long ARoleFlag)
        {
            this.RoleID = AID;
            this.RoleName = AName;
            this.RoleFlag = ARoleFlag;
        }
    }
}
