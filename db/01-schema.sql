-- LANNOFEN: tables, DATEFROMPARTS and the seed the program needs (MariaDB 10.11, sql_mode=MSSQL).
-- Load into a new database:  mariadb --init-command="SET sql_mode='MSSQL'" LANNOFEN < db/01-schema.sql
SET sql_mode='MSSQL';
SET NAMES utf8mb4;
ALTER DATABASE CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

-- DATEFROMPARTS(year, month, day) as in SQL Server; the inline fact query uses it.
DELIMITER //
CREATE FUNCTION DATEFROMPARTS(AYear INT, AMonth INT, ADay INT) RETURNS DATE DETERMINISTIC NO SQL
  RETURN MAKEDATE(AYear, 1) + INTERVAL (AMonth - 1) MONTH + INTERVAL (ADay - 1) DAY //
DELIMITER ;

-- Reference lists
CREATE TABLE Farm (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  FarmName VARCHAR(255) NOT NULL,
  FarmSort VARCHAR(10) NULL
);

CREATE TABLE MetricCategorys (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MetricCategoryName VARCHAR(255) NOT NULL
);

CREATE TABLE ViewType (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  ViewType VARCHAR(100) NOT NULL,
  ReportName VARCHAR(255) NOT NULL
);

CREATE TABLE Department (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(255) NOT NULL,
  DepartmentSort VARCHAR(10) NULL,
  DepartmentCode VARCHAR(10) NULL,
  DepartmentCategory INT NULL                 -- bit 1 = only performer
);

CREATE TABLE YearName (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  YearName VARCHAR(4) NOT NULL,               -- bare year text: int.Parse(ddlYear.SelectedItem...), DATEFROMPARTS
  CONSTRAINT UQ_YearName UNIQUE (YearName)
);

CREATE TABLE MonthName (
  ID INT AUTO_INCREMENT PRIMARY KEY,          -- = calendar month 1..12
  MonthName VARCHAR(20) NOT NULL
);

CREATE TABLE Roles (
  RoleID INT AUTO_INCREMENT PRIMARY KEY,
  RoleName VARCHAR(50) NOT NULL,
  Flag INT NOT NULL DEFAULT 0
);

CREATE TABLE Region (
  ID INT AUTO_INCREMENT PRIMARY KEY,          -- ID 1 is left out by SelectAllRegionSQL
  RegionName VARCHAR(255) NOT NULL,
  RegionCode VARCHAR(10) NULL,
  RegionSort VARCHAR(10) NULL
);

CREATE TABLE Metrics (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MetricName VARCHAR(500) NOT NULL,
  MetricSecondName VARCHAR(500) NULL,
  MetricCode VARCHAR(20) NULL,
  MetricSort VARCHAR(20) NULL,
  MetricScreenCode VARCHAR(20) NULL,
  FarmID INT NULL,
  MetricCategoryID INT NULL,
  Flag INT NOT NULL DEFAULT 0,                -- 1 write, 2 calculated, 4 text row, 16/32/64/128 colours
  CONSTRAINT FK_Metrics_Farm FOREIGN KEY (FarmID) REFERENCES Farm (ID),
  CONSTRAINT FK_Metrics_MetricCategorys FOREIGN KEY (MetricCategoryID) REFERENCES MetricCategorys (ID)
);

-- Metric lists by period
CREATE TABLE MetricListInPeriod (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MounthID INT NOT NULL,
  YearID INT NOT NULL,
  DateIn DATE NULL,
  Flag INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_MetricListInPeriod UNIQUE (MounthID, YearID),
  CONSTRAINT FK_MetricListInPeriod_Month FOREIGN KEY (MounthID) REFERENCES MonthName (ID),
  CONSTRAINT FK_MetricListInPeriod_Year FOREIGN KEY (YearID) REFERENCES YearName (ID)
);

CREATE TABLE MetricIDInPeriod (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MetricListInPeriodID INT NOT NULL,
  MetricID INT NOT NULL,
  Flag INT NOT NULL DEFAULT 0,                -- bit 1 = included
  CONSTRAINT UQ_MetricIDInPeriod UNIQUE (MetricListInPeriodID, MetricID),
  CONSTRAINT FK_MetricIDInPeriod_List FOREIGN KEY (MetricListInPeriodID) REFERENCES MetricListInPeriod (ID),
  CONSTRAINT FK_MetricIDInPeriod_Metric FOREIGN KEY (MetricID) REFERENCES Metrics (ID)
);

CREATE TABLE MetricFunctionInPeriod (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MetricListInPeriodID INT NOT NULL,
  CalcMetricID INT NOT NULL,
  SumMetricID INT NOT NULL,
  DK INT NOT NULL DEFAULT 1,                  -- +1 / -1
  CONSTRAINT IX_MetricFunctionInPeriod UNIQUE (MetricListInPeriodID, CalcMetricID, SumMetricID),
  CONSTRAINT FK_MetricFunctionInPeriod_List FOREIGN KEY (MetricListInPeriodID) REFERENCES MetricListInPeriod (ID),
  CONSTRAINT FK_MetricFunctionInPeriod_Calc FOREIGN KEY (CalcMetricID) REFERENCES Metrics (ID),
  CONSTRAINT FK_MetricFunctionInPeriod_Sum FOREIGN KEY (SumMetricID) REFERENCES Metrics (ID)
);

-- Department lists and their regions by period
CREATE TABLE DepListInPeriod (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MounthID INT NOT NULL,
  YearID INT NOT NULL,
  DateIn DATE NULL,
  Flag INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_DepListInPeriod UNIQUE (MounthID, YearID),
  CONSTRAINT FK_DepListInPeriod_Month FOREIGN KEY (MounthID) REFERENCES MonthName (ID),
  CONSTRAINT FK_DepListInPeriod_Year FOREIGN KEY (YearID) REFERENCES YearName (ID)
);

CREATE TABLE DepartmentIDInPeriod (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  DepListInPeriodID INT NOT NULL,
  DepartmentID INT NOT NULL,
  Flag INT NOT NULL DEFAULT 0,                -- bit 1 = included
  CONSTRAINT UQ_DepartmentIDInPeriod UNIQUE (DepListInPeriodID, DepartmentID),
  CONSTRAINT FK_DepartmentIDInPeriod_List FOREIGN KEY (DepListInPeriodID) REFERENCES DepListInPeriod (ID),
  CONSTRAINT FK_DepartmentIDInPeriod_Department FOREIGN KEY (DepartmentID) REFERENCES Department (ID)
);

CREATE TABLE DepPeriodIncludeRegion (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentID INT NOT NULL,
  MounthID INT NOT NULL,
  YearID INT NOT NULL,
  DateIn DATE NULL,
  Flag INT NOT NULL DEFAULT 0,
  CONSTRAINT IX_DepPeriodIncludeRegion UNIQUE (DepartmentID, MounthID, YearID),
  CONSTRAINT FK_DepPeriodIncludeRegion_Department FOREIGN KEY (DepartmentID) REFERENCES Department (ID),
  CONSTRAINT FK_DepPeriodIncludeRegion_Month FOREIGN KEY (MounthID) REFERENCES MonthName (ID),
  CONSTRAINT FK_DepPeriodIncludeRegion_Year FOREIGN KEY (YearID) REFERENCES YearName (ID)
);

CREATE TABLE RegionDirectionsInPeriod (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  DepPerInclRegID INT NOT NULL,
  RegionID INT NOT NULL,
  RegionDirectionName VARCHAR(255) NULL,
  Flag INT NOT NULL DEFAULT 0,                -- bit 1 = included
  CONSTRAINT UQ_RegionDirectionsInPeriod UNIQUE (DepPerInclRegID, RegionID),
  CONSTRAINT FK_RegionDirectionsInPeriod_Dep FOREIGN KEY (DepPerInclRegID) REFERENCES DepPeriodIncludeRegion (ID),
  CONSTRAINT FK_RegionDirectionsInPeriod_Region FOREIGN KEY (RegionID) REFERENCES Region (ID)
);

-- Report lines and entered values
CREATE TABLE ReportsParameter (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MonthID INT NOT NULL,
  YearID INT NOT NULL,
  TypeID INT NOT NULL,
  DepartmentID INT NOT NULL,
  ContractorID INT NOT NULL DEFAULT -1,       -- never set by the pages (-1 on new lines)
  Flag INT NOT NULL DEFAULT 0,                -- 1 Economic, 2 Filial, 4 Region
  Comment VARCHAR(1000) NULL,
  CONSTRAINT FK_ReportsParameter_Month FOREIGN KEY (MonthID) REFERENCES MonthName (ID),
  CONSTRAINT FK_ReportsParameter_Year FOREIGN KEY (YearID) REFERENCES YearName (ID),
  CONSTRAINT FK_ReportsParameter_Type FOREIGN KEY (TypeID) REFERENCES ViewType (ID),
  CONSTRAINT FK_ReportsParameter_Department FOREIGN KEY (DepartmentID) REFERENCES Department (ID)
);

CREATE TABLE Fact (
  ID BIGINT AUTO_INCREMENT PRIMARY KEY,       -- @FactID is SqlDbType.BigInt
  RegionID INT NOT NULL,
  MetricID INT NOT NULL,
  DepartmentID INT NOT NULL,
  ContractorID INT NOT NULL,
  MonthID INT NOT NULL,
  YearID INT NOT NULL,
  TypeID INT NOT NULL,
  YearPlan DECIMAL(18,4) NULL,                -- values are SqlDbType.Decimal, DBNull when empty
  CumulativePlan DECIMAL(18,4) NULL,
  Made DECIMAL(18,4) NULL,
  CONSTRAINT UQ_Fact_Key UNIQUE (RegionID, MetricID, DepartmentID, ContractorID, MonthID, YearID, TypeID),
  CONSTRAINT FK_Fact_Region FOREIGN KEY (RegionID) REFERENCES Region (ID),
  CONSTRAINT FK_Fact_Metric FOREIGN KEY (MetricID) REFERENCES Metrics (ID)
);

-- Users and their rights
CREATE TABLE Users (
  UserID INT AUTO_INCREMENT PRIMARY KEY,
  Family VARCHAR(100) NOT NULL,
  FirstName VARCHAR(100) NULL,
  SecondName VARCHAR(100) NULL,
  UserName VARCHAR(50) NOT NULL,              -- login
  UserPassword VARCHAR(50) COLLATE utf8mb4_bin NOT NULL,  -- stored and compared as given
  UserRoleID INT NOT NULL,
  UserDepartmentID INT NOT NULL,
  OfficeName VARCHAR(255) NULL,
  EMail VARCHAR(100) NULL,
  Phone VARCHAR(50) NULL,
  UserFlag INT NOT NULL DEFAULT 0,            -- 1 temporary password, 2 new report line, 4 economic, 8 filial, 16 region, 32 RKCU
  DatePassword DATE NULL,
  IsDeleted BOOLEAN NOT NULL DEFAULT 0,
  CONSTRAINT IX_exclusive_user UNIQUE (UserName, UserPassword),
  CONSTRAINT FK_Users_Roles FOREIGN KEY (UserRoleID) REFERENCES Roles (RoleID),
  CONSTRAINT FK_Users_Department FOREIGN KEY (UserDepartmentID) REFERENCES Department (ID)
);

CREATE TABLE UsersBalanceCheck (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  RegionID INT NOT NULL,
  Flag INT NOT NULL DEFAULT 0,                -- 1 read, 2 write, 4 filial block, 8 region block
  CONSTRAINT UQ_UsersBalanceCheck UNIQUE (UserID, RegionID),
  CONSTRAINT FK_UsersBalanceCheck_User FOREIGN KEY (UserID) REFERENCES Users (UserID),
  CONSTRAINT FK_UsersBalanceCheck_Region FOREIGN KEY (RegionID) REFERENCES Region (ID)
);

-- Report sign-off
CREATE TABLE BlockReportParameter (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  ReportParameterID INT NOT NULL,
  RegionID INT NOT NULL,
  CONSTRAINT IX_BlockReportParameter_ReportParameterIDRegionID UNIQUE (ReportParameterID, RegionID),
  CONSTRAINT FK_BlockReportParameter_Report FOREIGN KEY (ReportParameterID) REFERENCES ReportsParameter (ID),
  CONSTRAINT FK_BlockReportParameter_Region FOREIGN KEY (RegionID) REFERENCES Region (ID)
);

CREATE TABLE BlockReportParameterHistory (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  ReportParameterID INT NOT NULL,
  UserID INT NOT NULL,
  BlockValue INT NOT NULL DEFAULT 0,
  OperationDesription VARCHAR(255) NULL,
  OperationDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Comment VARCHAR(1000) NULL,
  CONSTRAINT FK_BlockReportParameterHistory_Report FOREIGN KEY (ReportParameterID) REFERENCES ReportsParameter (ID)
);

-- Event log (LogOutLine); UserID has no key to Users: a failed login logs -1
CREATE TABLE LogOut (
  ID BIGINT AUTO_INCREMENT PRIMARY KEY,
  LogDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UserID INT NULL,
  TypeFlag INT NOT NULL DEFAULT 0,            -- 1 users and directories, 2 sessions
  LogMessage TEXT NULL
);
CREATE INDEX IX_LogOut_LogDate ON LogOut (LogDate);

-- Seed
-- Roles: access is granted by these two names (AuthenticationManager.IsAdmin / IsUser compare them).
INSERT INTO Roles (RoleID, RoleName, Flag) VALUES (1, 'Администратор', 0), (2, 'Пользователь', 0);

-- Months: ID = calendar month (DATEFROMPARTS(..., T3.[ID], 1), ddlMounth.SelectedIndex + 1).
INSERT INTO MonthName (ID, MonthName) VALUES
  (1, 'Январь'), (2, 'Февраль'), (3, 'Март'), (4, 'Апрель'), (5, 'Май'), (6, 'Июнь'),
  (7, 'Июль'), (8, 'Август'), (9, 'Сентябрь'), (10, 'Октябрь'), (11, 'Ноябрь'), (12, 'Декабрь');

-- Years: ten years back to five ahead of the year the database is made; the pages look up the current year by name.
INSERT INTO YearName (YearName)
  SELECT CAST(YEAR(CURDATE()) - 10 + seq AS CHAR(4)) FROM seq_0_to_15 ORDER BY seq;

-- Region 1: the placeholder row that SelectAllRegionSQL leaves out; real regions get ID 2 and up.
INSERT INTO Region (ID, RegionName, RegionCode, RegionSort) VALUES (1, 'Филиал в целом', '0', '0');

-- One department (branch), so the administrator has one (UpdateUser needs UserDepartmentID > 0).
INSERT INTO Department (ID, DepartmentName, DepartmentSort, DepartmentCode, DepartmentCategory) VALUES (1, 'Центральный аппарат', '1', '1', 0);

-- Lists that no page creates: farm, metric category, report type (the dropdowns need at least one row).
INSERT INTO Farm (ID, FarmName, FarmSort) VALUES (1, 'Основное хозяйство', '1');
INSERT INTO MetricCategorys (ID, MetricCategoryName) VALUES (1, 'Основные показатели');
INSERT INTO ViewType (ID, ViewType, ReportName) VALUES (1, 'Месячный', 'Отчет о выполнении показателей');

-- Administrator, UserID 1 (hidden from the users grid): login admin, password admin, password dated today
-- so the two-year expiry check lets it in; UserFlag 0 (no forced password change).
INSERT INTO Users (UserID, Family, FirstName, SecondName, UserName, UserPassword, UserRoleID, UserDepartmentID,
                   OfficeName, EMail, Phone, UserFlag, DatePassword, IsDeleted)
  VALUES (1, 'Администратор', NULL, NULL, 'admin', 'admin', 1, 1, NULL, NULL, NULL, 0, CURDATE(), 0);
