-- LANNOFEN: procedures of the metric lists by period, formulas, report lines, sign-off, regions of a report,
-- user rights per region and fact entry (MariaDB 10.11, sql_mode=MSSQL).
-- Called by the SQL Server stand-in as CALL name(...), arguments matched by parameter name.
-- Columns are qualified with a table alias: a parameter hides a column of the same name.
-- "In force" for a date D: the latest list whose month starts on or before D (DATEFROMPARTS(year, month, 1) <= D),
-- as the inline fact query (KROSQLs.DinamicSQLSelectFactSectionWhere) picks it.
SET sql_mode='MSSQL';
SET NAMES utf8mb4;

-- The regions of each report line: those included (Flag bit 1) in its department's region list in force
-- for the report's month (the report date is day 2 of its month, as in the inline fact query).
CREATE VIEW ReportsParameterRegion AS
  SELECT RP.ID AS ReportParameterID, RD.RegionID
  FROM ReportsParameter AS RP
  JOIN YearName AS RY ON RY.ID = RP.YearID
  JOIN RegionDirectionsInPeriod AS RD ON (RD.Flag & 1) = 1 AND RD.DepPerInclRegID =
       (SELECT DP.ID FROM DepPeriodIncludeRegion AS DP JOIN YearName AS DY ON DY.ID = DP.YearID
        WHERE DP.DepartmentID = RP.DepartmentID
          AND DATEFROMPARTS(DY.YearName, DP.MounthID, 1) <= DATEFROMPARTS(RY.YearName, RP.MonthID, 2)
        ORDER BY DY.YearName DESC, DP.MounthID DESC LIMIT 1);

DELIMITER //

-- Metric lists by period (MetricListInPeriodList, ChangeMetricListInPeriod)
CREATE PROCEDURE SelectAllMetricListInPeriod()
BEGIN
  SELECT L.ID, L.MounthID, M.MonthName, L.YearID, Y.YearName,
         COALESCE(L.DateIn, DATEFROMPARTS(Y.YearName, L.MounthID, 1)) AS DateIn, L.Flag
  FROM MetricListInPeriod AS L
  JOIN MonthName AS M ON M.ID = L.MounthID
  JOIN YearName AS Y ON Y.ID = L.YearID
  ORDER BY Y.YearName DESC, L.MounthID DESC;
END //

-- Only the list in force on ActualDate.
CREATE PROCEDURE SelectAllMetricListInPeriodByActualDate(IN ActualDate DATE)
BEGIN
  SELECT L.ID, L.MounthID, M.MonthName, L.YearID, Y.YearName,
         COALESCE(L.DateIn, DATEFROMPARTS(Y.YearName, L.MounthID, 1)) AS DateIn, L.Flag
  FROM MetricListInPeriod AS L
  JOIN MonthName AS M ON M.ID = L.MounthID
  JOIN YearName AS Y ON Y.ID = L.YearID
  WHERE DATEFROMPARTS(Y.YearName, L.MounthID, 1) =
        COALESCE((SELECT MAX(DATEFROMPARTS(Y2.YearName, L2.MounthID, 1)) FROM MetricListInPeriod AS L2
                  JOIN YearName AS Y2 ON Y2.ID = L2.YearID
                  WHERE DATEFROMPARTS(Y2.YearName, L2.MounthID, 1) <= ActualDate), ActualDate)
  ORDER BY Y.YearName DESC, L.MounthID DESC;
END //

CREATE PROCEDURE InsertMetricListInPeriod(IN MounthID INT, IN YearID INT, IN DateIn DATE, IN Flag INT)
BEGIN
  INSERT INTO MetricListInPeriod (MounthID, YearID, DateIn, Flag) VALUES (MounthID, YearID, DateIn, COALESCE(Flag, 0));
  SELECT L.ID FROM MetricListInPeriod AS L WHERE L.ID = LAST_INSERT_ID();
END //

CREATE PROCEDURE UpdateMetricListInPeriodByID(IN ID INT, IN MounthID INT, IN YearID INT, IN DateIn DATE, IN Flag INT)
BEGIN
  UPDATE MetricListInPeriod AS L SET L.MounthID = MounthID, L.YearID = YearID, L.DateIn = DateIn, L.Flag = COALESCE(Flag, 0)
  WHERE L.ID = ID;
END //

CREATE PROCEDURE SelectAllMetricIDInPeriodByMetricListInPeriodID(IN MetricListInPeriodID INT)
BEGIN
  SELECT I.ID, I.MetricListInPeriodID, I.MetricID, MT.MetricName, MT.MetricSort, MT.MetricCode, MT.MetricScreenCode,
         MT.Flag AS MetricFlag, I.Flag
  FROM MetricIDInPeriod AS I
  JOIN Metrics AS MT ON MT.ID = I.MetricID
  WHERE I.MetricListInPeriodID = MetricListInPeriodID
  ORDER BY MT.MetricSort;
END //

-- ID of the metric list in force on ADate that has rows (as the inline fact query: MetricCount > 0), NULL if none.
CREATE FUNCTION ActualMetricListInPeriodID(ADate DATE) RETURNS INT READS SQL DATA
  RETURN (SELECT L.ID FROM MetricListInPeriod AS L JOIN YearName AS Y ON Y.ID = L.YearID
          WHERE DATEFROMPARTS(Y.YearName, L.MounthID, 1) <= ADate
            AND EXISTS (SELECT 1 FROM MetricIDInPeriod AS I WHERE I.MetricListInPeriodID = L.ID)
          ORDER BY Y.YearName DESC, L.MounthID DESC LIMIT 1) //

-- The rows of the list in force on ActualDate that has rows (as the inline fact query: MetricCount > 0).
CREATE PROCEDURE SelectAllMetricIDInPeriodByActualDate(IN ActualDate DATE)
BEGIN
  SELECT I.ID, I.MetricListInPeriodID, I.MetricID, MT.MetricName, MT.MetricSort, MT.MetricCode, MT.MetricScreenCode,
         MT.Flag AS MetricFlag, I.Flag
  FROM MetricIDInPeriod AS I
  JOIN Metrics AS MT ON MT.ID = I.MetricID
  WHERE I.MetricListInPeriodID = ActualMetricListInPeriodID(ActualDate)
  ORDER BY MT.MetricSort;
END //

CREATE PROCEDURE InsertMetricIDInPeriod(IN MetricListInPeriodID INT, IN MetricID INT, IN Flag INT)
BEGIN
  INSERT INTO MetricIDInPeriod (MetricListInPeriodID, MetricID, Flag) VALUES (MetricListInPeriodID, MetricID, COALESCE(Flag, 0));
  SELECT I.ID FROM MetricIDInPeriod AS I WHERE I.ID = LAST_INSERT_ID();
END //

CREATE PROCEDURE UpdateMetricIDInPeriodByID(IN ID INT, IN Flag INT)
BEGIN
  UPDATE MetricIDInPeriod AS I SET I.Flag = COALESCE(Flag, 0) WHERE I.ID = ID;
END //

-- 1 when fact values exist for a month after the given one (a new list would change their metrics).
CREATE PROCEDURE GetAlreadyExistFactDataInNextPeriod(IN MonthID INT, IN YearID INT)
BEGIN
  SELECT CASE WHEN EXISTS (
           SELECT 1 FROM Fact AS F JOIN YearName AS FY ON FY.ID = F.YearID
           WHERE DATEFROMPARTS(FY.YearName, F.MonthID, 1) >
                 (SELECT DATEFROMPARTS(Y.YearName, MonthID, 1) FROM YearName AS Y WHERE Y.ID = YearID))
         THEN 1 ELSE 0 END AS AlreadyExist;
END //

-- Formulas (ChangeMetricListInPeriod copies them, ChangeMetricFunction edits them, MetricsList computes with them)
CREATE PROCEDURE SelectAllMetricFunctionListByMetricLIstInPeriodID(IN MetricListInPeriodID INT)
BEGIN
  SELECT F.CalcMetricID, F.SumMetricID, F.DK FROM MetricFunctionInPeriod AS F
  WHERE F.MetricListInPeriodID = MetricListInPeriodID;
END //

-- The formulas of the list the report's entry grid shows (same choice as KROSQLs.DinamicSQLSelectFactSectionWhere).
CREATE PROCEDURE SelectAllMetricFunctionListByReportParameterID(IN ReportParameterID INT)
BEGIN
  SELECT F.CalcMetricID, F.SumMetricID, F.DK FROM MetricFunctionInPeriod AS F
  WHERE F.MetricListInPeriodID = ActualMetricListInPeriodID(
        (SELECT DATEFROMPARTS(RY.YearName, RP.MonthID, 2) FROM ReportsParameter AS RP
         JOIN YearName AS RY ON RY.ID = RP.YearID WHERE RP.ID = ReportParameterID));
END //

-- MariaDB names are at most 64 characters: the KROSQLs name cut to 64 (the stand-in cuts longer names alike).
CREATE PROCEDURE SelectAllMetricFunctionInPeriodByMetricListInPeriodIDAndCalcMetr(IN MetricListInPeriodID INT, IN CalcMetricID INT)
BEGIN
  SELECT F.ID, F.MetricListInPeriodID, F.CalcMetricID, C.Flag AS CalcMetricFlag, F.SumMetricID,
         S.MetricName AS SumMetricName, S.MetricSort AS SumMetricSort, S.MetricCode AS SumMetricCode,
         S.MetricScreenCode AS SumMetricScreenCode, S.Flag AS SumMetricFlag, F.DK AS SumMetricDK
  FROM MetricFunctionInPeriod AS F
  JOIN Metrics AS C ON C.ID = F.CalcMetricID
  JOIN Metrics AS S ON S.ID = F.SumMetricID
  WHERE F.MetricListInPeriodID = MetricListInPeriodID AND F.CalcMetricID = CalcMetricID
  ORDER BY S.MetricSort;
END //

-- The formula of the metric in the latest list on or before ActualDate that has one for it.
CREATE PROCEDURE SelectAllMetricFunctionInPeriodByActualDateAndCalcMetricID(IN ActualDate DATE, IN CalcMetricID INT)
BEGIN
  SELECT F.ID, F.MetricListInPeriodID, F.CalcMetricID, C.Flag AS CalcMetricFlag, F.SumMetricID,
         S.MetricName AS SumMetricName, S.MetricSort AS SumMetricSort, S.MetricCode AS SumMetricCode,
         S.MetricScreenCode AS SumMetricScreenCode, S.Flag AS SumMetricFlag, F.DK AS SumMetricDK
  FROM MetricFunctionInPeriod AS F
  JOIN Metrics AS C ON C.ID = F.CalcMetricID
  JOIN Metrics AS S ON S.ID = F.SumMetricID
  WHERE F.CalcMetricID = CalcMetricID AND F.MetricListInPeriodID =
        (SELECT L.ID FROM MetricListInPeriod AS L JOIN YearName AS Y ON Y.ID = L.YearID
         WHERE DATEFROMPARTS(Y.YearName, L.MounthID, 1) <= ActualDate
           AND EXISTS (SELECT 1 FROM MetricFunctionInPeriod AS F2 WHERE F2.MetricListInPeriodID = L.ID AND F2.CalcMetricID = CalcMetricID)
         ORDER BY Y.YearName DESC, L.MounthID DESC LIMIT 1)
  ORDER BY S.MetricSort;
END //

-- A duplicate member fails on the unique key IX_MetricFunctionInPeriod (ChangeMetricFunction looks for that name).
CREATE PROCEDURE InsertMetricFunctionInPeriod(IN MetricListInPeriodID INT, IN CalcMetricID INT, IN SumMetricID INT, IN DK INT)
BEGIN
  INSERT INTO MetricFunctionInPeriod (MetricListInPeriodID, CalcMetricID, SumMetricID, DK)
    VALUES (MetricListInPeriodID, CalcMetricID, SumMetricID, COALESCE(DK, 1));
  SELECT F.ID FROM MetricFunctionInPeriod AS F WHERE F.ID = LAST_INSERT_ID();
END //

CREATE PROCEDURE UpdateMetricFunctionInPeriodByID(IN ID INT, IN DK INT)
BEGIN
  UPDATE MetricFunctionInPeriod AS F SET F.DK = COALESCE(DK, 1) WHERE F.ID = ID;
END //

CREATE PROCEDURE DeleteMetricFunctionInPeriodByID(IN ID INT)
BEGIN
  DELETE FROM MetricFunctionInPeriod WHERE MetricFunctionInPeriod.ID = ID;
END //

-- Report lines (ReportsParameterList, ChangeReportsParameterLine, ChangeReportParameterBlock)
-- A user sees the lines of his own department, all lines with the economic department right (UserFlag bit 4),
-- and the lines whose regions he may read (UsersBalanceCheck.Flag bit 1). Each WithOut... drops the lines
-- carrying that sign-off bit (1 Economic, 2 Filial, 4 Region).
CREATE PROCEDURE SelectAllReportsParameterByUserIDAndBlock(IN UserID INT, IN WithOutEconomicBlock BOOLEAN,
  IN WithOutFilialBlock BOOLEAN, IN WithOutRegionBlock BOOLEAN)
BEGIN
  SELECT RP.ID AS ReportParameterID, RP.MonthID, M.MonthName, RP.YearID, Y.YearName, RP.TypeID,
         T.ReportName AS TypeReportName, T.ViewType, RP.DepartmentID, D.DepartmentCode, D.DepartmentName,
         D.DepartmentCategory, D.DepartmentSort, RP.ContractorID, RP.Flag AS ReportFlag, RP.Comment
  FROM ReportsParameter AS RP
  JOIN MonthName AS M ON M.ID = RP.MonthID
  JOIN YearName AS Y ON Y.ID = RP.YearID
  JOIN ViewType AS T ON T.ID = RP.TypeID
  JOIN Department AS D ON D.ID = RP.DepartmentID
  JOIN Users AS U ON U.UserID = UserID
  WHERE (U.UserDepartmentID = RP.DepartmentID OR (U.UserFlag & 4) = 4
         OR EXISTS (SELECT 1 FROM ReportsParameterRegion AS RR
                    JOIN UsersBalanceCheck AS B ON B.RegionID = RR.RegionID AND B.UserID = U.UserID AND (B.Flag & 1) = 1
                    WHERE RR.ReportParameterID = RP.ID))
    AND (COALESCE(WithOutEconomicBlock, 0) = 0 OR (RP.Flag & 1) = 0)
    AND (COALESCE(WithOutFilialBlock, 0) = 0 OR (RP.Flag & 2) = 0)
    AND (COALESCE(WithOutRegionBlock, 0) = 0 OR (RP.Flag & 4) = 0)
  ORDER BY Y.YearName DESC, RP.MonthID DESC, D.DepartmentSort, T.ID;
END //

CREATE PROCEDURE SelectOnlyOneReportParameterByID(IN ReportParameterID INT)
BEGIN
  SELECT RP.ID AS ReportParameterID, RP.MonthID, M.MonthName, RP.YearID, Y.YearName, RP.TypeID,
         T.ReportName AS TypeReportName, T.ViewType, RP.DepartmentID, D.DepartmentCode, D.DepartmentName,
         D.DepartmentCategory, D.DepartmentSort, RP.ContractorID, RP.Flag AS ReportFlag, RP.Comment
  FROM ReportsParameter AS RP
  JOIN MonthName AS M ON M.ID = RP.MonthID
  JOIN YearName AS Y ON Y.ID = RP.YearID
  JOIN ViewType AS T ON T.ID = RP.TypeID
  JOIN Department AS D ON D.ID = RP.DepartmentID
  WHERE RP.ID = ReportParameterID;
END //

CREATE PROCEDURE InsertReportsParameter(IN MonthID INT, IN YearID INT, IN TypeID INT, IN DepartmentID INT,
  IN ContractorID INT, IN Flag INT, IN Comment VARCHAR(1000))
BEGIN
  INSERT INTO ReportsParameter (MonthID, YearID, TypeID, DepartmentID, ContractorID, Flag, Comment)
    VALUES (MonthID, YearID, TypeID, DepartmentID, COALESCE(ContractorID, -1), COALESCE(Flag, 0), Comment);
  SELECT RP.ID FROM ReportsParameter AS RP WHERE RP.ID = LAST_INSERT_ID();
END //

-- The sign-off flag is changed only by UpdateOnlyFlagReportsParameterByID.
CREATE PROCEDURE UpdateReportsParameterByID(IN ReportParameterID INT, IN MonthID INT, IN YearID INT, IN TypeID INT,
  IN DepartmentID INT, IN ContractorID INT, IN Comment VARCHAR(1000))
BEGIN
  UPDATE ReportsParameter AS RP SET RP.MonthID = MonthID, RP.YearID = YearID, RP.TypeID = TypeID,
         RP.DepartmentID = DepartmentID, RP.ContractorID = COALESCE(ContractorID, -1), RP.Comment = Comment
  WHERE RP.ID = ReportParameterID;
END //

-- Sets the sign-off flag and writes the history row. A user with the region directorate right (UserFlag bit 16)
-- signs (Flag bit 4 set) or unsigns (bit 4 clear) the report's regions he may block (UsersBalanceCheck.Flag bit 8).
CREATE PROCEDURE UpdateOnlyFlagReportsParameterByID(IN ReportParameterID INT, IN Flag INT, IN UserID INT,
  IN OperationDesription VARCHAR(255), IN Comment VARCHAR(1000))
BEGIN
  UPDATE ReportsParameter AS RP SET RP.Flag = Flag WHERE RP.ID = ReportParameterID;
  IF EXISTS (SELECT 1 FROM Users AS U WHERE U.UserID = UserID AND (U.UserFlag & 16) = 16) THEN
    IF (Flag & 4) = 4 THEN
      INSERT INTO BlockReportParameter (ReportParameterID, RegionID)
        SELECT RR.ReportParameterID, RR.RegionID FROM ReportsParameterRegion AS RR
        JOIN UsersBalanceCheck AS B ON B.RegionID = RR.RegionID AND B.UserID = UserID AND (B.Flag & 8) = 8
        WHERE RR.ReportParameterID = ReportParameterID
          AND NOT EXISTS (SELECT 1 FROM BlockReportParameter AS X
                          WHERE X.ReportParameterID = RR.ReportParameterID AND X.RegionID = RR.RegionID);
    ELSE
      DELETE X FROM BlockReportParameter AS X
        JOIN UsersBalanceCheck AS B ON B.RegionID = X.RegionID AND B.UserID = UserID AND (B.Flag & 8) = 8
        WHERE X.ReportParameterID = ReportParameterID;
    END IF;
  END IF;
  INSERT INTO BlockReportParameterHistory (ReportParameterID, UserID, BlockValue, OperationDesription, Comment)
    VALUES (ReportParameterID, UserID, Flag, OperationDesription, Comment);
END //

CREATE PROCEDURE SelectAllBlockReportParameterHistoryByReportParameterID(IN ReportParameterID INT)
BEGIN
  SELECT H.ID, H.ReportParameterID, H.UserID, CONCAT_WS(' ', U.Family, U.FirstName, U.SecondName) AS UserFullName,
         U.UserRoleID AS RoleID, R.RoleName, U.UserDepartmentID AS DepartmentID, D.DepartmentName, U.OfficeName,
         H.BlockValue, H.OperationDesription, DATE_FORMAT(H.OperationDate, '%d.%m.%Y %H:%i:%s') AS OperationData, H.Comment
  FROM BlockReportParameterHistory AS H
  LEFT JOIN Users AS U ON U.UserID = H.UserID
  LEFT JOIN Roles AS R ON R.RoleID = U.UserRoleID
  LEFT JOIN Department AS D ON D.ID = U.UserDepartmentID
  WHERE H.ReportParameterID = ReportParameterID
  ORDER BY H.OperationDate DESC, H.ID DESC;
END //

-- Regions of a report (MetricsList, ReportsParameterList, ChangeReportParameterBlock)
-- All regions of the report with the user's rights on each (UsersBalanceCheck.Flag, 0 without a record).
CREATE PROCEDURE SelectAllReportRegionByReportParameterAndUserID(IN ReportParameterID INT, IN UserID INT)
BEGIN
  SELECT R.ID, R.RegionName, R.RegionCode, R.RegionSort, COALESCE(B.Flag, 0) AS RegionUserFlag
  FROM ReportsParameterRegion AS RR
  JOIN Region AS R ON R.ID = RR.RegionID
  LEFT JOIN UsersBalanceCheck AS B ON B.RegionID = R.ID AND B.UserID = UserID
  WHERE RR.ReportParameterID = ReportParameterID
  ORDER BY R.RegionSort;
END //

-- Only the regions the user may write (Flag bit 2). Name cut to 64 characters, as above.
CREATE PROCEDURE SelectAllReportRegionOnlyWritePermishionByReportParameterAndUser(IN ReportParameterID INT, IN UserID INT)
BEGIN
  SELECT R.ID, R.RegionName, R.RegionCode, R.RegionSort, B.Flag AS RegionUserFlag
  FROM ReportsParameterRegion AS RR
  JOIN Region AS R ON R.ID = RR.RegionID
  JOIN UsersBalanceCheck AS B ON B.RegionID = R.ID AND B.UserID = UserID AND (B.Flag & 2) = 2
  WHERE RR.ReportParameterID = ReportParameterID
  ORDER BY R.RegionSort;
END //

-- Regions signed by their directorate.
CREATE PROCEDURE SelectAllBlockRegionByReportParameterID(IN ReportParameterID INT)
BEGIN
  SELECT R.ID, R.RegionName, R.RegionCode, R.RegionSort
  FROM BlockReportParameter AS X
  JOIN Region AS R ON R.ID = X.RegionID
  WHERE X.ReportParameterID = ReportParameterID
  ORDER BY R.RegionSort;
END //

-- Regions of the report not signed yet.
CREATE PROCEDURE SelectAllUnBlockRegionByReportParameterID(IN ReportParameterID INT)
BEGIN
  SELECT R.ID, R.RegionName, R.RegionCode, R.RegionSort
  FROM ReportsParameterRegion AS RR
  JOIN Region AS R ON R.ID = RR.RegionID
  WHERE RR.ReportParameterID = ReportParameterID
    AND NOT EXISTS (SELECT 1 FROM BlockReportParameter AS X WHERE X.ReportParameterID = RR.ReportParameterID AND X.RegionID = RR.RegionID)
  ORDER BY R.RegionSort;
END //

-- User rights per region (ChangeManagerUser): one row per region; BalanceRegionID is the rights record, NULL without one.
CREATE PROCEDURE SelectUserBalanceCheck(IN UserID INT)
BEGIN
  SELECT R.ID AS RegionID, UserID AS UserID, B.ID AS BalanceRegionID, R.RegionName AS BalanceRegionName,
         R.RegionCode AS BalanceRegionCode, R.RegionSort AS BalanceRegionSort, COALESCE(B.Flag, 0) AS Flag
  FROM Region AS R
  LEFT JOIN UsersBalanceCheck AS B ON B.RegionID = R.ID AND B.UserID = UserID
  WHERE R.ID <> 1
  ORDER BY R.RegionSort;
END //

CREATE PROCEDURE InsertUsersBalanceCheck(IN UserID INT, IN RegionID INT, IN Flag INT)
BEGIN
  INSERT INTO UsersBalanceCheck (UserID, RegionID, Flag) VALUES (UserID, RegionID, COALESCE(Flag, 0));
  SELECT B.ID FROM UsersBalanceCheck AS B WHERE B.ID = LAST_INSERT_ID();
END //

CREATE PROCEDURE UpdateUsersBalanceCheckByID(IN ID INT, IN Flag INT)
BEGIN
  UPDATE UsersBalanceCheck AS B SET B.Flag = COALESCE(Flag, 0) WHERE B.ID = ID;
END //

-- Fact entry (MetricsList.InsertIntoFact): returns the Fact ID (bigint). A row with the same key gets the values
-- and keeps its ID.
CREATE PROCEDURE InsertFactRowWithIDRecord(IN RegionID INT, IN MetricID INT, IN DepartmentID INT, IN ContractorID INT,
  IN MonthID INT, IN YearID INT, IN TypeID INT, IN YearPlan DECIMAL(18,4), IN CumulativePlan DECIMAL(18,4), IN Made DECIMAL(18,4))
BEGIN
  INSERT INTO Fact (RegionID, MetricID, DepartmentID, ContractorID, MonthID, YearID, TypeID, YearPlan, CumulativePlan, Made)
    VALUES (RegionID, MetricID, DepartmentID, ContractorID, MonthID, YearID, TypeID, YearPlan, CumulativePlan, Made)
    ON DUPLICATE KEY UPDATE ID = LAST_INSERT_ID(ID), YearPlan = VALUES(YearPlan),
                            CumulativePlan = VALUES(CumulativePlan), Made = VALUES(Made);
  SELECT F.ID FROM Fact AS F WHERE F.ID = LAST_INSERT_ID();
END //

DELIMITER ;
