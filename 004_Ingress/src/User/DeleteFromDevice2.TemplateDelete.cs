/*
 * Deletes a person's fingerprint templates through ADMSapi and reports the outcome in the window's
 * status display. The method fetches the person's bio template and walks its fingerprint list,
 * deleting entries whose version matches either of two values. Templates of the first version are
 * reported one by one. Templates of the second version are reported once, as a group. Each failure
 * report also increments the shared _errorCount, and every status line goes through
 * ShowCurrentUpdateStatus with the shared sb builder.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using Jqjn5mRAshI2bvUF4lw;

namespace Ingress.User
{
    public partial class DeleteFromDevice2 : DXWindow
    {
        private delegate void SetValueDelegate(DependencyProperty dp, object value);
        private delegate void ShowStatusDelegate(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder);

        /// <summary>
        /// Returns false only when an exception is caught. A null template or a false
        /// IsChecked_fingerprint still returns true, and in the latter case nothing is deleted.
        /// </summary>
        private async Task<bool> DeleteFingerprintTemplatesAsync(string sUserID, string sPersonId, bool IsChecked_fingerprint)
        {
            // Both flags feed the single grouped report after the loop; allGroupedDeleted starts
            // true so that any one failure turns it false.
            bool foundGroupedTemplate = false;
            bool allGroupedDeleted = true;
            try
            {
                AdmsBioTemplate bioTemplate = await ADMSapi.GetPersonBioTemplate(sPersonId);
                if (bioTemplate == null)
                {
                    return true;
                }
                foreach (AdmsTemplateInfo current in bioTemplate.fpList)
                {
                    string templateId = current.id;
                    // Each template of this version gets its own status line, and each failed
                    // delete adds one to _errorCount.
                    if (IsChecked_fingerprint && current.version == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976792))
                    {
                        if (await ADMSapi.DeletePersonBioTemplate(templateId))
                        {
                            ShowCurrentUpdateStatus(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976800), clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976814)).Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976866), sUserID), false, sb);
                        }
                        else
                        {
                            _errorCount++;
                            ShowCurrentUpdateStatus(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976874), clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976888)).Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976938), sUserID), false, sb);
                        }
                    }
                    // For example, three such templates with one failed delete give a single error
                    // line and add only one to _errorCount.
                    if (IsChecked_fingerprint && current.version == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976946))
                    {
                        foundGroupedTemplate = true;
                        if (!(await ADMSapi.DeletePersonBioTemplate(templateId)))
                        {
                            allGroupedDeleted = false;
                        }
                    }
                }
                // If no template of the grouped version was seen, no grouped status line is shown.
                if (foundGroupedTemplate)
                {
                    if (allGroupedDeleted)
                    {
                        ShowCurrentUpdateStatus(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976954), clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1976968)).Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1977014), sUserID), false, sb);
                    }
                    else
                    {
                        _errorCount++;
                        ShowCurrentUpdateStatus(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1977022), clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1977036)).Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1977080), sUserID), false, sb);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1977088), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1977184), ex.Message);
                // The exception message goes to the error log rather than to the status display.
                return false;
            }
            return true;
        }
    }
}
