/*
 * Checks event rows fetched from the last viewed event id against the event activities whose
 * alerts are switched on, and raises the alert control for each match. It also wraps the reload of
 * the alarm visual map and door data. Enabled activity keys are gathered first, and the last-view
 * and events queries run only when at least one key exists. Any exception during the check is
 * written to the error log rather than thrown.
 */
using AppLib.lib;
using System;
using System.Data;
using System.Linq;

namespace Ingress
{
    public partial class MainWindow
    {
        /// <summary>
        /// Thin entry point that only delegates to GetAlarmVisualMapAndDoor.
        /// </summary>
        private void RefreshAlarmVisualMapAndDoor()
        {
            GetAlarmVisualMapAndDoor();
        }

        /// <summary>An event activity whose alert is switched on (value "1", as the activity settings store it).</summary>
        private static bool EventActivityRowFilter(DataRow dr)
        {
            return dr["value"].ToString() == "1";
        }

        /// <summary>The key of an event activity (its item).</summary>
        private static string EventActivityRowKey(DataRow dr)
        {
            return dr["item"].ToString();
        }

        private void CheckEventActivityAlert()
        {
            try
            {
                string[] activityKeys = new string[0];
                long lastViewId;

                using (DataTable dtActivity = AppLib.Data.Function.EventActivity_Get())
                {
                    activityKeys = dtActivity.AsEnumerable()
                        .Where(EventActivityRowFilter)
                        .Select(EventActivityRowKey)
                        .ToArray();

                    // With no enabled activity nothing can match, so both later queries are
                    // skipped.
                    if (activityKeys.Length == 0)
                    {
                        return;
                    }
                }

                lastViewId = AppLib.Data.Function.EventLastView_GetLastID();

                using (DataTable dtEvents = AppLib.Data.Function.EventServices_Get(lastViewId))
                {
                    // A null or empty events table means there is nothing to check.
                    if (dtEvents == null)
                    {
                        return;
                    }

                    if (dtEvents.Rows.Count == 0)
                    {
                        return;
                    }

                    foreach (DataRow dr in dtEvents.Rows)
                    {
                        // Rows whose flag column converts to 0 are skipped before the key test.
                        if (clsCommon.ToInt(dr[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285348)]) == 0)
                        {
                            continue;
                        }

                        // The key match ignores letter case, so a value differing from an enabled
                        // key only in case still counts.
                        if (!activityKeys.Contains(dr[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285370)].ToString(), StringComparer.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // There is no break here, so this runs once for every matching row in a
                        // pass.
                        ShowEventActivityAlertControl();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the caller carries on.
                clsFuncs.WriteErrorLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285392), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285416), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285456), ex.Message);
            }
        }
    }
}
