using System;

namespace LANNOFEN.Models
{
    /// <summary>
    /// LogOutLine - класс для заполенния строки журнала событий ([dbo].[LogOut]) для отображения
    /// </summary>
    [Serializable]
    public class LogOutLine
    {
        /// <summary>
        /// ID
        /// </summary>
        public long ID { get; private set; }
        /// <summary>
        /// LogDate - Дата и время события
        /// </summary>
        public DateTime LogDate { get; set; }
        /// <summary>
        /// UserID - ссылка на userid из [dbo].[av_AllUsersOperList] - пользователь права на справочник - в справочники вносится каждый раз запись - может быть NULL
        /// </summary>
        public int? UserID { get; set; }
        /// <summary>
        /// Family - Имя логин из [dbo].[av_AllUsersOperList] возможно заблокирован или удален на момент логирования
        /// </summary>
        public string Family { get; set; }
        /// <summary>
        /// FirstName - Имя пользователя из [dbo].[av_AllUsersOperList] возможно заблокирован или удален на момент логирования
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// SecondName - Фамилия пользователя из [dbo].[av_AllUsersOperList] возможно заблокирован или удален на момент логирования
        /// </summary>
        public string SecondName { get; set; }
        /// <summary>
        /// UserFlag - Флаги - битовые параметры пользователя
        /// </summary>
        public long UserFlag { get; set; }
        /// <summary>
        /// RoleName - Роль, в которой работает пользователь, XML из [dbo].[LANNOFEN_V_Role] возможна ситуации роль может отсутствовать
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// DepartmentName - Подразделение, в котором работает пользователь [dbo].[LANNOFEN_V_REF_Department] возможна ситуации подразделение может отсутствовать
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// TypeFlag - Тип события таблица [dbo].[LogOutType]
        /// все предусмотренные Флаги (битовые параметры) вступают в действие 
        /// только при выходе из приложения см.процедуру [dbo].[LogOut_Pr_UserLogOut]
        /// </summary>
        public long TypeFlag { get; private set; }
        /// <summary>
        /// LogType - Описание флага
        /// </summary>
        public string LogType { get; private set; }
        /// <summary>
        /// Только сессии - Время сессии:[Время выхода] – [Время входа] – [Уникальный номер события] – [Полное имя пользователя (из таблицы [dbo].[av_AllUsersOperList]:
        /// Family, FirstName, SecondName)] – [Роль: Роль (из таблицы OperRoleList: RoleName); возможно пустое имя, если не смогли восстановить XML]; 
        /// [Подразделение: Подразделение (из [dbo].[REF_DepartmentStructure]): DismountStructureName – SovStructureName – AgrofirmStructureName – FarmStructureName]
        /// Все события регистрируются после выхода из приложения один раз
        /// </summary>
        public string LogMessage { get; set; }

        /// <summary>
        /// Конструктор заполнения всей структуры  - LogOutLine
        /// для всех объектов, кроме "сессии пользователя" и "подразделения"
        /// </summary>
        /// <param name="ALogID">Ссылка LogOutLine - уникальный номер события</param>
        /// <param name="ALogDate">Дата и время события</param>
        /// <param name="AUserID">Идентификатор пользователя UserID из таблицы [dbo].[av_AllUsersOperList] - возможно Null, если произошло удаление пользователей, тогда  только ФИО</param>
        /// <param name="AFamily">Семейство - Логин</param>
        /// <param name="AFirstName">Имя</param>
        /// <param name="ASecondName">Фамилия</param>
        /// <param name="AUserFlag">Боевые параметры пользователя - [dbo].[av_AllUsersOperList] - [users_flag]</param>
        /// <param name="ARoleName">Роль: Роль (из [dbo].[OperRoleList]: RoleName); возможно пустое имя, если не смогли восстановить XML</param>
        /// <param name="ADepartmentName">
        /// Подразделение (из [dbo].[REF_DepartmentStructure]):
        ///  [DismountStructureName - SovStructureName - AgrofirmStructureName - FarmStructureName]
        ///  Все события регистрируются после выхода из приложения один раз
        /// </param>
        /// <param name="ATypeFlag">Типы события таблицы [dbo].[LogOutType] - Тип события таблица [dbo].[LogOutType] (если сессия 3, то пользователь ксперт, если 2 нормальный или 2 интструктаж)</param>
        /// <param name="ALogMessage">Если нет события, то затрагиваются "имя пользователя", "его подразделение" и "менял ли он роли", "кем были заблокированы", "кем возобновлены", "кем удалены" и т.д.</param>
        public LogOutLine(long ALogID, DateTime ALogDate, int? AUserID, string AFamily, string AFirstName, string ASecondName, long AUserFlag, string ARoleName, string ADepartmentName, long ATypeFlag, string ALogMessage)
        {
            this.ID = ALogID;
            this.LogDate = ALogDate;
            this.UserID = AUserID;
            this.Family = AFamily;
            this.FirstName = AFirstName;
            this.SecondName = ASecondName;
            this.UserFlag = AUserFlag;
            this.RoleName = ARoleName;
            this.DepartmentName = ADepartmentName;
            this.TypeFlag = ATypeFlag;
            this.LogMessage = ALogMessage;
            //расчитать Тип события таблицы [dbo].[LogOutType]
            SetLogType();
        }
        /// <summary>
        /// Конструктор заполнения всей структуры LogOutLine - для всех объектов, кроме "сессии пользователя"
        /// </summary>
        /// <param name="ALogDate">Дата и время события</param>
        /// <param name="AUserID">Идентификатор пользователя UserID из таблицы [dbo].[av_AllUsersOperList] - возможно Null, если произошло удаление пользователей, тогда  только ФИО</param>
        /// <param name="AFamily">Семейство - Логин</param>
        /// <param name="AFirstName">Имя</param>
        /// <param name="ASecondName">Фамилия</param>
        /// <param name="AUserFlag">Боевые параметры пользователя - [dbo].[av_AllUsersOperList] - [users_flag]</param>
        /// <param name="ARoleName">Роль: Роль (из таблицы OperRoleList: RoleName); возможно пустое имя, если не смогли восстановить XML</param>
        /// <param name="ADepartmentName">Подразделение (из [dbo].[REF_DepartmentStructure]): DismountStructureName - SovStructureName - AgrofirmStructureName - FarmStructureName.  Все события регистрируются после выхода из приложения один раз</param>
        /// <param name="ATypeFlag">Типы события таблицы [dbo].[LogOutType] - Тип события таблица [dbo].[LogOutType] (если сессия 3, то пользователь ксперт, если 2 нормальный или 2 инструктаж)</param>
        /// <param name="ALogMessage">Если нет события, то затрагиваются "имя пользователя", "его подразделение" и "менял ли он роли", "кем были заблокированы", "кем возобновлены", "кем удалены" и т.д.</param>
        public LogOutLine(DateTime ALogDate, int? AUserID, string AFamily, string AFirstName, string ASecondName, long AUserFlag, string ARoleName, string ADepartmentName, long ATypeFlag, string ALogMessage)
        {
            // A record built with this constructor is not yet stored in the table, so it has no
            // database key; -1 marks it as unsaved.
            this.ID = -1; //переменная, которая ничего не знает о ключе IDENTITY(1,1)
            this.LogDate = ALogDate;
            this.UserID = AUserID;
            this.Family = AFamily;
            this.FirstName = AFirstName;
            this.SecondName = ASecondName;
            this.UserFlag = AUserFlag;
            this.RoleName = ARoleName;
            this.DepartmentName = ADepartmentName;
            this.TypeFlag = ATypeFlag;
            this.LogMessage = ALogMessage;
            //расчитать Тип события таблицы [dbo].[LogOutType]
            SetLogType();
        }
        /// <summary>
        /// Конструктор устанавливает все параметры в значения по умолчанию
        /// </summary>
        public LogOutLine()
        {
            this.ID = -1;
            this.LogDate = DateTime.MinValue;
            // In the default object UserID is -1, not null, so code that treats a null UserID as a
            // deleted user will not see this object that way.
            this.UserID = -1;
            this.Family = String.Empty;
            this.FirstName = String.Empty;
            this.SecondName = String.Empty;
            this.UserFlag = 0;
            this.RoleName = String.Empty;
            this.DepartmentName = String.Empty;
            this.TypeFlag = 0; //тип флага событие
            this.LogMessage = String.Empty;
            //расчитать Тип события таблицы [dbo].[LogOutType]
            SetLogType();
        }
        /// <summary>
        /// SetID - Присвоить ключевое значение - ID
        /// </summary>
        /// <param name="ALogID">Ключевое значение - ID</param>
        public void SetID(int ALogID)
        {
            // The key is kept only if it is positive. Zero or a negative value becomes -1, the
            // same "no key" marker the constructors use.
            if (ALogID > 0)
            {
                this.ID = ALogID;
            }
            else
            {
                this.ID = -1;
            }
        }
        /// <summary>
        /// SetFlag - Присвоить параметр BitFild целиком
        /// </summary>
        /// <param name="AFlag">Параметры структруры - битовые поля таблицы [dbo].[LogOutType]</param>
        public void SetFlag(int AFlag)
        {
            // Any value of zero or below is stored as 0. LogType is recomputed afterwards, as the
            // other classes do.
            if (AFlag > 0) //положительное, то присваиваем из параметра
            {
                this.TypeFlag = AFlag;
            }
            else
            {
                this.TypeFlag  = 0;
            }
            SetLogType();
        }
        /// <summary>
        /// SetLogType - Установить дополнительные поля класса LogOutLine
        /// 
        /// Конкретное событие позволяется выводить много раз разными пользователями
        /// в режиме on-line одновременно
        /// 
        /// Ранее выведенные события по одному разу выводит - "пользователь сессии", пользователь авторизации (Администратор приложения),
        /// как только пользователь дал команду «Сменить  пользователя», время выхода из сессии не фиксируется
        /// 
        /// Другие события выводятся всем администраторам приложения в режиме on-line сразу же после их свершения.
        /// </summary>
        private void SetLogType()
        {
            // Starting from an empty string means that if neither bit 1 nor bit 2 is set (for
            // example TypeFlag 0 or 4), LogType ends up empty rather than null.
            string lLogType = String.Empty;

            // Bit 2 is checked before bit 1, so when both are set (TypeFlag 3) the session text
            // comes first: "<session> | <exchange>".
            if ((this.TypeFlag & 2) == 2) //Время выхода из сессии, вывод один раз
                lLogType = Contents.LANNOFENConstants.lgLogUserSessionType;

            // Bit 1 adds the user-exchange text. If the session text is already present it is
            // appended after a " | " separator; otherwise it becomes the whole text, so the result
            // never starts with the separator.
            if ((this.TypeFlag & 1) == 1) //Обмен пользователями
            {
                if (lLogType.Length > 0)
                    lLogType = lLogType + " | " + Contents.LANNOFENConstants.lgExchangeUsersType;
                else
                    lLogType = Contents.LANNOFENConstants.lgExchangeUsersType;
            }

            // LogType is derived only from TypeFlag and has a private setter, so it is set only
            // here, from the constructors and from SetFlag.
            this.LogType = lLogType;
        }
    }
}
