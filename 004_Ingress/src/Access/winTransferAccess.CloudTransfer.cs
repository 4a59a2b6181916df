/*
 * Runs the cloud step of an access transfer: when the third option flag is set, it signs in to the
 * ADMS service with the main window's stored credentials and sends the access, user, time and
 * holiday tables. It then restores the window and reports how many items failed.
 */
using AppLib.Data.api;
using AppLib.lib;
using AppLib.model;
using System.Data;
using System.Windows;

namespace Ingress.Access
{
    public partial class winTransferAccess
    {
        async void FTransfer()
        {
            // _BoolList[2] gates the whole cloud step; when it is false, only the closing status
            // and summary run.
            if (_BoolList[2])
            {
                bool success = await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);
                if (success)
                {
                    // The count is added to iFailed rather than assigned, so failures already
                    // counted in that field are kept and reported together.
                    iFailed += await SetAccessLevelsAsync(dTableAccess_User, dTableFP10, dTableTS, dTableTZ, dTableHoliday, sAccessList, sUserList, _BoolList);
                }
                else { this.ShowCurrentUpdateStatus("", StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062658)), clsFuncs.PopulateMultilangual(StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062672))), true); }
            }
            ShowCurrentUpdateStatus("", StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062708)), "", false);
            barProgress.Visibility = Visibility.Hidden;
            IsInteractive = true;
            // A nonzero iFailed selects the failure text, and a placeholder in it is replaced with
            // the count, so 3 failures show "3"; zero selects the success text.
            string sMessage = iFailed > 0
                ? clsFuncs.PopulateMultilangual(StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062778))) + StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062814)) + clsFuncs.PopulateMultilangual(StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062820))).Replace(StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062864)), iFailed.ToString())
                : clsFuncs.PopulateMultilangual(StringDecryptor.GetString(StringEncryptor.DeobfuscateStream(_data, 2062742)));
            MainWindow.ShowMessageBox(sMessage, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
    }
}
