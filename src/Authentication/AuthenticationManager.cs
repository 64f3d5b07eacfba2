/*
 * Decides whether a requested page should be blocked for the user held in session state, and
 * manages that user through login, logout and lookup. Login checks credentials through
 * UsersManager, stores the User under one session key and logs the event; logout logs, replaces
 * the entry with an empty User and redirects to the login page. Other methods read the user back
 * through GetAuthenticationUserModel, which never returns null, and treat an ID of zero or less as
 * nobody signed in.
 */
using LANNOFEN.Contents;
using System;
using System.Web;
using System.Web.SessionState;

namespace LANNOFEN.Authentication
{
    public static class AuthenticationManager
    {
        /// <summary>
        /// Returns true when the page must be blocked. Matching is case-insensitive substring
        /// search on the trimmed path, in this order: login and error pages are open to all, anyone
        /// without a positive ID is then blocked, navigation and password change are open to any
        /// signed-in user, the first list needs the admin role, the second the user role, and
        /// anything else is blocked. An admin asking for MetricsList.aspx gets true, since the
        /// admin role opens only the first list.
        /// </summary>
        public static bool IsPageProtectedChecked(User AActiveUser, string AFormUrl)
        {
            // Query and fragment are cut first so that a parameter such as "?back=Login.aspx"
            // cannot make a protected page look like the login page.
            AFormUrl = GetPagePath(AFormUrl);
            if(AFormUrl.Contains("Login.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Error403.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Error504.aspx", StringComparison.InvariantCultureIgnoreCase)) return false;
            else if (AActiveUser == null || AActiveUser.ID <= 0) return true;

            if (AFormUrl.Contains("Navigation.aspx", StringComparison.InvariantCultureIgnoreCase) ||
                AFormUrl.Contains("Admin/ChangePassword.aspx", StringComparison.InvariantCultureIgnoreCase))
            { return false; }

            if((AFormUrl.Contains("Admin/ChangeUser.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Admin/Users.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Admin/ManagerUsers.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Admin/ChangeManagerUser.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Admin/LogOuts.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/DepartmentList.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeDepartment.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/DepIncludeRegionList.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeDepIncludeRegion.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/DepListInPeriodList.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeDepListInPeriod.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/MetricListInPeriodList.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeMetricListInPeriod.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeMetricFunction.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/RegionList.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeRegion.aspx", StringComparison.InvariantCultureIgnoreCase)                
                || AFormUrl.Contains("Directorys/MetricList.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeMetric.aspx", StringComparison.InvariantCultureIgnoreCase))
                && AuthenticationManager.IsAdmin(AActiveUser))
            { return false; }
            else if((AFormUrl.Contains("MetricsList.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("ChangeReportsParameterLine.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("GetReportParameterForRKCU.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("Directorys/ChangeReportParameterBlock.aspx", StringComparison.InvariantCultureIgnoreCase)
                || AFormUrl.Contains("ReportsParameterList.aspx", StringComparison.InvariantCultureIgnoreCase))
                && AuthenticationManager.IsUser(AActiveUser))
            { return false; }
            else return true;
        }
        /// <summary>
        /// Cuts at the first '?' or '#', then ends just after the first ".aspx" in any case,
        /// dropping extra path info. Example: "~/Pages/Admin/Users.aspx/x?id=5#top" becomes
        /// "~/Pages/Admin/Users.aspx". A URL without ".aspx" keeps everything before the '?' or
        /// '#'. AFormUrl must not be null.
        /// </summary>
        private static string GetPagePath(string AFormUrl)
        {
            string path = AFormUrl;
            int end = path.IndexOfAny(new[] { '?', '#' });
            if (end >= 0) path = path.Substring(0, end);
            int page = path.IndexOf(".aspx", StringComparison.InvariantCultureIgnoreCase);
            if (page >= 0) path = path.Substring(0, page + ".aspx".Length);
            return path;
        }
        /// <summary>
        /// On failure AUser is null and the attempt is logged with the typed user name and user ID
        /// -1; on success logging is done by AddAuthenticationUserInSession.
        /// </summary>
        public static bool LoginUser(HttpSessionState ASession, string userName, string password, out User AUser)
        {
            bool result = AuthenticationManager.IsUserAccountExists(userName, password, out AUser);
            if (result)
                AuthenticationManager.AddAuthenticationUserInSession(ASession, AUser);
            else
                LANNOFEN.Models.ModelsManager.InsertLogOut(LANNOFEN.Models.ModelsManager.GetLogMessage(LANNOFENConstants.lgErrorNewSession + " | " + userName, (int)TypeMessage_Log.NewSession), 2L, -1);
            return result;
        }
        /// <summary>
        /// Logs before clearing so the entry carries the leaving user's name and ID. The entry is
        /// replaced with an empty User rather than removed, so later lookups see ID -1.
        /// Response.Redirect(string) ends the current response.
        /// </summary>
        public static void LogoutUser(HttpResponse response, HttpSessionState ASession)
        {
            User authUser = AuthenticationManager.GetAuthenticationUserModel(ASession);
            LANNOFEN.Models.ModelsManager.InsertLogOut(LANNOFEN.Models.ModelsManager.GetLogMessage(LANNOFENConstants.lgOutSession + " " + authUser.Name, (int)TypeMessage_Log.OutSession), 2L, authUser.ID);
            ASession[LANNOFENConstants.SESSION_ACTIVE_USER_MODEL] = new User();
            response.Redirect("~/Pages/Login.aspx");
        }
        /// <summary>
        /// AUser is never null here; it is the empty User when nobody is signed in.
        /// </summary>
        public static bool IsUserAuthenticated(HttpSessionState ASession, out User AUser)
        {
            bool result = false;
            AUser = AuthenticationManager.GetAuthenticationUserModel(ASession);
            if (AUser != null && AUser.ID > 0)
                result = true;
            return result;
        }

        /// <summary>
        /// Exact, case-sensitive string comparison; AActiveUser must not be null.
        /// </summary>
        public static bool IsAdmin(User AActiveUser)
        {
            return AActiveUser.UserRoleName == LANNOFENConstants.ADMIN_ROLE_NAME;
        }
        public static bool IsUser(User AActiveUser)
        {
            return AActiveUser.UserRoleName == LANNOFENConstants.USER_ROLE_NAME;
        }

        /// <summary>
        /// Any non-null user returned for the name and password counts as a match.
        /// </summary>
        private static bool IsUserAccountExists(string userName, string password, out User AUser)
        {
            bool result = false;
            AUser = UsersManager.GetOnlyOneUser(userName, password);
            if (AUser != null) result = true;
            return result;
        }
        /// <summary>
        /// Overwrites any user already stored under the key, then logs the new session with this
        /// user's ID.
        /// </summary>
        public static void AddAuthenticationUserInSession(HttpSessionState ASession, User AUser)
        {
            ASession[LANNOFENConstants.SESSION_ACTIVE_USER_MODEL] = AUser;
            LANNOFEN.Models.ModelsManager.InsertLogOut(LANNOFEN.Models.ModelsManager.GetLogMessage(LANNOFENConstants.lgNewSession + " " + AUser.Name, (int)TypeMessage_Log.NewSession), 2L, AUser.ID);
        }
        /// <summary>
        /// Falls back to a new empty User when the session is null or empty, the entry is absent,
        /// or the stored value is not a User and the cast throws, so callers never get null.
        /// </summary>
        public static User GetAuthenticationUserModel(HttpSessionState ASession)
        {
            User result = new User();
            if (ASession != null && ASession.Count > 0)
            {
                try
                {
                    result = (User)ASession[LANNOFENConstants.SESSION_ACTIVE_USER_MODEL] ?? result; // no user in a session that holds other entries (an error): the empty user, as for an empty session
                }
                catch
                {
                }
            }
            return result;
        }
    }
}
