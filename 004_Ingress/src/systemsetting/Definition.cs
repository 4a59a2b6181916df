/*
 * Only compile-time string constants for the database panel, with nothing grouping them but their
 * names. Most constants hold their own names and act as keys. The others hold fixed texts:
 * activity names such as "Audit Data" and "Error Log", file-name pieces, a date format and
 * file-dialog filters. Because they are const, they can also be used in switch cases and attribute
 * arguments.
 */
namespace Ingress.systemsetting
{
    /// <summary>
    /// The texts that the database panel (pnlDatabase) names: message keys and error-log names
    /// (their own names as text), the cleaning activities (as GetDBCleaning reads them back), and
    /// the parts of the backup file names and the file dialogs' filters
    /// (what the panel builds those from: a "description|pattern" filter of the files that the backup
    /// writes and the restore reads).
    /// </summary>
    internal static class Definition
    {
        public const string AdtActIngressSetting_Alert_ExecutionTime = "AdtActIngressSetting_Alert_ExecutionTime";
        public const string Bckckcls_DbRStngsTb = "Bckckcls_DbRStngsTb";
        public const string Bckcls_Click_Events = "Bckcls_Click_Events";
        public const string Bckcls_btnChckRs_Clk = "Bckcls_btnChckRs_Clk";
        public const string Bckcls_cpy_DbFle = "Bckcls_cpy_DbFle";
        public const string Buckup = "Buckup";
        /// <summary>
        /// "_" and the two ".mdb" values are file-name pieces, so two constants hold the same
        /// extension. The source text "\\" is a single backslash character, the Windows path
        /// separator.
        /// </summary>
        public const string DBck_CcsVrnsOrm_txtbskm_Txt = "_";
        public const string DBck_Usrctrls_pnlDbs_fho_Txt = ".mdb";
        public const string DBck_Usrctrls_pnlDbs_mHlf_Txt = "\\";
        public const string DBck_Usrctrls_pnlDbs_txtbck_Txt = ".mdb";
        public const string DBkhNWw_DtbaseResorttgbo = "DBkhNWw_DtbaseResorttgbo";
        public const string DBksNw_DEt_NeNk_BtnClk = "DBksNw_DEt_NeNk_BtnClk";
        public const string DBksNw_DEt_Nk_Btn_Crd_Clck = "DBksNw_DEt_Nk_Btn_Crd_Clck";
        public const string DBna_3 = "DBna_3";
        /// <summary>
        /// These hold the cleaning activities' display texts rather than their own names; editing
        /// one changes the text that GetDBCleaning reads back.
        /// </summary>
        public const string DauchAtShnew_AdtDataSetUpps = "Audit Data";
        public const string DbBuckup = "DbBuckup";
        public const string DbShnew_BrncFldr = "DbShnew_BrncFldr";
        public const string DbShnew_Click_Events = "DbShnew_Click_Events";
        public const string DbShnew_Usrctrls_pnlDbs_btnMDF_Click = "DbShnew_Usrctrls_pnlDbs_btnMDF_Click";
        public const string DbShnew_Usrctrls_pnlDbs_btnbrose_Click = "DbShnew_Usrctrls_pnlDbs_btnbrose_Click";
        public const string DbShnew_shwDldlg = "DbShnew_shwDldlg";
        public const string Dbbks_chk_CtNs_CS_Btn_Ckc = "Dbbks_chk_CtNs_CS_Btn_Ckc";
        public const string Dbbks_chk_CtNs_CS_Btn_Click = "Dbbks_chk_CtNs_CS_Btn_Click";
        public const string Dbbks_chk_cns_CSl_Cc = "Dbbks_chk_cns_CSl_Cc";
        public const string Dbckcls_NtAv = "Dbckcls_NtAv";
        public const string Dbok_c_bt_cs_DS_Fil = "Dbok_c_bt_cs_DS_Fil";
        public const string Dbopknew_c_bt_Cs_DS_Btn_Clk = "Dbopknew_c_bt_Cs_DS_Btn_Clk";
        public const string Dbopknew_c_bt_Cs_DS_btnOk = "Dbopknew_c_bt_Cs_DS_btnOk";
        /// <summary>
        /// A .NET custom date format with two-digit day, month and year and no separators, six
        /// characters in all.
        /// </summary>
        public const string Dh_DDMMYY_Format = "ddMMyy";
        public const string Dh_Mdb = "Dh_Mdb";
        /// <summary>
        /// Dh_Zip holds the extension itself, while Dh_Mdb and Dh_Zrp hold their own names.
        /// </summary>
        public const string Dh_Zip = ".zip";
        public const string Dh_Zrp = "Dh_Zrp";
        /// <summary>
        /// Each filter is a description and a pattern list joined by '|', the form that a file
        /// dialog's Filter property takes. The description half is the constant's own name, and ';'
        /// separates the extensions so one entry lists all of its file kinds. The SQL and ArSQL
        /// filters match the same three extensions.
        /// </summary>
        public const string DnshShut_FDl_ArSQL_BKP = "DnshShut_FDl_ArSQL_BKP|*.ingresszip;*.ingress;*.sql";
        public const string DnshShut_FDl_MDF_BKP = "DnshShut_FDl_MDF_BKP|*.mdb;*.zip";
        public const string DnshShut_FDl_SQL_BKP = "DnshShut_FDl_SQL_BKP|*.ingresszip;*.ingress;*.sql";
        public const string DpShm_CsvVls_Dbs_Ccs = "DpShm_CsvVls_Dbs_Ccs";
        public const string DuchAtShnew_AttRecSetUpps = "Attendance Sheet";
        public const string DyCuthAtShnew_DailyCriteriaSetUpps = "Roster Calendar";
        public const string DyCuthAtShnew_DeviceLogSetUpps = "Device Log";
        public const string DyCuthAtShnew_ErrorLogSetUpps = "Error Log";
        public const string LowecBackup = "LowecBackup";
        public const string MyCuthAtShnew_ExecSetUpps = "VMS Log";
        public const string mAtShnew_LogFlErr_btns_Click = "mAtShnew_LogFlErr_btns_Click";
        public const string mAtShnew_MysqlBkpfl = "mAtShnew_MysqlBkpfl";
        public const string mAtShnew_MysqlNoBkpflExists = "mAtShnew_MysqlNoBkpflExists";
        public const string mAtShnew_UpdDbCln = "mAtShnew_UpdDbCln";
        public const string mDbShNew_AlreadyRunning = "mDbShNew_AlreadyRunning";
        public const string mDbShNew_RestoreError = "mDbShNew_RestoreError";
        public const string mDbSh_mysql_Rstr_Msg = "mDbSh_mysql_Rstr_Msg";
        public const string mDbShwNew_Dbs = "mDbShwNew_Dbs";
        public const string mDbShwNew_Snssclt = "mDbShwNew_Snssclt";
    }
}
