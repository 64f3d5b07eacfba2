-- LANNOFEN: the procedures of the application log page Admin/LogOuts (MariaDB 10.11, sql_mode=MSSQL).
-- Called by the SQL Server stand-in as CALL name(...), arguments matched by parameter name.
SET sql_mode='MSSQL';
SET NAMES utf8mb4;

DELIMITER //

-- Log lines from BeginDate to EndDate (whole days), newest first, with the user's name, role and department.
DROP PROCEDURE IF EXISTS SelectAllLogOuts //
CREATE PROCEDURE SelectAllLogOuts(IN BeginDate DATE, IN EndDate DATE)
BEGIN
  SELECT L.ID, L.LogDate, L.UserID, U.Family, U.FirstName, U.SecondName, U.UserFlag,
         R.RoleName, D.DepartmentName, L.TypeFlag, L.LogMessage
  FROM LogOut AS L
  LEFT JOIN Users AS U ON U.UserID = L.UserID
  LEFT JOIN Roles AS R ON R.RoleID = U.UserRoleID
  LEFT JOIN Department AS D ON D.ID = U.UserDepartmentID
  WHERE L.LogDate >= BeginDate AND L.LogDate < DATE_ADD(EndDate, INTERVAL 1 DAY)
  ORDER BY L.LogDate DESC, L.ID DESC;
END //

-- Clear the log from BeginDate to EndDate (whole days).
DROP PROCEDURE IF EXISTS ClearLogOut //
CREATE PROCEDURE ClearLogOut(IN BeginDate DATE, IN EndDate DATE)
BEGIN
  DELETE FROM LogOut WHERE LogDate >= BeginDate AND LogDate < DATE_ADD(EndDate, INTERVAL 1 DAY);
END //

DELIMITER ;
