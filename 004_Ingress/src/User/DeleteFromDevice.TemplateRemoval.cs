/*
 * Removes a person's fingerprint templates through the ADMS API and reports the outcome in the
 * window's status output. The person's bio template list is fetched once, and when fingerprint
 * removal is requested each entry is deleted according to its version. Version 10 entries are
 * reported one by one, while version 9 entries are summarised in a single message after the loop.
 * Each reported failure adds one to failedCount.
 */
namespace Ingress.User
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Text;
    using AppLib;
    using AppLib.IngressLib;
    using AppLib.lib;
    using System.Windows.Controls;
    using AppLib.Data.api;

    /// <summary>
    /// Interaction logic for DeleteFromDevice.xaml
    /// </summary>
    public partial class DeleteFromDevice : DevExpress.Xpf.Core.DXWindow
    {
        delegate void UpdateStatusCallback(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder);
        public delegate void SetPropertyCallback(DependencyProperty dp, object value);

        /// <summary>
        /// Returns false only when an exception is thrown and logged; failed deletions still return
        /// true and are reported through status messages and failedCount instead.
        /// </summary>
        private async Task<bool> RemoveFingerprintTemplatesAsync(string sUserID, string sPersonId, bool IsChecked_fingerprint, StringBuilder strError)
        {
            // Never reassigned, so it holds true on every path that reaches the final return.
            bool closedWithNoException = true;
            bool isTemplate9Found = false;
            // Starts true so that a single failed version 9 deletion turns it false for the rest
            // of the loop; with no version 9 entries it is never read.
            bool isRemovedFromSee = true;
            try
            {
                //################## DELETE FROM SEE IF CHECKED
                AdmsBioTemplate _AdmsBioTemplate = await ADMSapi.GetPersonBioTemplate(sPersonId);

                // A null result means there is nothing to remove, so no status message is shown.
                if (_AdmsBioTemplate != null)
                {
                    foreach (AdmsTemplateInfo obj in _AdmsBioTemplate.fpList)
                    {
                        string sBioTemplateId = obj.id;

                        // When IsChecked_fingerprint is false the loop still runs but deletes
                        // nothing. The "{0}" placeholder is replaced with sUserID after the
                        // multilingual lookup.
                        if (IsChecked_fingerprint && obj.version == "10")
                        {
                            bool res = await ADMSapi.DeletePersonBioTemplate(sBioTemplateId);

                            if (res)
                                ShowCurrentUpdateStatus(Message.Loaded, clsFuncs.PopulateMultilangual("ManUser {0} successfully removed from finger printers true for FP Template 10.").Replace("{0}", sUserID), false, strError);
                            else
                            {
                                failedCount++;
                                ShowCurrentUpdateStatus(Message.Failed, clsFuncs.PopulateMultilangual("ManUser {0} failed to remove from finger printers for FP Template 10.").Replace("{0}", sUserID), false, strError);
                            }
                        }

                        // Version 9 failures are not reported here; for example, three version 9
                        // entries with one failed deletion give one failure message and one
                        // increment of failedCount.
                        if (IsChecked_fingerprint && obj.version == "9")
                        {
                            isTemplate9Found = true;
                            bool res = await ADMSapi.DeletePersonBioTemplate(sBioTemplateId);
                            if (!res)
                                isRemovedFromSee = false;
                        }
                    }

                    if (isTemplate9Found)
                    {
                        if (isRemovedFromSee)
                            ShowCurrentUpdateStatus(Message.Loaded, clsFuncs.PopulateMultilangual("ManUser {0} successfully removed from finger printers for FP Template 9.").Replace("{0}", sUserID), false, strError);
                        else
                        {
                            failedCount++;
                            ShowCurrentUpdateStatus(Message.Failed, clsFuncs.PopulateMultilangual("ManUser {0} failed to remove from finger printers for FP Template 9.").Replace("{0}", sUserID), false, strError);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // Logs only the exception message, together with the module name and this method's
                // name.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "Error occured", ex.Message);
                return false;
            }
            return closedWithNoException;
        }
    }
}
