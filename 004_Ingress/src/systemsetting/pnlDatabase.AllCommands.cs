/*
 * Builds one schema-update script for the configured database engine and runs it. The script adds
 * three indexes on dbo_Raw and creates three tables, and for MySQL it also changes column types.
 * The script goes to clsCommon.SQLUpdateCommand_Split. Only if that returns true is
 * InsertNewRoster called, and only if that also returns true is an audit-trail row written to
 * dbo_UpdateLog. Any exception is swallowed, so the caller gets no sign of failure.
 */
namespace Ingress.systemsetting {
    public partial class pnlDatabase : System.Windows.Controls.UserControl {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it keeps its own frame in stack
        /// traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RunSQLCommand_ALL() {
            // The empty catch at the end of this try covers script building, execution, roster
            // insertion and the audit write alike; a failure at any step simply ends the method.
            try {
                // SQLCMD starts empty. If Database matches neither case, the empty string is what
                // gets passed to SQLUpdateCommand_Split.
                string SQLCMD = "";
                switch (AppLib.IngressLib.SystemSettings.Database) {
                    case AppLib.DatabaseType.MySQL:
                        // Statements are joined with no separator except their own trailing
                        // semicolon, so every piece must keep its semicolon or it would merge into
                        // the next statement.
                        SQLCMD += "select 1;";
                        // The MySQL indexes use the column Dates, while the SQL Server indexes use
                        // Date. The two engines' dbo_Raw tables must therefore differ in that
                        // column name.
                        SQLCMD += "create index cIX on dbo_Raw(CardNo);";
                        SQLCMD += "create index tcIX on dbo_Raw(DeviceId,CardNo,Dates);";
                        SQLCMD += "create index dvIDX on dbo_Raw(DeviceId,Dates);";
                        // int(11) is MySQL's display-width syntax. Every column except ID is
                        // nullable with DEFAULT NULL.
                        SQLCMD += "create table dbo_CrossedPrivilege (" +
                                                " ID int(11) NOT NULL, " +
                                                "CrossedFrom int(11) DEFAULT NULL, " +
                                                "CrossedTo int(11) DEFAULT NULL, " +
                                                "DeviceGroup int(11) DEFAULT NULL, " +
                                                "COMMENT varchar(45) DEFAULT NULL, " +
                                                "LastEditOp varchar(45) DEFAULT NULL, " +
                                                "LastEditTime datetime DEFAULT NULL, " +
                                                " PRIMARY KEY(ID) " +
                                                ");";
                        // This is a verbatim string, so its line breaks and indentation become
                        // part of the SQL. The COMMENT clause sets a MySQL table comment.
                        SQLCMD += @"CREATE TABLE dbo_InformReceiver (
                                                ID varchar(100) NOT NULL,
                                                InformSubjId int(11) DEFAULT NULL,
                                                InformCardNo varchar(45) DEFAULT NULL,
                                                InformEmail varchar(200) DEFAULT NULL,
                                                COMMENT varchar(45) DEFAULT NULL,
                                                LastEditOp varchar(45) DEFAULT NULL,
                                                LastEditTime datetime DEFAULT NULL,
                                                InformDepId int(11) DEFAULT NULL,
                                                PRIMARY KEY(ID)
                                                ) COMMENT = 'tbl百百百';
";
                        // The flag columns are first created as INTEGER. The ALTER statements
                        // below then retype them, so IsUseGoBackLimit ends up as tinyint(4) and
                        // IsByPassLR as tinyint.
                        SQLCMD += @"CREATE TABLE dbo_LimitSetting(ID int NOT NULL, InformSubjId int DEFAULT NULL, Color varchar(45) DEFAULT NULL, SmallBoundary int DEFAULT NULL, BigBoundary int DEFAULT NULL, IsByPass tinyint DEFAULT NULL, COMMENT varchar(45) DEFAULT NULL, LastEditOp varchar(45) DEFAULT NULL, LastEditTime datetime DEFAULT NULL, IsUseGoBackLimit INTEGER, GoBackLimitTime datetime, IsUseStopWorkingLimit INTEGER, StopWorkingLimitTime datetime, IsByPassLR INTEGER, ExpiredTime datetime, CanInOffWork tinyint, PRIMARY KEY(ID)) ;
";
                        // CHANGE with the same old and new column name only retypes the column.
                        // These ALTERs must come after the CREATE for dbo_LimitSetting. The other
                        // tables altered here (dbo_Device, dbo_ModifyTime, dbo_PassRecord,
                        // dbo_SpecialDateGlobalSetting, dbo_UpdateLog) are not created by this
                        // script and must already exist.
                        SQLCMD +=
                            "ALTER TABLE dbo_Device CHANGE IsIncludedLateExcludedInMonth IsIncludedLateExcludedInMonth tinyint;" +
                            "ALTER TABLE dbo_ModifyTime MODIFY COLUMN BeginDate DATETIME, MODIFY COLUMN EndDate DATETIME;" +
                            "ALTER TABLE dbo_PassRecord MODIFY COLUMN PassDateTime DATETIME;" +
                            "ALTER TABLE dbo_SpecialDateGlobalSetting MODIFY COLUMN BeginDate DATETIME, MODIFY COLUMN EndDate DATETIME;" +
                            "ALTER TABLE dbo_UpdateLog MODIFY COLUMN LogTime DATETIME;" +
                            "ALTER TABLE dbo_LimitSetting CHANGE IsUseGoBackLimit IsUseGoBackLimit tinyint(4);" +
                            "ALTER TABLE dbo_LimitSetting CHANGE GoBackLimitTime GoBackLimitTime datetime;" +
                            "ALTER TABLE dbo_LimitSetting CHANGE IsUseStopWorkingLimit IsUseStopWorkingLimit tinyint(4);" +
                            "ALTER TABLE dbo_LimitSetting CHANGE StopWorkingLimitTime StopWorkingLimitTime datetime;" +
                            "ALTER TABLE dbo_LimitSetting CHANGE IsByPassLR IsByPassLR tinyint;" +
                            "ALTER TABLE dbo_LimitSetting CHANGE ExpiredTime ExpiredTime datetime;" +
                            "ALTER TABLE dbo_LimitSetting CHANGE CanInOffWork CanInOffWork tinyint;";
                        break;

                    case AppLib.DatabaseType.MSSQLServer:
                        // Each of these four strings starts with --, which SQL Server reads as a
                        // line comment running to the next line break.
                        SQLCMD += "--DROP DATABASE IF EXISTS account_db; ";
                        SQLCMD += "--CREATE DATABASE account_db DEFAULT CHARACTER SET utf8 COLLATE utf8_general_ci;";
                        SQLCMD += "--use []; ";
                        SQLCMD += "--DROP TABLE IF EXISTS dbo_ADJ_LogData; ";
                        // The SQL Server branch creates the tables before the indexes, which is
                        // the reverse of the MySQL order. Here Comment and LastEditOp are
                        // varchar(45) columns, as in MySQL.
                        SQLCMD += @"CREATE TABLE dbo_CrossedPrivilege (
                                                ID INT NOT NULL,
                                                CrossedFrom INT NULL,
                                                CrossedTo INT NULL,
                                                DeviceGroup INT NULL,
                                                Comment varchar(45) NULL,
                                                LastEditOp varchar(45) NULL,
                                                LastEditTime datetime NULL,
                                                PRIMARY KEY (ID)
                                                );";
                        // CHAR columns are fixed-length and pad shorter values with trailing
                        // spaces. For example, an ID of 10 characters is stored as 100, unlike the
                        // MySQL varchar(100).
                        SQLCMD += @"CREATE TABLE dbo_InformReceiver (
                                                ID CHAR(100) NOT NULL,
                                                InformSubjId INT NULL,
                                                InformCardNo CHAR(45) NULL,
                                                InformEmail CHAR(200) NULL,
                                                Comment CHAR(45) NULL,
                                                LastEditOp CHAR(45) NULL,
                                                LastEditTime datetime,
                                                InformDepId INT DEFAULT NULL,
                                                PRIMARY KEY (ID)
                                                ) ;";

                        // Here the flags are typed bit, and the table has no ExpiredTime or
                        // CanInOffWork columns. No ALTER statements follow in this branch, so the
                        // two engines end up with different dbo_LimitSetting shapes.
                        SQLCMD += @"CREATE TABLE dbo_LimitSetting(ID int NOT NULL, InformSubjId int, Color varchar(45), SmallBoundary int, BigBoundary int, IsByPass tinyint, Comment varchar(45), LastEditOp varchar(45), LastEditTime datetime, IsUseGoBackLimit bit, GoBackLimitTime datetime, IsUseStopWorkingLimit bit, StopWorkingLimitTime datetime, IsByPassLR bit, PRIMARY KEY (ID)) ;";

                        SQLCMD += "create index cIX on dbo_Raw(CardNo); ";
                        SQLCMD += "create index tcIX on dbo_Raw(DeviceId, CardNo, Date);";
                        SQLCMD += "create index dvIDX on dbo_Raw(DeviceId, Date);";
                        break;
                }
                // Its true/false result is the only success signal this method checks. A false
                // return skips both InsertNewRoster and the audit entry.
                if (AppLib.lib.clsCommon.SQLUpdateCommand_Split(SQLCMD)) {
                    // The audit row is written only when both the script and InsertNewRoster
                    // report success. Its message and category are fixed literal texts.
                    if (InsertNewRoster()) {
                        // The operator name comes from AppLib.IngressLib.SystemSettings.SystemUserName, and the second
                        // argument is element 1 of gWin2.Tag, which must be an object array with
                        // at least two entries.
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.dbo_UpdateLog.ToString(),
                            "遠端資料庫索引調整更新。", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                          ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "",
                          "系統管理");
                    }
                }
            }
            catch { }
        }
    }
}
