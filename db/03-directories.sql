-- LANNOFEN: procedures of the directories (ModelsManager, src/Models/ModelsManager.cs) (MariaDB 10.11, sql_mode=MSSQL).
-- Called by the SQL Server stand-in as CALL name(...), arguments matched by parameter name.
-- Columns are qualified with a table alias: a parameter hides a column of the same name.
-- A list "in force" on a date is the latest one of a period (year, month, day 1) not after that date that has rows.
SET sql_mode='MSSQL';
SET NAMES utf8mb4;

DELIMITER //

-- ID of the branch list (DepListInPeriod) in force on ADate, NULL if none.
CREATE FUNCTION ActualDepListInPeriodID(ADate DATE) RETURNS INT READS SQL DATA
  RETURN (SELECT L.ID FROM DepListInPeriod AS L JOIN YearName AS Y ON Y.ID = L.YearID
          WHERE DATEFROMPARTS(Y.YearName, L.MounthID, 1) <= ADate
            AND EXISTS (SELECT 1 FROM DepartmentIDInPeriod AS DI WHERE DI.DepListInPeriodID = L.ID)
          ORDER BY DATEFROMPARTS(Y.YearName, L.MounthID, 1) DESC LIMIT 1) //

-- ID of the branch's region list (DepPeriodIncludeRegion) in force on ADate, NULL if none.
CREATE FUNCTION ActualDepPeriodIncludeRegionID(ADepartmentID INT, ADate DATE) RETURNS INT READS SQL DATA
  RETURN (SELECT P.ID FROM DepPeriodIncludeRegion AS P JOIN YearName AS Y ON Y.ID = P.YearID
          WHERE P.DepartmentID = ADepartmentID AND DATEFROMPARTS(Y.YearName, P.MounthID, 1) <= ADate
            AND EXISTS (SELECT 1 FROM RegionDirectionsInPeriod AS RD WHERE RD.DepPerInclRegID = P.ID)
          ORDER BY DATEFROMPARTS(Y.YearName, P.MounthID, 1) DESC LIMIT 1) //

-- RKCU report: branches included in the list in force for the month, that have an included region
-- direction in force the user may read (UsersBalanceCheck bit 1).
-- KROSQLs names it GetDepListWithAllRegionDirectionInPeriodForRKCUReportByUserIDMonthIDYearID (74 characters);
-- MariaDB names are at most 64, so it is made under the first 64 and the stand-in cuts longer names to 64.
CREATE PROCEDURE GetDepListWithAllRegionDirectionInPeriodForRKCUReportByUserIDMon(IN UserID INT, IN MonthID INT, IN YearID INT)
BEGIN
  DECLARE vDate DATE;
  SELECT DATEFROMPARTS(Y.YearName, MonthID, 2) INTO vDate FROM YearName AS Y WHERE Y.ID = YearID;
  SELECT D.ID, D.DepartmentName, D.DepartmentSort, D.DepartmentCode, D.DepartmentCategory
  FROM Department AS D
  JOIN DepartmentIDInPeriod AS DI ON DI.DepartmentID = D.ID AND DI.DepListInPeriodID = ActualDepListInPeriodID(vDate) AND (DI.Flag & 1) = 1
  WHERE EXISTS (SELECT 1 FROM RegionDirectionsInPeriod AS RD
                JOIN UsersBalanceCheck AS UB ON UB.RegionID = RD.RegionID AND UB.UserID = UserID AND (UB.Flag & 1) = 1
                WHERE RD.DepPerInclRegID = ActualDepPeriodIncludeRegionID(D.ID, vDate) AND (RD.Flag & 1) = 1)
  ORDER BY D.DepartmentSort;
END //

-- Regions
CREATE PROCEDURE InsertRegion(IN RegionName VARCHAR(255), IN RegionCode VARCHAR(10), IN RegionSort VARCHAR(10))
BEGIN
  INSERT INTO Region (RegionName, RegionCode, RegionSort) VALUES (RegionName, RegionCode, RegionSort);
  SELECT LAST_INSERT_ID() AS ID;
END //

CREATE PROCEDURE UpdateRegionByID(IN RegionID INT, IN RegionName VARCHAR(255), IN RegionCode VARCHAR(10), IN RegionSort VARCHAR(10))
BEGIN
  UPDATE Region AS R SET R.RegionName = RegionName, R.RegionCode = RegionCode, R.RegionSort = RegionSort
  WHERE R.ID = RegionID;
END //

-- Departments (branches)
CREATE PROCEDURE InsertDepartment(IN DepartmentName VARCHAR(255), IN DepartmentSort VARCHAR(10), IN DepartmentCode VARCHAR(10), IN DepartmentCategory INT)
BEGIN
  INSERT INTO Department (DepartmentName, DepartmentSort, DepartmentCode, DepartmentCategory)
  VALUES (DepartmentName, DepartmentSort, DepartmentCode, DepartmentCategory);
  SELECT LAST_INSERT_ID() AS ID;
END //

CREATE PROCEDURE UpdateDepartmentByID(IN DepartmentID INT, IN DepartmentName VARCHAR(255), IN DepartmentSort VARCHAR(10), IN DepartmentCode VARCHAR(10), IN DepartmentCategory INT)
BEGIN
  UPDATE Department AS D SET D.DepartmentName = DepartmentName, D.DepartmentSort = DepartmentSort,
         D.DepartmentCode = DepartmentCode, D.DepartmentCategory = DepartmentCategory
  WHERE D.ID = DepartmentID;
END //

-- Metrics (Flag: 1 write, 2 calculated, 4 text row, 16..128 colour)
CREATE PROCEDURE SelectAllMetric()
BEGIN
  SELECT M.ID, M.MetricName, M.MetricSecondName, M.MetricCode, M.MetricSort, M.MetricScreenCode,
         M.FarmID, F.FarmName, F.FarmSort, M.MetricCategoryID, C.MetricCategoryName, M.Flag
  FROM Metrics AS M
  LEFT JOIN Farm AS F ON F.ID = M.FarmID
  LEFT JOIN MetricCategorys AS C ON C.ID = M.MetricCategoryID
  ORDER BY M.MetricSort;
END //

-- The summands a calculated metric may use: neither calculated nor text rows.
CREATE PROCEDURE SelectAllMetricWithOutCalcAndText()
BEGIN
  SELECT M.ID, M.MetricName, M.MetricSecondName, M.MetricCode, M.MetricSort, M.MetricScreenCode,
         M.FarmID, F.FarmName, F.FarmSort, M.MetricCategoryID, C.MetricCategoryName, M.Flag
  FROM Metrics AS M
  LEFT JOIN Farm AS F ON F.ID = M.FarmID
  LEFT JOIN MetricCategorys AS C ON C.ID = M.MetricCategoryID
  WHERE (M.Flag & 6) = 0
  ORDER BY M.MetricSort;
END //

CREATE PROCEDURE InsertMetric(IN MetricName VARCHAR(500), IN MetricSecondName VARCHAR(500), IN MetricCode VARCHAR(20), IN MetricSort VARCHAR(20),
  IN MetricScreenCode VARCHAR(20), IN FarmID INT, IN MetricCategoryID INT, IN Flag INT)
BEGIN
  INSERT INTO Metrics (MetricName, MetricSecondName, MetricCode, MetricSort, MetricScreenCode, FarmID, MetricCategoryID, Flag)
  VALUES (MetricName, MetricSecondName, MetricCode, MetricSort, MetricScreenCode, FarmID, MetricCategoryID, COALESCE(Flag, 0));
  SELECT LAST_INSERT_ID() AS ID;
END //

CREATE PROCEDURE UpdateMetricByID(IN MetricID INT, IN MetricName VARCHAR(500), IN MetricSecondName VARCHAR(500), IN MetricCode VARCHAR(20), IN MetricSort VARCHAR(20),
  IN MetricScreenCode VARCHAR(20), IN FarmID INT, IN MetricCategoryID INT, IN Flag INT)
BEGIN
  UPDATE Metrics AS M SET M.MetricName = MetricName, M.MetricSecondName = MetricSecondName, M.MetricCode = MetricCode,
         M.MetricSort = MetricSort, M.MetricScreenCode = MetricScreenCode, M.FarmID = FarmID,
         M.MetricCategoryID = MetricCategoryID, M.Flag = COALESCE(Flag, 0)
  WHERE M.ID = MetricID;
END //

-- Region directions of a branch by period (DepPeriodIncludeRegion + RegionDirectionsInPeriod)
CREATE PROCEDURE SelectAllDepPeriodIncludeRegion()
BEGIN
  SELECT P.ID, P.DepartmentID, D.DepartmentName, D.DepartmentSort, D.DepartmentCode,
         P.MounthID, M.MonthName, P.YearID, Y.YearName, P.DateIn, P.Flag
  FROM DepPeriodIncludeRegion AS P
  JOIN Department AS D ON D.ID = P.DepartmentID
  JOIN MonthName AS M ON M.ID = P.MounthID
  JOIN YearName AS Y ON Y.ID = P.YearID
  ORDER BY Y.YearName DESC, P.MounthID DESC, D.DepartmentSort;
END //

CREATE PROCEDURE SelectAllDepPeriodIncludeRegionByActualDate(IN ActualDate DATE)
BEGIN
  SELECT P.ID, P.DepartmentID, D.DepartmentName, D.DepartmentSort, D.DepartmentCode,
         P.MounthID, M.MonthName, P.YearID, Y.YearName, P.DateIn, P.Flag
  FROM DepPeriodIncludeRegion AS P
  JOIN Department AS D ON D.ID = P.DepartmentID
  JOIN MonthName AS M ON M.ID = P.MounthID
  JOIN YearName AS Y ON Y.ID = P.YearID
  WHERE P.ID = ActualDepPeriodIncludeRegionID(P.DepartmentID, ActualDate)
  ORDER BY D.DepartmentSort;
END //

CREATE PROCEDURE SelectAllRegionDirectionsInPeriodByDepPerInclRegID(IN DepPerInclRegID INT)
BEGIN
  SELECT RD.ID, RD.DepPerInclRegID, RD.RegionID, R.RegionName, R.RegionSort, R.RegionCode, RD.RegionDirectionName, RD.Flag
  FROM RegionDirectionsInPeriod AS RD
  JOIN Region AS R ON R.ID = RD.RegionID
  WHERE RD.DepPerInclRegID = DepPerInclRegID
  ORDER BY R.RegionSort;
END //

CREATE PROCEDURE SelectAllRegionDirectionsInPeriodByActualDateAndDepartmentID(IN ActualDate DATE, IN DepartmentID INT)
BEGIN
  SELECT RD.ID, RD.DepPerInclRegID, RD.RegionID, R.RegionName, R.RegionSort, R.RegionCode, RD.RegionDirectionName, RD.Flag
  FROM RegionDirectionsInPeriod AS RD
  JOIN Region AS R ON R.ID = RD.RegionID
  WHERE RD.DepPerInclRegID = ActualDepPeriodIncludeRegionID(DepartmentID, ActualDate)
  ORDER BY R.RegionSort;
END //

-- A second list for the same branch and month fails on IX_DepPeriodIncludeRegion (the page shows its message).
CREATE PROCEDURE InsertDepPeriodIncludeRegion(IN DepartmentID INT, IN MounthID INT, IN YearID INT, IN DateIn DATE, IN Flag INT)
BEGIN
  INSERT INTO DepPeriodIncludeRegion (DepartmentID, MounthID, YearID, DateIn, Flag)
  VALUES (DepartmentID, MounthID, YearID, DateIn, COALESCE(Flag, 0));
  SELECT LAST_INSERT_ID() AS ID;
END //

CREATE PROCEDURE UpdateDepPeriodIncludeRegionByID(IN DepPerInclRegID INT, IN DepartmentID INT, IN MounthID INT, IN YearID INT, IN DateIn DATE, IN Flag INT)
BEGIN
  UPDATE DepPeriodIncludeRegion AS P SET P.DepartmentID = DepartmentID, P.MounthID = MounthID, P.YearID = YearID,
         P.DateIn = DateIn, P.Flag = COALESCE(Flag, 0)
  WHERE P.ID = DepPerInclRegID;
END //

CREATE PROCEDURE InsertRegionDirectionsInPeriod(IN DepPerInclRegID INT, IN RegionID INT, IN RegionDirectionName VARCHAR(255), IN Flag INT)
BEGIN
  INSERT INTO RegionDirectionsInPeriod (DepPerInclRegID, RegionID, RegionDirectionName, Flag)
  VALUES (DepPerInclRegID, RegionID, RegionDirectionName, COALESCE(Flag, 0));
  SELECT LAST_INSERT_ID() AS ID;
END //

CREATE PROCEDURE UpdateRegionDirectionsInPeriodByID(IN ID INT, IN RegionDirectionName VARCHAR(255), IN Flag INT)
BEGIN
  UPDATE RegionDirectionsInPeriod AS RD SET RD.RegionDirectionName = RegionDirectionName, RD.Flag = COALESCE(Flag, 0)
  WHERE RD.ID = ID;
END //

-- Branch lists by period (DepListInPeriod + DepartmentIDInPeriod)
CREATE PROCEDURE SelectAllDepListInPeriod()
BEGIN
  SELECT L.ID, L.MounthID, M.MonthName, L.YearID, Y.YearName, L.DateIn, L.Flag
  FROM DepListInPeriod AS L
  JOIN MonthName AS M ON M.ID = L.MounthID
  JOIN YearName AS Y ON Y.ID = L.YearID
  ORDER BY Y.YearName DESC, L.MounthID DESC;
END //

CREATE PROCEDURE SelectAllDepListInPeriodByActualDate(IN ActualDate DATE)
BEGIN
  SELECT L.ID, L.MounthID, M.MonthName, L.YearID, Y.YearName, L.DateIn, L.Flag
  FROM DepListInPeriod AS L
  JOIN MonthName AS M ON M.ID = L.MounthID
  JOIN YearName AS Y ON Y.ID = L.YearID
  WHERE L.ID = ActualDepListInPeriodID(ActualDate);
END //

CREATE PROCEDURE SelectAllDepartmentIDInPeriodByDepListInPeriodID(IN DepListInPeriodID INT)
BEGIN
  SELECT DI.ID, DI.DepListInPeriodID, DI.DepartmentID, D.DepartmentName, D.DepartmentSort, D.DepartmentCode, DI.Flag
  FROM DepartmentIDInPeriod AS DI
  JOIN Department AS D ON D.ID = DI.DepartmentID
  WHERE DI.DepListInPeriodID = DepListInPeriodID
  ORDER BY D.DepartmentSort;
END //

CREATE PROCEDURE SelectAllDepartmentIDInPeriodByActualDate(IN ActualDate DATE)
BEGIN
  SELECT DI.ID, DI.DepListInPeriodID, DI.DepartmentID, D.DepartmentName, D.DepartmentSort, D.DepartmentCode, DI.Flag
  FROM DepartmentIDInPeriod AS DI
  JOIN Department AS D ON D.ID = DI.DepartmentID
  WHERE DI.DepListInPeriodID = ActualDepListInPeriodID(ActualDate)
  ORDER BY D.DepartmentSort;
END //

-- A second list for the same month fails on IX_DepListInPeriod (the page shows its message).
CREATE PROCEDURE InsertDepListInPeriod(IN MounthID INT, IN YearID INT, IN DateIn DATE, IN Flag INT)
BEGIN
  INSERT INTO DepListInPeriod (MounthID, YearID, DateIn, Flag) VALUES (MounthID, YearID, DateIn, COALESCE(Flag, 0));
  SELECT LAST_INSERT_ID() AS ID;
END //

CREATE PROCEDURE UpdateDepListInPeriodByID(IN DepListInPeriodID INT, IN MounthID INT, IN YearID INT, IN DateIn DATE, IN Flag INT)
BEGIN
  UPDATE DepListInPeriod AS L SET L.MounthID = MounthID, L.YearID = YearID, L.DateIn = DateIn, L.Flag = COALESCE(Flag, 0)
  WHERE L.ID = DepListInPeriodID;
END //

CREATE PROCEDURE InsertDepartmentIDInPeriod(IN DepListInPeriodID INT, IN DepartmentID INT, IN Flag INT)
BEGIN
  INSERT INTO DepartmentIDInPeriod (DepListInPeriodID, DepartmentID, Flag) VALUES (DepListInPeriodID, DepartmentID, COALESCE(Flag, 0));
  SELECT LAST_INSERT_ID() AS ID;
END //

CREATE PROCEDURE UpdateDepartmentIDInPeriodByID(IN ID INT, IN Flag INT)
BEGIN
  UPDATE DepartmentIDInPeriod AS DI SET DI.Flag = COALESCE(Flag, 0) WHERE DI.ID = ID;
END //

DELIMITER ;
