/*
 * Helpers for the main window's tree and branding: they read a user's photo and department, turn a
 * Base64 watermark into an image, encrypt and decrypt strings, check tree names for duplicates and
 * set the window icon. Each tree item's Tag is an array read by position: 0 holds the object's ID,
 * 1 its display name, 2 its parent or group key, 3 its designation kind, and, on the selected zone
 * node, 4 its zone kind. Most methods catch every exception and return a fallback. Only Encrypt
 * and Decrypt let errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using System.Text;
using AppLib.lib;
using AppLib.Data;
using System.Collections;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Remoting.Messaging;
using System.Media;

namespace Ingress
{
    internal partial class MainWindow_Events
    {
        #region Methods

        /// <summary>
        /// Fills the two ref strings from the first row returned for iID. If there are no rows or
        /// any error occurs, both keep the values the caller passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetUserPhotoAndCompany(string iID, ref string sPicture, ref string sDepartment)
        {
            try
            {
                using (DataTable dtUserInfo = clsFuncs.GetUserPhotoAndDepartmentByUserID(iID))
                {
                    if (dtUserInfo.Rows.Count > 0)
                    {
                        // A photo is only passed on for an Active user with a non-blank Photo.
                        // Otherwise sPicture is set to empty, so an earlier value is never left in
                        // place.
                        if (dtUserInfo.Rows[0]["Status"].ToString() == "Active" && dtUserInfo.Rows[0]["Photo"].ToString().Trim() != "")
                        {
                            sPicture = dtUserInfo.Rows[0]["Photo"].ToString().Trim();
                        }
                        else
                        {
                            sPicture = string.Empty;
                        }

                        // The department is set whatever the status is, so an inactive user still
                        // gets a department but no photo.
                        sDepartment = dtUserInfo.Rows[0]["DepartmentName"].ToString().Trim();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when there are no rows, when the Watermark column is blank, or when
        /// decoding fails, for example on text that is not valid Base64.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapImage GetCompanyWatermark()
        {
            try
            {
                using (DataTable dtG = clsFuncs.GetSystemCompanyWatermark())
                {
                    if (dtG.Rows.Count > 0)
                    {
                        if (dtG.Rows[0]["Watermark"].ToString().Trim() != "")
                        {
                            // The column holds the image as Base64 text, which is decoded to raw
                            // bytes before the image is built.
                            byte[] binaryData = Convert.FromBase64String(dtG.Rows[0]["Watermark"].ToString().Trim());
                            System.IO.MemoryStream Memory = new System.IO.MemoryStream();
                            Memory.Write(binaryData, 0, binaryData.Length);
                            // The stream is rewound to 0 after writing. Otherwise BitmapImage
                            // would start reading at the end and find no data.
                            Memory.Position = 0;

                            BitmapImage Image = new BitmapImage();
                            Image.BeginInit();
                            Image.StreamSource = Memory;
                            Image.EndInit();

                            return Image;
                        }
                    }
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reverses Encrypt: Base64 text, then Rijndael decryption, then UTF-16 text. Key and IV
        /// must be derived from the same password and salt values, and in the same order, as in
        /// Encrypt, or the output is garbage or a CryptographicException is thrown. Errors are not
        /// caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Decrypt(string decryptString)
        {
            using (RijndaelManaged RijndaelCipher = new RijndaelManaged())
            {
                byte[] encryptedData = Convert.FromBase64String(decryptString);
                using (PasswordDeriveBytes secretKey = new PasswordDeriveBytes(jWQ1yUy6Eym, Uuk1yNUcuRi))
                {
                    // PasswordDeriveBytes gives a continuous byte stream, so the first
                    // GetBytes(32) becomes the key and the next GetBytes(16) becomes the IV.
                    // Swapping these two calls would change both values.
                    using (ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(secretKey.GetBytes(32), secretKey.GetBytes(16)))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(encryptedData))
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read))
                            {
                                // Padded ciphertext is never shorter than its plaintext, so a
                                // buffer the size of the encrypted data is large enough.
                                // DecryptedCount trims it to the bytes actually returned.
                                byte[] plainText = new byte[encryptedData.Length];
                                int DecryptedCount = cryptoStream.Read(plainText, 0, plainText.Length);
                                // Encoding.Unicode is UTF-16LE, which matches what Encrypt writes.
                                return Encoding.Unicode.GetString(plainText, 0, DecryptedCount);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns text into UTF-16 bytes, encrypts them with a key and IV derived from jWQ1yUy6Eym
        /// and Uuk1yNUcuRi (used as password and salt), and returns Base64. For example, "ab"
        /// becomes 4 bytes and, once padded, one 16-byte block, which gives 24 Base64 characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Encrypt(string plainText)
        {
            using (RijndaelManaged RijndaelCipher = new RijndaelManaged())
            {
                byte[] plainTextBytes = Encoding.Unicode.GetBytes(plainText);
                using (PasswordDeriveBytes secretKey = new PasswordDeriveBytes(jWQ1yUy6Eym, Uuk1yNUcuRi))
                {
                    using (ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(secretKey.GetBytes(32), secretKey.GetBytes(16)))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // FlushFinalBlock writes the padded last block. Without it,
                                // memoryStream would be missing the tail and Decrypt would fail.
                                cryptoStream.FlushFinalBlock();
                                return Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when sName would clash, either with a sibling node of the same kind or with
        /// an existing database record of that kind. On any exception it also returns true, so a
        /// failed check blocks the name rather than allowing it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ItemIsExist(TreeViewItem e, string sName)
        {
            try
            {
                // If e's parent is not a TreeViewItem (for example a top-level node in a
                // TreeView), this cast throws and the catch returns true.
                TreeViewItem treeView = (TreeViewItem)e.Parent;
                foreach (TreeViewItem item in treeView.Items)
                {
                    string sSubName = ((Array)item.Tag).GetValue(1).ToString();
                    // Only siblings with the same designation kind at index 3 count, and e itself
                    // is skipped so an unchanged name does not match itself.
                    if (((Array)item.Tag).GetValue(3).ToString() == ((Array)e.Tag).GetValue(3).ToString())
                        if (sSubName == sName && item != e)
                            return true;
                }

                // The sibling check only covers nodes that are loaded. The switch below also asks
                // the database for a record of the same kind with this name.
                int iObjectDesignationID = 0;
                int iDuplicatedID = 0;
                string sObjDesignation = ((Array)e.Tag).GetValue(3).ToString();

                switch (sObjDesignation)
                {
                    case clsVariable.sObjDesignation_CCTV:
                    case clsVariable.sObjDesignation_Camera:
                    case clsVariable.sObjDesignation_Monitor:
                        {
                            //Check duplicate device.
                            iDuplicatedID = clsCommon.ToInt(clsFuncs.GetDeviceIdByDeviceName(sName));
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_DoorGroup:
                        {
                            //Check duplicate door group.
                            iDuplicatedID = clsFuncs.GetDoorGroupIdByDoorGroupNameAndParentID(sName, ((Array)e.Tag).GetValue(2).ToString());
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_Door:
                        {
                            //Check duplicate door.
                            iDuplicatedID = clsFuncs.GetDoorIDByDoorNameAndGroup(sName, ((Array)e.Tag).GetValue(2).ToString());
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_Timezone:
                        {
                            //Check duplicate timezone.
                            iDuplicatedID = clsFuncs.GetDoorTimezoneIDByName(sName);
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_Holiday:
                        {
                            //Check duplicate timezone.
                            iDuplicatedID = clsFuncs.GetDoorTimezoneIDByName(sName);
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_AccessRuleDoorGroup:
                        {
                            //Check duplicate door.
                            iDuplicatedID = clsFuncs.GetDoorIDByDoorNameAndGroup(sName, ((Array)e.Tag).GetValue(2).ToString());
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_Zone:
                        {
                            //Check duplicate zone.
                            string sZoneKind = ((Array)MainWindow.selectedNode.Tag).GetValue(4).ToString();
                            // The zone kind is read from MainWindow.selectedNode, not from e, and
                            // picks which zone category the name lookup is limited to. An
                            // unrecognised kind searches without a category.
                            if (sZoneKind == AlarmSKD.clsVariable.sBtnScheduledZone)
                            {
                                iDuplicatedID = clsFuncs.GetZoneIDByZoneName(sName, "Ingress:LNGString:SKD_ScheduledZone");
                            }
                            else if (sZoneKind == AlarmSKD.clsVariable.sBtnResourceZone)
                            {
                                iDuplicatedID = clsFuncs.GetZoneIDByZoneName(sName, "Ingress:LNGString:SKD_ResourceZone");
                            }
                            else if (sZoneKind == AlarmSKD.clsVariable.sBtnSchedulingZone)
                            {
                                iDuplicatedID = clsFuncs.GetZoneIDByZoneName(sName, "Ingress:LNGString:SKD_SchedulingZone");
                            }
                            else if (sZoneKind == AlarmSKD.clsVariable.sBtnOutputZone)
                            {
                                iDuplicatedID = clsFuncs.GetZoneIDByZoneName(sName, "Ingress:LNGString:SKD_OutputZone");
                            }
                            else
                            {
                                iDuplicatedID = clsFuncs.GetZoneIDByZoneName(sName);
                            }

                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_MulticardCombination:
                        {
                            //Check duplicate multicard combination.
                            iDuplicatedID = clsFuncs.GetMulticardCombinationGroupIDByName(sName);
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_MulticardUserGroup:
                        {
                            //Check duplicate multicard user group.
                            iDuplicatedID = clsFuncs.GetMulticardUserGroupIDByName(sName);
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_Camera_Group:
                        {
                            //Check duplicate zone.
                            iDuplicatedID = clsFuncs.GetZoneIDByZoneName(sName);
                            // Camera groups have no own ID to compare. With -1, a lookup result of
                            // -1 is treated as not a duplicate by the first test below.
                            iObjectDesignationID = -1;

                            break;
                        }
                    case clsVariable.sObjDesignation_Visual_Map:
                        {
                            //Check duplicate visual map.
                            iDuplicatedID = clsFuncs.GetVisualMapIDByName(sName);
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    case clsVariable.sObjDesignation_Device_Group:
                        {
                            //Check duplicate device group.
                            iDuplicatedID = AppLib.Data.Function.GetDeviceGroupIdByDeviceGroupName(sName);
                            iObjectDesignationID = clsCommon.ToInt(((Array)e.Tag).GetValue(0).ToString());

                            break;
                        }
                    default:
                        {
                            // -99 and -100 never match each other and are neither 0 nor -1, so an
                            // unknown designation kind always returns true.
                            iDuplicatedID = -99;
                            iObjectDesignationID = -100;
                            break;
                        }
                }

                // If the record found is the node itself, as when an item is renamed to its
                // current name, it is not a duplicate.
                if (iObjectDesignationID == iDuplicatedID)
                    return false;

                // A result of 0 or -1 means no record with that name was found. Any other ID
                // belongs to a different object, so the name is taken.
                if (iDuplicatedID == 0 || iDuplicatedID == -1)
                    return false;
                else
                    return true;

            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Sets the icon from the embedded resource first, then calls SetMainIconStream on the same
        /// window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetMainIcon(DevExpress.Xpf.Core.DXWindow sender)
        {
            SetMainIconByResource(sender);
            SetMainIconStream(sender);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetMainIconByResource(DevExpress.Xpf.Core.DXWindow sender)
        {
            try
            {
                // The pack URI points to MainIcon.ico inside the Ingress assembly. The first
                // decoded frame becomes the icon, and if loading fails the window keeps its
                // current icon.
                IconBitmapDecoder logo = new IconBitmapDecoder(new Uri("pack://application:,,,/Ingress;Component//Icons/MainIcon.ico", UriKind.RelativeOrAbsolute), BitmapCreateOptions.None, BitmapCacheOption.Default);
                sender.Icon = logo.Frames[0];
            }
            catch (Exception) { }
        }

        #endregion

        #region Sorter

        /// <summary>
        /// Sorts tree items by the display name at Tag index 1, using culture-aware string
        /// comparison.
        /// </summary>
        private class ItemComparer : IComparer<object>
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Compare(object x, object y)
            {
                // A null on either side counts as equal, so nulls are not moved relative to the
                // other items.
                if (x == null || y == null)
                    return 0;

                TreeViewItem tviA = x as TreeViewItem;
                TreeViewItem tviB = y as TreeViewItem;

                return string.Compare(((Array)tviA.Tag).GetValue(1).ToString(), ((Array)tviB.Tag).GetValue(1).ToString());
            }
        }

        #endregion
    }
}
