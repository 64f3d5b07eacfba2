-- LANNOFEN: the procedures of UsersManager and InsertLogOut (MariaDB 10.11, sql_mode=MSSQL).
-- Called by the SQL Server stand-in as CALL name(...), arguments matched by parameter name.
-- Columns are qualified with a table alias: a parameter hides a column of the same name.
SET sql_mode='MSSQL';
SET NAMES utf8mb4;

DELIMITER //

-- Login: the user with this login and password, unless blocked (IsDeleted).
CREATE PROCEDURE SelectOnlyOneUser(IN Login VARCHAR(50), IN Password VARCHAR(50))
BEGIN
  SELECT U.UserID, U.Family, U.FirstName, U.SecondName, U.UserName, U.UserPassword,
         U.UserRoleID, R.RoleName, U.UserDepartmentID, D.DepartmentName,
         U.OfficeName, U.EMail, U.Phone, U.UserFlag, U.DatePassword AS Datepassword, U.IsDeleted
  FROM Users AS U
  LEFT JOIN Roles AS R ON R.RoleID = U.UserRoleID
  LEFT JOIN Department AS D ON D.ID = U.UserDepartmentID
  WHERE U.UserName = Login AND U.UserPassword = Password AND U.IsDeleted = 0
  LIMIT 1;
END //

-- Users grid (Admin/Users): every user, blocked ones too.
CREATE PROCEDURE SelectAllUsers()
BEGIN
  SELECT U.UserID, U.Family, U.FirstName, U.SecondName, U.UserName, U.UserPassword,
         U.UserRoleID, R.RoleName, U.UserDepartmentID, D.DepartmentName,
         U.OfficeName, U.EMail, U.Phone, U.UserFlag, U.DatePassword AS Datepassword, U.IsDeleted
  FROM Users AS U
  LEFT JOIN Roles AS R ON R.RoleID = U.UserRoleID
  LEFT JOIN Department AS D ON D.ID = U.UserDepartmentID
  ORDER BY U.Family, U.FirstName, U.SecondName;
END //

-- Users whose region rights the administrator sets (Admin/ManagerUsers): active users of role
-- 'Пользователь', not the caller.
CREATE PROCEDURE SelectAllManagerUser(IN UserID INT)
BEGIN
  SELECT U.UserID, U.Family, U.FirstName, U.SecondName, U.UserName, U.UserPassword,
         U.UserRoleID, R.RoleName, U.UserDepartmentID, D.DepartmentName,
         U.OfficeName, U.EMail, U.Phone, U.UserFlag, U.DatePassword AS Datepassword, U.IsDeleted
  FROM Users AS U
  LEFT JOIN Roles AS R ON R.RoleID = U.UserRoleID
  LEFT JOIN Department AS D ON D.ID = U.UserDepartmentID
  WHERE U.IsDeleted = 0 AND R.RoleName = 'Пользователь' AND (UserID IS NULL OR U.UserID <> UserID)
  ORDER BY U.Family, U.FirstName, U.SecondName;
END //

-- Block a user (soft delete); NOT_DELETE_USER_QUERY is the way back.
CREATE PROCEDURE DeleteUserByID(IN UserID INT)
BEGIN
  UPDATE Users AS U SET U.IsDeleted = 1 WHERE U.UserID = UserID;
END //

-- New user with role and department given by ID; returns the new UserID (INT, ExecuteScalar casts (int)).
CREATE PROCEDURE InsertUserByIntegerForentKey(IN Family VARCHAR(100), IN FirstName VARCHAR(100), IN SecondName VARCHAR(100),
  IN UserOfficeName VARCHAR(255), IN UserEMail VARCHAR(100), IN UserPhone VARCHAR(50),
  IN UserName VARCHAR(50), IN UserPassword VARCHAR(50), IN UserRoleID INT, IN UserDepartmentID INT,
  IN UserFlag INT, IN DatePassword DATE)
BEGIN
  INSERT INTO Users (Family, FirstName, SecondName, UserName, UserPassword, UserRoleID, UserDepartmentID,
                     OfficeName, EMail, Phone, UserFlag, DatePassword, IsDeleted)
  VALUES (Family, FirstName, SecondName, UserName, UserPassword, UserRoleID, UserDepartmentID,
          UserOfficeName, UserEMail, UserPhone, COALESCE(UserFlag, 0), DatePassword, 0);
  SELECT U.UserID FROM Users AS U WHERE U.UserID = LAST_INSERT_ID();
END //

-- Change a user, role and department given by ID.
CREATE PROCEDURE UpdateUserByIntegerForentKey(IN UserID INT, IN Family VARCHAR(100), IN FirstName VARCHAR(100), IN SecondName VARCHAR(100),
  IN UserOfficeName VARCHAR(255), IN UserEMail VARCHAR(100), IN UserPhone VARCHAR(50),
  IN UserName VARCHAR(50), IN UserPassword VARCHAR(50), IN UserRoleID INT, IN UserDepartmentID INT,
  IN UserFlag INT, IN DatePassword DATE)
BEGIN
  UPDATE Users AS U
  SET U.Family = Family, U.FirstName = FirstName, U.SecondName = SecondName,
      U.OfficeName = UserOfficeName, U.EMail = UserEMail, U.Phone = UserPhone,
      U.UserName = UserName, U.UserPassword = UserPassword,
      U.UserRoleID = UserRoleID, U.UserDepartmentID = UserDepartmentID,
      U.UserFlag = COALESCE(UserFlag, 0), U.DatePassword = DatePassword
  WHERE U.UserID = UserID;
END //

-- New password (the caller clears UserFlag bit 1); the password date starts again today.
CREATE PROCEDURE ChangeUserPassword(IN UserID INT, IN UserPassword VARCHAR(50), IN UserFlag INT)
BEGIN
  UPDATE Users AS U
  SET U.UserPassword = UserPassword, U.UserFlag = COALESCE(UserFlag, 0), U.DatePassword = CURDATE()
  WHERE U.UserID = UserID;
END //

-- Event log line: message text, type flag (1 users and directories, 2 sessions), user ID (-1 for a failed login).
CREATE PROCEDURE InsertLogOut(IN Message TEXT, IN TypeFlag INT, IN UserID INT)
BEGIN
  INSERT INTO LogOut (LogDate, UserID, TypeFlag, LogMessage)
  VALUES (NOW(), UserID, COALESCE(TypeFlag, 0), Message);
END //

DELIMITER ;
