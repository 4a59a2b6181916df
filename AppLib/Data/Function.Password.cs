using System;
using System.Data;
using System.Linq;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The password expiry setting: the number of days a system user's password lasts ("0": it never expires).</summary>
        public static string IsSystemSettingPasswordPolicyEnabled()
        {
            string days = clsFuncs.GetSystemSettingsValue(clsConst.SystemSettingKey.PasswordExpiryDays);
            return string.IsNullOrEmpty(days) ? "0" : days;
        }

        /// <summary>
        /// True when the system user's password was last changed more than <paramref name="expiryDays"/>
        /// days ago (a password never changed counts as expired); false when the days are no
        /// positive number.
        /// </summary>
        public static bool IsSystemUserPasswordExpired(string systemUserID, string expiryDays)
        {
            if (!int.TryParse(expiryDays, out int days) || days <= 0) return false;
            string updatedOn = clsCommon.SQLGetSingleRecord("SELECT PasswordUpdatedOn FROM systemuser WHERE SystemUserID = @id", P("@id", clsCommon.ToInt(systemUserID)));
            if (!DateTime.TryParse(updatedOn, out DateTime changed)) return true;
            return changed.AddDays(days) < DateTime.Now;
        }

        /// <summary>True when the (hashed) password is one of the system user's last <paramref name="lastCount"/> passwords.</summary>
        public static bool IsPasswordReuse(string systemUserID, string passwordHash, int lastCount)
        {
            using (DataTable dt = clsCommon.SQLDataTable(
                "SELECT Password FROM systemuserpasswordhistory WHERE SystemUserID = @id ORDER BY CreatedOn DESC, id DESC",
                P("@id", clsCommon.ToInt(systemUserID))))
            {
                return dt.Rows.Cast<DataRow>().Take(lastCount).Any(r => r["Password"].ToString() == passwordHash);
            }
        }

        /// <summary>True when the password holds at least one letter and one digit.</summary>
        public static bool IsPasswordContainsAlphanumeric(string password)
        {
            return !string.IsNullOrEmpty(password) && password.Any(char.IsLetter) && password.Any(char.IsDigit);
        }

        /// <summary>Records a (hashed) password of a system user in the password history.</summary>
        public static bool AddPasswordHistory(string systemUserID, string passwordHash)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemuserpasswordhistory (SystemUserID, Password, CreatedOn) VALUES (@id, @pwd, @now)",
                P("@id", clsCommon.ToInt(systemUserID), "@pwd", passwordHash, "@now", DateTime.Now));
        }

        /// <summary>Records when the system user's password was changed (now), or clears it when passwords do not expire.</summary>
        public static bool UpdateSystemUserPasswordUpdateOn(string systemUserID, bool isExpiryEnabled)
        {
            return clsCommon.SQLUpdateCommand("UPDATE systemuser SET PasswordUpdatedOn = @on WHERE SystemUserID = @id",
                P("@on", isExpiryEnabled ? (object)DateTime.Now : null, "@id", clsCommon.ToInt(systemUserID)));
        }

        /// <summary>Clears the device password of a user.</summary>
        public static bool ResetUserPassword(string userID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET Password = '' WHERE UserID = @id", P("@id", userID));
        }
    }
}
