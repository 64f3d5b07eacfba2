/*
 * Reads and writes user accounts and the role list through stored procedures and SQL texts named
 * in KROSQLs, each call opening its own connection from the "EFDbContext" connection string and
 * closing it when done. Rows become User objects field by field. DBNull maps to an empty string,
 * zero, false, a null password or a default password date. InsertUser and UpdateUser check the
 * User first and return false without a query when a check fails. ChangeUserPassword also requires
 * the given login and old password to match the User in hand. DeleteUser writes a journal entry
 * through ModelsManager, naming the session's authenticated user as author.
 */
using LANNOFEN.Contents;
using LANNOFEN.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.SessionState;

namespace LANNOFEN.Authentication
{
    public static class UsersManager
    {

        /// <summary>
        /// Looks up one account by login and password through a stored procedure and returns it as
        /// a User, or null when the procedure returns no rows. Only the first row is read, so any
        /// further matching rows are ignored. The password travels as a parameter value, not inside
        /// the command text.
        /// </summary>
        public static User GetOnlyOneUser(string ALogin, string APassword)
        {
            // Stays null unless a row is read, which is how callers tell a failed lookup from a
            // found user.
            User fUser = null;
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                    // CommandType.StoredProcedure makes SqlClient call the procedure by name, with
                    // the parameters below, instead of running the name as SQL text.
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_ONLY_ONE_USER_SP_NAME, CommandType = CommandType.StoredProcedure };
                    fCommand.Parameters.AddWithValue("@Login", ALogin);
                    fCommand.Parameters.AddWithValue("@Password", APassword);
                    fConnection.Open();
                    // The using blocks dispose the reader before the connection, even when
                    // building the User throws.
                    using (var fReader = fCommand.ExecuteReader())
                    {
                        // HasRows guards the empty result; Read then moves to the first row, and
                        // no second Read is ever made.
                        if (fReader.HasRows)
                        {
                            if (fReader.Read())
                            {
                                // Each nullable column is tested against DBNull before conversion.
                                // Text falls back to an empty string, numbers to 0 and IsDeleted
                                // to false, but UserPassword falls back to null. Datepassword
                                // falls back to a default parsed with ParseExact from two
                                // LANNOFENConstants values in the invariant culture. UserID has no
                                // such test and goes through int.Parse of its text. A stored
                                // Datepassword goes through DateTime.Parse in the current culture,
                                // so its text form must be readable there.
                                fUser = new User(int.Parse(fReader["UserID"].ToString()), fReader["Family"] != System.DBNull.Value ? (string)fReader["Family"] : string.Empty, fReader["FirstName"] != System.DBNull.Value ? (string)fReader["FirstName"] : string.Empty, fReader["SecondName"] != System.DBNull.Value ? (string)fReader["SecondName"] : string.Empty, fReader["UserName"] != System.DBNull.Value ? (string)fReader["UserName"] : string.Empty, fReader["UserPassword"] != System.DBNull.Value ? (string)fReader["UserPassword"] : null, fReader["UserRoleID"] != System.DBNull.Value ? int.Parse(fReader["UserRoleID"].ToString()) : 0, fReader["RoleName"] != System.DBNull.Value ? (string)fReader["RoleName"] : string.Empty, fReader["UserDepartmentID"] != System.DBNull.Value ? int.Parse(fReader["UserDepartmentID"].ToString()) : 0, fReader["DepartmentName"] != System.DBNull.Value ? (string)fReader["DepartmentName"] : string.Empty, fReader["OfficeName"] != System.DBNull.Value ? (string)fReader["OfficeName"] : string.Empty, fReader["EMail"] != System.DBNull.Value ? (string)fReader["EMail"] : string.Empty, fReader["Phone"] != System.DBNull.Value ? (string)fReader["Phone"] : string.Empty, fReader["UserFlag"] != System.DBNull.Value ? int.Parse(fReader["UserFlag"].ToString()) : 0, fReader["Datepassword"] != System.DBNull.Value ? DateTime.Parse(fReader["Datepassword"].ToString()) : DateTime.ParseExact(LANNOFENConstants.DatePasswordDefault, LANNOFENConstants.DateCultureDefault, System.Globalization.CultureInfo.InvariantCulture), fReader["IsDeleted"] != System.DBNull.Value ? (bool)fReader["IsDeleted"] : false);
                            }
                        }
                    }

            }
            return fUser;
        }

        /// <summary>
        /// Returns users from one of two procedures: the full list when AType equals
        /// FORM_USERS_FOR_ADMIN, otherwise the list the procedure gives for user AUserID. With
        /// AWithoutAdmin set, the row whose UserID is 1 is left out. The result is an empty list,
        /// not null, when no rows come back.
        /// </summary>
        public static List<User> GetUsers(int AType, int AUserID, bool AWithoutAdmin = false)
        {
            List<User> fUsers = new List<User>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                SqlCommand fCommand;
                // Only the second branch binds @UserID, so AUserID has no effect when AType is
                // FORM_USERS_FOR_ADMIN.
                if (AType == LANNOFENConstants.FORM_USERS_FOR_ADMIN)
                {
                    fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_USERS_SP_NAME, CommandType = CommandType.StoredProcedure };
                }
                else
                {
                    fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SELECT_MANAGER_USERS_SP_NAME, CommandType = CommandType.StoredProcedure };
                    fCommand.Parameters.AddWithValue("@UserID", AUserID);
                }
                fConnection.Open();
                using (var fReader = fCommand.ExecuteReader())
                {
                    User fUser;
                    // No HasRows check is needed: Read returns false at once on an empty result,
                    // and the empty list is returned.
                    while(fReader.Read())
                    {
                        if(AWithoutAdmin)
                        {
                            // Example: with AWithoutAdmin true and rows for UserID 1, 2 and 7,
                            // users 2 and 7 are added and user 1 is skipped; with it false, all
                            // three are added.
                            if(int.Parse(fReader["UserID"].ToString()) != 1)
                            {
                                // Same column mapping and DBNull defaults as in GetOnlyOneUser. A
                                // change to the User constructor or to the column set has to be
                                // repeated in all three copies of this expression.
                                fUser = new User(int.Parse(fReader["UserID"].ToString()), fReader["Family"] != System.DBNull.Value ? (string)fReader["Family"] : string.Empty, fReader["FirstName"] != System.DBNull.Value ? (string)fReader["FirstName"] : string.Empty, fReader["SecondName"] != System.DBNull.Value ? (string)fReader["SecondName"] : string.Empty, fReader["UserName"] != System.DBNull.Value ? (string)fReader["UserName"] : string.Empty, fReader["UserPassword"] != System.DBNull.Value ? (string)fReader["UserPassword"] : null, fReader["UserRoleID"] != System.DBNull.Value ? int.Parse(fReader["UserRoleID"].ToString()) : 0, fReader["RoleName"] != System.DBNull.Value ? (string)fReader["RoleName"] : string.Empty, fReader["UserDepartmentID"] != System.DBNull.Value ? int.Parse(fReader["UserDepartmentID"].ToString()) : 0, fReader["DepartmentName"] != System.DBNull.Value ? (string)fReader["DepartmentName"] : string.Empty, fReader["OfficeName"] != System.DBNull.Value ? (string)fReader["OfficeName"] : string.Empty, fReader["EMail"] != System.DBNull.Value ? (string)fReader["EMail"] : string.Empty, fReader["Phone"] != System.DBNull.Value ? (string)fReader["Phone"] : string.Empty, fReader["UserFlag"] != System.DBNull.Value ? int.Parse(fReader["UserFlag"].ToString()) : 0, fReader["Datepassword"] != System.DBNull.Value ? DateTime.Parse(fReader["Datepassword"].ToString()) : DateTime.ParseExact(LANNOFENConstants.DatePasswordDefault, LANNOFENConstants.DateCultureDefault, System.Globalization.CultureInfo.InvariantCulture), fReader["IsDeleted"] != System.DBNull.Value ? (bool)fReader["IsDeleted"] : false);
                                fUsers.Add(fUser);
                            }
                        }
                        else
                        {
                            fUser = new User(int.Parse(fReader["UserID"].ToString()), fReader["Family"] != System.DBNull.Value ? (string)fReader["Family"] : string.Empty, fReader["FirstName"] != System.DBNull.Value ? (string)fReader["FirstName"] : string.Empty, fReader["SecondName"] != System.DBNull.Value ? (string)fReader["SecondName"] : string.Empty, fReader["UserName"] != System.DBNull.Value ? (string)fReader["UserName"] : string.Empty, fReader["UserPassword"] != System.DBNull.Value ? (string)fReader["UserPassword"] : null, fReader["UserRoleID"] != System.DBNull.Value ? int.Parse(fReader["UserRoleID"].ToString()) : 0, fReader["RoleName"] != System.DBNull.Value ? (string)fReader["RoleName"] : string.Empty, fReader["UserDepartmentID"] != System.DBNull.Value ? int.Parse(fReader["UserDepartmentID"].ToString()) : 0, fReader["DepartmentName"] != System.DBNull.Value ? (string)fReader["DepartmentName"] : string.Empty, fReader["OfficeName"] != System.DBNull.Value ? (string)fReader["OfficeName"] : string.Empty, fReader["EMail"] != System.DBNull.Value ? (string)fReader["EMail"] : string.Empty, fReader["Phone"] != System.DBNull.Value ? (string)fReader["Phone"] : string.Empty, fReader["UserFlag"] != System.DBNull.Value ? int.Parse(fReader["UserFlag"].ToString()) : 0, fReader["Datepassword"] != System.DBNull.Value ? DateTime.Parse(fReader["Datepassword"].ToString()) : DateTime.ParseExact(LANNOFENConstants.DatePasswordDefault, LANNOFENConstants.DateCultureDefault, System.Globalization.CultureInfo.InvariantCulture), fReader["IsDeleted"] != System.DBNull.Value ? (bool)fReader["IsDeleted"] : false);
                            fUsers.Add(fUser);
                        }

                    }
                }

            }
            return fUsers;
        }
        // 1. Удаление пользователя
        public static bool DeleteUser(int AUserID, bool IsDeleted, HttpSessionState ASession)
        {
            // Runs one of two commands for the user: with IsDeleted true the DELETE_USER_SP_NAME
            // procedure, with it false the SQL text NOT_DELETE_USER_QUERY. Both take the user ID
            // as their only parameter. ASession is used only to find the author of the journal
            // entry. Returns true once the command has run.
            bool fRez = false;
            string fSQLText;
            // These two choices pair up: the procedure name goes with CommandType.StoredProcedure
            // and the text query with CommandType.Text. Changing one line without the other sends
            // the wrong kind of command.
            if (IsDeleted) fSQLText = KROSQLs.DELETE_USER_SP_NAME; else fSQLText = KROSQLs.NOT_DELETE_USER_QUERY;
            CommandType fType;
            if (IsDeleted) fType = CommandType.StoredProcedure; else fType = CommandType.Text;
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = fSQLText, CommandType = fType };
                    // The name has no @ prefix; SqlClient adds it when it binds the parameter.
                    fCommand.Parameters.Add(new SqlParameter("UserID", AUserID));
                    fConnection.Open();
                    // If the command throws, the exception leaves the method here, before fRez is
                    // set and before any journal entry is written.
                    fCommand.ExecuteNonQuery();
                    fRez = true;
            }
            // The entry uses log type index 3 and type flag 1, with the session user's ID as
            // author. For AUserID 42 the message is lgBlockUser followed by " | UserID = 42", and
            // GetLogMessage then prefixes it with the type text.
            if (fRez) ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgBlockUser + " | UserID = " + AUserID.ToString(), 3), 1, AuthenticationManager.GetAuthenticationUserModel(ASession).ID); else ModelsManager.InsertLogOut(ModelsManager.GetLogMessage(LANNOFENConstants.lgBlockUser + " |  | UserID = " + AUserID.ToString(), (int)TypeMessage_Log.Error), 1, AuthenticationManager.GetAuthenticationUserModel(ASession).ID);
            return fRez;
        }

        // 2. Добавление пользователя
        public static bool InsertUser(User AUser, bool AStringForeastKey = false)
        {
            // Adds a user through one of two insert procedures and writes the new ID back into
            // AUser with SetUserID. With AStringForeastKey true, role and department are sent by
            // name; otherwise they are sent by ID. Returns false without touching the database
            // when the checks below fail.
            bool fRez = false;
            // Required: non-empty Family, Name and Password, a UserFlag of 0 or more, and either
            // both role and department names (string mode) or both IDs above 0 (integer mode).
            // Example: in integer mode a user with UserRoleID 2 and UserDepartmentID 0 is
            // rejected. Length is read on every checked string, so none of them may be null.
            if (AUser.Family.Length > 0 && AUser.Name.Length > 0 && AUser.Password.Length > 0 && AUser.UserFlag >= 0 && ((AStringForeastKey && AUser.UserRoleName.Length > 0 && AUser.UserDepartmentName.Length > 0) || (!AStringForeastKey && AUser.UserDepartmentID > 0 && AUser.UserRoleID > 0)))
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                        string fSQLText;
                        if (AStringForeastKey)
                        {
                            fSQLText = KROSQLs.INSERT_USER_STRING_FORENT_KEY;
                        }
                        else {
                            fSQLText = KROSQLs.INSERT_USER_INTEGER_FORENT_KEY;
                        }
                        var fCommand = new SqlCommand { Connection = fConnection, CommandText = fSQLText, CommandType = CommandType.StoredProcedure };
                        SqlParameter fParam = null;
                        fCommand.Parameters.Add(new SqlParameter("Family", AUser.Family));
                        // Empty optional text fields go to the procedure as DBNull, so the
                        // database stores NULL rather than an empty string. GetOnlyOneUser and
                        // GetUsers turn that NULL back into an empty string when they read it.
                        if (AUser.FirstName.Length == 0) fCommand.Parameters.Add(new SqlParameter("FirstName", DBNull.Value)); else fCommand.Parameters.Add(new SqlParameter("FirstName", AUser.FirstName));
                        if (AUser.SecondName.Length == 0) fCommand.Parameters.Add(new SqlParameter("SecondName", DBNull.Value)); else fCommand.Parameters.Add(new SqlParameter("SecondName", AUser.SecondName));
                        if (AUser.OfficeName.Length == 0) fCommand.Parameters.Add(new SqlParameter("UserOfficeName", DBNull.Value)); else fCommand.Parameters.Add(new SqlParameter("UserOfficeName", AUser.OfficeName));
                        if (AUser.EMail.Length == 0) fCommand.Parameters.Add(new SqlParameter("UserEMail", DBNull.Value)); else fCommand.Parameters.Add(new SqlParameter("UserEMail", AUser.EMail));
                        if (AUser.Phone.Length == 0) fCommand.Parameters.Add(new SqlParameter("UserPhone", DBNull.Value)); else fCommand.Parameters.Add(new SqlParameter("UserPhone", AUser.Phone));
                        fCommand.Parameters.Add(new SqlParameter("UserName", AUser.Name));
                        fCommand.Parameters.Add(new SqlParameter("UserPassword", AUser.Password));
                        // Only the role and department pair that matches the mode is sent,
                        // matching the procedure chosen above.
                        if (AStringForeastKey)
                        {
                            fCommand.Parameters.Add(new SqlParameter("UserRoleName", AUser.UserRoleName));
                            fCommand.Parameters.Add(new SqlParameter("UserDepartmentName", AUser.UserDepartmentName));
                        }
                        else {
                            // The ID parameters are typed Int explicitly instead of leaving the
                            // type to inference from the value.
                            fParam = new SqlParameter("@UserRoleID", SqlDbType.Int);
                            fParam.IsNullable = false;
                            fParam.Value = AUser.UserRoleID;
                            fCommand.Parameters.Add(fParam);
                            fParam = new SqlParameter("@UserDepartmentID", SqlDbType.Int);
                            fParam.IsNullable = false;
                            fParam.Value = AUser.UserDepartmentID;
                            fCommand.Parameters.Add(fParam);
                        }
                        fParam = new SqlParameter("@UserFlag", SqlDbType.Int);
                        fParam.IsNullable = false;
                        fParam.Value = AUser.UserFlag;
                        fCommand.Parameters.Add(fParam);
                        // SqlDbType.Date keeps only the date part of DatePassword; any time of day
                        // is dropped.
                        fParam = new SqlParameter("@DatePassword", SqlDbType.Date);
                        fParam.IsNullable = false;
                        fParam.Value = AUser.DatePassword;
                        fCommand.Parameters.Add(fParam);
                        fConnection.Open();
                        // The procedure has to return the new UserID as the first column of its
                        // first row, and as an int. The (int) cast unboxes that value, and it
                        // throws for any other type or for null.
                        AUser.SetUserID((int)fCommand.ExecuteScalar());
                        fRez = true;
                }
            }
            return fRez;
        }

        // 3. Изменение параметров пользователя - п параметров
        public static bool UpdateUser(User AUser, bool AStringForeastKey = false)
        {
            // Saves every editable field of an existing user through one of two update procedures,
            // sending role and department by name or by ID exactly as InsertUser does. Besides
            // InsertUser's checks it requires AUser.ID above 0. On any failed check it returns
            // false without a query.
            bool fRez = false;
            if (AUser.ID > 0 && AUser.Family.Length > 0 && AUser.Name.Length > 0 && AUser.Password.Length > 0 && AUser.UserFlag >= 0 && ((AStringForeastKey && AUser.UserRoleName.Length > 0 && AUser.UserDepartmentName.Length > 0) || (!AStringForeastKey && AUser.UserDepartmentID > 0 && AUser.UserRoleID > 0)))
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                        string fSQLText;
                        if (AStringForeastKey) {
                            fSQLText = KROSQLs.UPDATE_USER_STRING_FORENT_KEY;
                        }
                        else {
                            fSQLText = KROSQLs.UPDATE_USER_INTEGER_FORENT_KEY;
                        }
                        var fCommand = new SqlCommand { Connection = fConnection, CommandText = fSQLText, CommandType = CommandType.StoredProcedure };
                        SqlParameter fParam = null;
                        // @UserID selects the row to change; it is the only parameter InsertUser
                        // does not send.
                        fParam = new SqlParameter("@UserID", SqlDbType.Int);
                        fParam.IsNullable = false;
                        fParam.Value = AUser.ID;
                        fCommand.Parameters.Add(fParam);
                        fCommand.Parameters.Add(new SqlParameter("Family", AUser.Family));
                        if (AUser.FirstName.Length == 0)
                        {
                            // Empty optional fields are sent here as a typed NVarChar DBNull,
                            // while InsertUser sends an untyped DBNull; in both cases the column
                            // is set to NULL.
                            fParam = new SqlParameter("@FirstName", SqlDbType.NVarChar);
                            fParam.IsNullable = true;
                            fParam.Value = DBNull.Value;
                            fCommand.Parameters.Add(fParam);
                        }
                        else fCommand.Parameters.Add(new SqlParameter("FirstName", AUser.FirstName));
                        if (AUser.SecondName.Length == 0)
                        {
                            fParam = new SqlParameter("@SecondName", SqlDbType.NVarChar);
                            fParam.IsNullable = true;
                            fParam.Value = DBNull.Value;
                            fCommand.Parameters.Add(fParam);
                        }
                        else fCommand.Parameters.Add(new SqlParameter("SecondName", AUser.SecondName));
                        if (AUser.OfficeName.Length == 0)
                        {
                            fParam = new SqlParameter("@UserOfficeName", SqlDbType.NVarChar);
                            fParam.IsNullable = true;
                            fParam.Value = DBNull.Value;
                            fCommand.Parameters.Add(fParam);
                        }
                        else fCommand.Parameters.Add(new SqlParameter("UserOfficeName", AUser.OfficeName));
                        if (AUser.EMail.Length == 0)
                        {
                            fParam = new SqlParameter("@UserEMail", SqlDbType.NVarChar);
                            fParam.IsNullable = true;
                            fParam.Value = DBNull.Value;
                            fCommand.Parameters.Add(fParam);
                        }
                        else fCommand.Parameters.Add(new SqlParameter("UserEMail", AUser.EMail));
                        if (AUser.Phone.Length == 0)
                        {
                            fParam = new SqlParameter("@UserPhone", SqlDbType.NVarChar);
                            fParam.IsNullable = true;
                            fParam.Value = DBNull.Value;
                            fCommand.Parameters.Add(fParam);
                        }
                        else fCommand.Parameters.Add(new SqlParameter("UserPhone", AUser.Phone));
                        fCommand.Parameters.Add(new SqlParameter("UserName", AUser.Name));
                        fCommand.Parameters.Add(new SqlParameter("UserPassword", AUser.Password));
                        if (AStringForeastKey)
                        {
                            fCommand.Parameters.Add(new SqlParameter("UserRoleName", AUser.UserRoleName));
                            fCommand.Parameters.Add(new SqlParameter("UserDepartmentName", AUser.UserDepartmentName));
                        }
                        else {
                            fParam = new SqlParameter("@UserRoleID", SqlDbType.Int);
                            fParam.IsNullable = false;
                            fParam.Value = AUser.UserRoleID;
                            fCommand.Parameters.Add(fParam);
                            fParam = new SqlParameter("@UserDepartmentID", SqlDbType.Int);
                            fParam.IsNullable = false;
                            fParam.Value = AUser.UserDepartmentID;
                            fCommand.Parameters.Add(fParam);
                        }
                        fParam = new SqlParameter("@UserFlag", SqlDbType.Int);
                        fParam.IsNullable = false;
                        fParam.Value = AUser.UserFlag;
                        fCommand.Parameters.Add(fParam);
                        fParam = new SqlParameter("@DatePassword", SqlDbType.Date);
                        fParam.IsNullable = false;
                        fParam.Value = AUser.DatePassword;
                        fCommand.Parameters.Add(fParam);
                        // Success means only that the command ran: the affected row count is not
                        // read.
                        fConnection.Open();
                        fCommand.ExecuteNonQuery();
                        fRez = true;
                }
            }
            return fRez;
        }

        // 4. Смена пароля пользователя
        public static bool ChangeUserPassword(User AUser, string ALogin, string AOldPassword, string ANewPassword)
        {
            // Changes a user's password after checking that ALogin and AOldPassword equal the Name
            // and Password already held in AUser. The check runs against this object, not against
            // the database. Returns false without a query when the ID is not positive, any string
            // is empty or either comparison fails.
            bool fRez = false;

            // Equals is ordinal and case-sensitive, so a login that differs only in letter case
            // fails. ALogin, AOldPassword and ANewPassword must not be null, since Length is read
            // on each.
            if (AUser.ID > 0 && ALogin.Length > 0 && ANewPassword.Length > 0 && AOldPassword.Length > 0 && AUser.Name.Equals(ALogin) && AUser.Password.Equals(AOldPassword))
            {
                using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
                {
                        var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.CHANGE_USER_PASSWORD, CommandType = CommandType.StoredProcedure };
                        SqlParameter fParam = null;
                        fParam = new SqlParameter("@UserID", SqlDbType.Int);
                        fParam.IsNullable = false;
                        fParam.Value = AUser.ID;
                        fCommand.Parameters.Add(fParam);
                        fCommand.Parameters.Add(new SqlParameter("UserPassword", ANewPassword));
                        // Bit 0 of UserFlag is cleared if it is set, and every other bit is kept.
                        // Example: UserFlag 5 (binary 101) is sent as 4, and 4 is sent unchanged.
                        // AUser itself keeps its old flag and its old password.
                        long fFlag = AUser.UserFlag;
                        if ((fFlag & 1L) == 1L)
                        {
                            fFlag = fFlag & ~1L;
                        }
                        // fFlag is a long only for the bit mask; it comes from an int, so it still
                        // fits the Int parameter.
                        fParam = new SqlParameter("@UserFlag", SqlDbType.Int);
                        fParam.IsNullable = false;
                        fParam.Value = fFlag;
                        fCommand.Parameters.Add(fParam);
                        fConnection.Open();
                        fCommand.ExecuteNonQuery();
                        fRez = true;

                }
            }
            return fRez;
        }

        // 5. Список ролей (страница ChangeUser)
        public static List<RoleLine> GetRoleList()
        {
            // Reads all roles with the SQL text SelectAllRolesSQL into RoleLine objects. A NULL
            // RoleName becomes an empty string and a NULL Flag becomes 0; RoleID has no NULL
            // check.
            List<RoleLine> fRoles = new List<RoleLine>();
            using (var fConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["EFDbContext"].ConnectionString))
            {
                    var fCommand = new SqlCommand { Connection = fConnection, CommandText = KROSQLs.SelectAllRolesSQL, CommandType = CommandType.Text };
                    fConnection.Open();
                    using (var fReader = fCommand.ExecuteReader())
                    {
                        while (fReader.Read())
                            fRoles.Add(new RoleLine(int.Parse(fReader["RoleID"].ToString()), fReader["RoleName"] != System.DBNull.Value ? (string)fReader["RoleName"] : string.Empty, fReader["Flag"] != System.DBNull.Value ? long.Parse(fReader["Flag"].ToString()) : 0));
                    }
            }
            // Empty, not null, when the query returns no rows.
            return fRoles;
        }

    }
}
