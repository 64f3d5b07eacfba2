/*
 * Holds the application's shared values in one static class: session and cookie keys, role names,
 * image paths, Reporting Services URL parts, date formats, header and CSS class names, user
 * messages, log texts, unique-index names and row colors. Members declared const are copied into
 * each calling assembly at compile time, so changing one requires recompiling the code that uses
 * it. REPORTSERVER_URL is static readonly and is built once, when the class is first used. The
 * other static fields are ordinary writable fields shared across the whole process, so assigning
 * to one changes it for every request. The log-type array is read by position, from 0 "Unknown"
 * through 8 "Out session", so its nine entries must keep their order.
 */
using System;
using System.Web;

namespace LANNOFEN.Contents {
    /// <summary>
    /// Коллекция констант
    /// </summary>
    static public class LANNOFENConstants {
			#region Константы аутентификации приложения
			/// <summary>
			/// Ключи сессии
			/// </summary>
			public const String SESSION_ACTIVE_USER_MODEL = "sessionactiveusermodel";
			/// <summary>
			/// Each session key names its own slot in the same session store, so the keys must stay
			/// distinct; two equal keys would overwrite each other's stored object.
			/// </summary>
			public const String SESSION_CHANGE_METRICLISTINPERIOD_LINE = "sessionchangemetriclistinperiodline";
			public const String SESSION_CHANGE_REPORTPARAMETER_LINE = "sessionchangereportparameterline";
			public const String SESSION_CHANGE_REPORTPARAMETER_LINE_BLOCK = "sessionchangereportparameterlineblock";

			/// <summary>
			/// Ключи формирования cookie
			/// </summary>
			public const String AUTHENTICATION_COOKIE_NAME = "KROcookie";
			/// <summary>
			/// Name of a value stored inside the authentication cookie named above, not the name of
			/// a separate cookie.
			/// </summary>
			public const String COOKIE_FIELD_USERNAME = "username";

			public const String ADMIN_ROLE_NAME = "Администратор";
			public const String USER_ROLE_NAME = "Пользователь";

			/// <summary>
			/// These paths start with "~/", the ASP.NET marker for the application root, so they
			/// must be resolved, for example through an ImageUrl property or ResolveUrl, before a
			/// browser can use them.
			/// </summary>
			public const String IMAGE_NEW_RECORD = "~/Images/new.png";
			public const String IMAGE_EMTY_32 = "~/Images/emty.png";
			public const String IMAGE_LOCKED = "~/Images/locked.png";
			public const String IMAGE_UNLOCK = "~/Images/unlock.png";

			/// <summary>
			/// Пользователи для Администратора без прав менеджера
			/// </summary>
			public const int FORM_USERS_FOR_ADMIN = 1;

			/// <summary>
			/// Пользователи для Администратора с правами менеджера
			/// </summary>
			public const int FORM_USERS_FOR_MANAGER = 2;
			#endregion

			#region Отчетная часть

			public const String COMMAND_REPORTPARAMETER_SHOWREPORT = "ShowReport";
			public const String COMMAND_REPORTPARAMETER_BLOCKREPORT = "BlockReport";

			#region Константы ReportServer

			/// <summary>
			/// Evaluated once, when the type is initialized, so a later change to the
			/// ReportServerUrl setting is picked up only after the application restarts. No
			/// separator is added, so the setting must end with "/". If the key is missing,
			/// AppSettings returns null and string concatenation treats it as empty, which leaves
			/// only the relative "ReportServer/Pages/..." part.
			/// </summary>
			public static readonly String REPORTSERVER_URL = System.Configuration.ConfigurationManager.AppSettings["ReportServerUrl"] + "ReportServer/Pages/ReportViewer.aspx?/LANNOFEN/";
			public const String REPORTSERVER_REPORTNAME = "allDataOnlyActive";

			/// <summary>
			/// Параметры отчета AllDataOnlyActive
			/// </summary>
			public const String REPORTSERVER_ALLDATAONLYACTIVE_FILIALBALANS = "filialBalans";
			public const String REPORTSERVER_ALLDATAONLYACTIVE_YEAR = "year";
			public const String REPORTSERVER_ALLDATAONLYACTIVE_MONTH = "month";
			public const String REPORTSERVER_ALLDATAONLYACTIVE_TYPE = "typeReport";
			/// <summary>
			/// Unlike its neighbours, which hold only parameter names, this is a complete
			/// name=value pair. The "rc:" prefix marks a Reporting Services viewer option, and
			/// False hides the parameter pane.
			/// </summary>
			public const String REPORTSERVER_ALLDATAONLYACTIVE_PARAMETER = "rc:Parameters=False";
			public const String REPORTSERVER_ALLDATAONLYACTIVE_ACTIVE_REGION_LIST = "regionList";
			public const String REPORTSERVER_ALLDATAONLYACTIVE_ACTIVE_DEPARTMENT_LIST = "departmentList";

			#endregion
			#endregion

			#region Константы приложения

			public const String NAVIGATION_USER_INPUT = "Данные";
			public const String NAVIGATION_USER_REPORT = "Отчеты";

			#endregion

			#region Открытые константы приложения
			/// <summary>
			/// Written for DateCultureDefault: the hour is a single digit "0", which "H" accepts
			/// but an exact parse with DateCultureSQL's "HH" rejects. The two formats are therefore
			/// not interchangeable for this value.
			/// </summary>
			public static String DatePasswordDefault = "01.01.2015 0:00:00";
			/// <summary>
			/// Custom .NET format: "H" is a 24-hour hour and "mm" minutes, in the order hour,
			/// minute, second of DatePasswordDefault.
			/// </summary>
			public static String DateCultureDefault = "dd.MM.yyyy H:mm:ss";
			/// <summary>
			/// "HH" is a 24-hour hour, so 13:00 and 01:00 stay apart.
			/// </summary>
			public static String DateCultureSQL = "dd.MM.yyyy HH:mm:ss";
			public static int DatePasswordPeriodExecuting = 2;
			public static int LogOutDefultDateInterval = 7;
			public static int MaxLegthCodeSort = 10;

			// Отчетная часть

			public static String HeaderFactYear = "Годовой план";
			public static String HeaderFactCumulative = "План нарастающим итогом";
			public static String HeaderFactMade = "Выполнение";

			/// <summary>
			/// Header classes come in pairs, a main class and its "Second" twin, with one pair for
			/// each block state (unblocked, economic, filial, region). A new state needs both
			/// members of its pair.
			/// </summary>
			public static String cssHeaderMetricListUnBlock = "ssHeaderMetric";
			public static String cssSecondHeaderMetricListUnBlock = "ssHeaderMetricSecond";
			public static String cssHeaderMetricListBlockEconomic = "ssHeaderMetricRed";
			public static String cssSecondHeaderMetricListBlockEconomic = "ssHeaderMetricSecondRed";
			public static String cssHeaderMetricListBlockFilial = "ssHeaderMetricViolet";
			public static String cssSecondHeaderMetricListBlockFilial = "ssHeaderMetricSecondViolet";
			public static String cssHeaderMetricListBlockRegion = "ssHeaderMetricGreen";
			public static String cssSecondHeaderMetricListBlockRegion = "ssHeaderMetricSecondGreen";

			// Сообщения пользователям
			public static String MessageIncludedDepartment = "Состав действующих филиалов";
			public static String MessageIncludedMetric = "Состав действующих показателей";
			public static String MessageIncludedMetricFunction = "Состав входящих показателей";
			#endregion

			#region Константы журнала

			/// <summary>
			/// Типы сообщений в журнале
			/// </summary>
			public static String[] lgTypeLogMessage = { "Unknown", "Message", "Error", "Update", "Insert", "Delete", "ChangeFlag", "New session", "Out session" };

			/// <summary>
			/// Журнал действий над сущностями
			/// </summary>
			public static String lgInsertUser = "Создание пользователя";
			public static String lgUpdateUser = "Обновление пользователя";
			public static String lgBlockUser = "Блокировка/разблокировка пользователя";
			public static String lgChangePasswordUser = "Смена временного пароля";
			public static String lgNewSession = "Вход в систему";
			public static String lgErrorNewSession = "Ошибка входа в систему";
			public static String lgOutSession = "Выход из системы";


			public static String lgInsertDepIncludeRegion = "Создание списка дирекций в филиале";
			public static String lgUpdateDepIncludeRegion = "Обновление списка дирекций в филиале";

			public static String lgInsertDepListInPeriod = "Создание списка филиалов в периоде";
			public static String lgUpdateDepListInPeriod = "Обновление списка филиалов в периоде";

			public static String lgInsertMetricListInPeriod = "Создание списка показателей в периоде";
			public static String lgUpdateMetricListInPeriod = "Обновление списка показателей в периоде";
			public static String lgInsertMetricFunctionInPeriod = "Изменение выражения показателя в периоде";

			public static String lgBlocReportParameter = "Изменение параметров строки ввода данных";

			// Отчет
			public static String lgReportCheckTitle = "Подписан: ";
			/// <summary>
			/// Ends with a colon and a space, so text appended to it needs no extra separator;
			/// lgReportUnCheckFullTitle and lgReportChangeFromMetricLictForm follow the same
			/// pattern.
			/// </summary>
			public static String lgReportUnCheckTitle = "Не подписаны дирекции: ";

			public static String lgReportUnCheckFullTitle = "Не подписан: ";

			public static String lgReportCheckRegion = "региональной дирекцией";
			public static String lgReportCheckFilial = "филиалом/РЦКУ";
			public static String lgReportCheckEconomic = "ЦА";

			public static String lgReportIsCheckRegion = "Заполнено региональной дирекцией";
			public static String lgReportIsUnCheckRegion = "Отмена заполнения региональной дирекцией";

			public static String lgReportIsCheckFilial = "Заполнено филиалом";
			public static String lgReportIsUnCheckFilial = "Отмена заполнения филиалом";

			public static String lgReportIsCheckEconomic = "Принято департаментом экономики";
			public static String lgReportIsUnCheckEconomic = "Отклонено департаментом экономики";

			public static String lgReportChangeFromMetricLictForm = "Статус отчета измененен из формы ввода пользователем: ";

			public static String lgExchangeUsersType = "Пользователи";
			public static String lgLogUserSessionType = "Сессии";

			#endregion

			#region Типизация отлова ошибок
			/// <summary>
			/// Сообщения об ошибках
			/// </summary>
			public static String fndExcpUserIndexError = "IX_exclusive_user";
			/// <summary>
			/// Each value is the name of a unique index and pairs, through the middle of its member
			/// name, with a msg...IndexError text below; for example,
			/// fndExcpDepListInPeriodIndexError goes with msgDepListInPeriodIndexError. Because the
			/// names are held only as text, a renamed index would no longer match.
			/// </summary>
			public static String fndExcpDepIncludeRegionIndexError = "IX_DepPeriodIncludeRegion";
			public static String fndExcpDepListInPeriodIndexError = "IX_DepListInPeriod";
			public static String fndExcpMetricListInPeriodIndexError = "IX_MetricListInPeriod";
			public static String fndExcpMetricFunctionInPeriodIndexError = "IX_MetricFunctionInPeriod";
			public static String fndExcpBlockReportParameterReportParameterIDRegionIDIndexError = "IX_BlockReportParameter_ReportParameterIDRegionID";

			public static String msgFactDataAlreadyExistInLastPeriod = "Существуют отчеты датированные более поздним периодом. Операция отменена.";
			public static String msgUserIndexError = "Пользователь с таким логином и паролем уже существует. Операция отменена.";
			public static String msgDepIncludeRegionIndexError = "Список дирекций данного филиала в указанном месяце уже существует. Операция отменена.";
			public static String msgDepListInPeriodIndexError = "Список филиалов в указанном месяце уже существует. Операция отменена.";
			public static String msgMetricListInPeriodIndexError = "Список показателей в указанном месяце уже существует. Операция отменена.";
			public static String msgMetricFunctionInPeriodIndexError = "Дублирование показателей в выражении. Операция отменена.";

			public static String msgUserParameterError = "Не корректные данные. Попробуйте еще раз.";
			public static String msgUserUpdateError = "Ошибка сохранения. Проверьте корректность данных.";

			public static String msgMetricFunctionPrepearError = "Не удалось открыть вычисляемое выражение. Сохраните список активных показателей.";
			
			#endregion

			#region Цвета строк
			/// <summary>
			/// HTML hex colors in "#rrggbb" form; for example, "#fcca97" is red fc (252), green ca
			/// (202), blue 97 (151). clRowDefaultCode is black, while the others are light tints.
			/// </summary>
			public static String clRowDefaultCode = "#000000";
			public static String clRowBrownCode = "#fcca97";
			public static String clRowGreenCode = "#cafcca";
			public static String clRowYellowCode = "#fcfc97";
			public static String clRowBlueCode = "#cafcfc";
			public static String clRowGrayCode = "#f5f5f5";
			#endregion
	}
}
