using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The terminal transactions of the period made with a card number (No, CardNum, CallerName,
        /// DeviceSerialNo, TimeClock), with ValidCardNum "True" when a user holds that card.
        /// </summary>
        public static DataTable User_GetTransactionLog_UnregisterCardNo(DateTime dtFrom, DateTime dtTo)
        {
            return clsCommon.SQLDataTable("SELECT t.id AS i, t.cardno AS CardNum, t.userid AS CallerName, t.serialno AS DeviceSerialNo, t.logtime AS TimeClock, " +
                "CASE WHEN EXISTS (SELECT 1 FROM users u WHERE u.CardNo = t.cardno) THEN 'True' ELSE 'False' END AS ValidCardNum " +
                "FROM devicetransactionlog t WHERE t.cardno IS NOT NULL AND t.cardno <> '' AND t.logtime BETWEEN @from AND @to ORDER BY t.logtime",
                P("@from", dtFrom, "@to", dtTo));
        }
    }
}
