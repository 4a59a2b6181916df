/*
 * Reads one scheduler row, finds its users and its terminals through Function, then opens a
 * connection to each terminal in turn, applies the action to every user and closes the connection.
 * SetStamp writes the start and execute times back into the same userscheduler row, keyed by
 * iUserSchedulerID. The returned flag and the execute stamp both come from the single bAllDone
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;
using AppLib.model;
using zkemkeeper;

namespace AppLib.Data
{
    /// <summary>
    /// Runs one user scheduler task: uploads the chosen users' details to (iAction 0) or deletes
    /// them from (iAction 1) each chosen terminal. CommandStart is stamped when it starts and
    /// CommandExecute only when every terminal was done, so a task that could not reach a
    /// terminal stays started-but-not-executed (shown as Failed).
    /// </summary>
    public class UserSchedulerFunction
    {
        public bool ExecuteUserScheduler(DataRow row)
        {
            // The ID is read and the start stamp written before any lookup, so even a run that
            // throws at once is recorded as started.
            int iID = clsCommon.ToInt(row["iUserSchedulerID"]);
            SetStamp(iID, "CommandStart");
            bool bAllDone = true;
            try
            {
                // A non-blank department list wins: OptUser is then ignored and the users are
                // looked up by department.
                bool isUserIDs = string.IsNullOrWhiteSpace(row["OptDepartment"].ToString());
                using (DataTable dtUsers = Function.GetUserNameByMultipleUserDeptID(isUserIDs ? row["OptUser"].ToString() : row["OptDepartment"].ToString(), isUserIDs, false))
                using (DataTable dtDevices = Function.GetDeviceNameByMultipleSerialNo(row["OptDevice"].ToString()))
                {
                    // A terminal that cannot be reached clears bAllDone, but the remaining
                    // terminals are still processed.
                    foreach (DataRow device in dtDevices.Rows)
                    {
                        DeviceInfo objDevice = clsFuncs.GetDeviceInfo(clsCommon.ToInt(device["DeviceID"]));
                        // Each terminal gets its own new SDK object.
                        CZKEMClass axCZKEM = new CZKEMClass();
                        if (!clsFuncs.ConnectDevice(axCZKEM, objDevice))
                        {
                            bAllDone = false;
                            continue;
                        }
                        // A machine number of 0 is sent as 1.
                        int iMachineNo = objDevice.MachineNo == 0 ? 1 : objDevice.MachineNo;
                        foreach (DataRow user in dtUsers.Rows)
                        {
                            string sUserID = user["UserID"].ToString();
                            // Only iAction 0 uploads, sending the name with an empty password,
                            // privilege 0 and the enabled flag; any other value deletes.
                            bool bDone = clsCommon.ToInt(row["iAction"]) == 0
                                ? axCZKEM.SSR_SetUserInfo(iMachineNo, sUserID, user["Username"].ToString(), string.Empty, 0, true)
                                : axCZKEM.SSR_DeleteEnrollData(iMachineNo, sUserID, 12);
                            // One failed user clears the result without stopping the loop; with
                            // three users where the second fails, all three are tried and the run
                            // returns false.
                            bAllDone &= bDone;
                        }
                        axCZKEM.RefreshData(iMachineNo);
                        axCZKEM.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the user or device lookups, counts as a failed
                // run and is written to the error log.
                bAllDone = false;
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "UserSchedulerFunction", "ExecuteUserScheduler", ex.ToString());
            }
            if (bAllDone)
                SetStamp(iID, "CommandExecute");
            return bAllDone;
        }

        /// <summary>
        /// The column name is joined into the SQL text, so it must be one of the two literal column
        /// names passed in this class; the time is local, formatted as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        private static void SetStamp(int iID, string sColumn)
        {
            clsCommon.SQLUpdateCommand("UPDATE userscheduler SET " + sColumn + " = @now WHERE iUserSchedulerID = @id",
                new Dictionary<string, object> { { "@now", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "@id", iID } });
        }
    }
}
