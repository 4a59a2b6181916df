/*
 * Wraps a camera service's HTTP JSON API in static methods. A successful login stores a session
 * token, and every query method appends that token to its request URL, so a login must succeed
 * before cameras, photos or settings can be read. Each call builds a GET URL and fetches it
 * through GetModel, which returns a model object or a blank one. Most calls also record the
 * service's message for GetLastMessage. All state lives in static fields shared by every caller.
 */
using AppLib.core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;

namespace Ingress
{
    public class EpiCamera
    {
        /// <summary>
        /// Session token from the last successful Login or ReLogin. It stays empty until one
        /// succeeds and is appended unchanged to every query URL.
        /// </summary>
        static string _token;
        /// <summary>
        /// Most recent message text from the service. Most calls overwrite it, and GetLastMessage
        /// reads it.
        /// </summary>
        static string _message;
        /// <summary>
        /// Set by a successful login and cleared by a failed login or a confirmed logout. Login and
        /// Logout check it to skip network calls.
        /// </summary>
        static bool _isLoggedIn;
        /// <summary>
        /// api base
        /// </summary>
        static string _api_base;

        static EpiCamera()
        {
            _token = string.Empty;
            _message = string.Empty;
            _isLoggedIn = false;

            _api_base = "http://camera-portal.example/apiV8/";
        }


        /// <summary>
        /// login and fill token
        /// </summary>
        /// <returns></returns>
        public static bool Login()
        {
            // Once a login has succeeded, this returns true without contacting the service, so a
            // stale token is not refreshed here.
            if (_isLoggedIn && (_message != "no User!" || _message != "no password!"))
                return true;

            // Credentials come from MainWindow.cameraSettings. The password passes through
            // FTEncryption.MD5_Hash before it goes into the query, and force=1 is always sent.
            string URL = _api_base + "users/login?username=" + MainWindow.cameraSettings.EpiCamera_Username + "&password=" + FTEncryption.MD5_Hash(MainWindow.cameraSettings.EpiCamera_Password) + "&force=1";
            EpicLogin oEpicLogin = GetModel<EpicLogin>(URL);
            // Success is reported as the text of logged, matched ignoring case.
            if (oEpicLogin.logged.Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                _isLoggedIn = true;
                _token = oEpicLogin.token;
                return true;
            }
            else
            {
                // A rejected login clears the flag and keeps the service's reason, but the old
                // _token value is left in place.
                _isLoggedIn = false;
                _message = oEpicLogin.message;
                return false;
            }
        }


        /// <summary>
        /// 自動重新 login
        /// </summary>
        /// <returns></returns>
        public static bool ReLogin()
        {
            // Sends the same request as Login plus autologin=1. It never short-circuits on an
            // existing session, so it always fetches a new token.
            string URL = _api_base + "users/login?username=" + MainWindow.cameraSettings.EpiCamera_Username + "&password=" + FTEncryption.MD5_Hash(MainWindow.cameraSettings.EpiCamera_Password) + "&force=1&autologin=1";
            EpicLogin oEpicLogin = GetModel<EpicLogin>(URL);
            if (oEpicLogin.logged.Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                _isLoggedIn = true;
                _token = oEpicLogin.token;
                return true;
            }
            else
            {
                _isLoggedIn = false;
                _message = oEpicLogin.message;
                return false;
            }
        }


        /// <summary>
        /// 只是用來測試 EpiCamera 是否合格登入
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool TestConnection(string username, string password)
        {
            // Uses the given credentials instead of the stored settings and changes no static
            // state, so the current session is left alone.
            string URL = _api_base + "users/login?username=" + username + "&password=" + FTEncryption.MD5_Hash(password) + "&force=1";
            EpicLogin oEpicLogin = GetModel<EpicLogin>(URL);
            if (oEpicLogin.logged.Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                // Ends the test session at once with its own token, and the logout reply is
                // ignored.
                GetModel<EpicLogout>(_api_base + "users/logout?token=" + oEpicLogin.token);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 查詢指定的 ipcam (by areaid)
        /// </summary>
        /// <param name="cameraID"></param>
        /// <returns></returns>
        public static EpicCameraInfo GetCameraInfo(string cameraID)
        {
            // Filters by areaid using the cameraID argument. Only the first returned entry is
            // used.
            string URL = _api_base + "camera/SELECT_SYNC?token=" + _token + "&areaid=" + cameraID;
            EpicListCamera oEpicListCamera = GetModel<EpicListCamera>(URL);
            _message = oEpicListCamera.message;
            List<EpicCameraInfo> data = oEpicListCamera.data;
            // A null or empty list yields null, so callers must check the result.
            if (data != null && data.Count > 0)
                return data[0];
            return null;
        }


        /// <summary>
        /// the available cameras for current token
        /// </summary>
        /// <returns></returns>
        public static List<EpicCameraInfo> GetCameraList()
        {
            // Returns the list as deserialized, which is null when the request fails or the reply
            // has no data.
            string URL = _api_base + "camera/LIST?token=" + _token;
            EpicListCamera oEpicListCamera = GetModel<EpicListCamera>(URL);
            _message = oEpicListCamera.message;
            return oEpicListCamera.data;
        }



        /// <summary>
        /// latest photo of the cameraID
        /// </summary>
        /// <param name="cameraID"></param>
        /// <returns></returns>
        public static string GetLastedPhotoOfCamera(string cameraID)
        {
            // Calls the same ALIST endpoint as GetPhotosList but without a date range, and takes
            // the first entry as the latest photo.
            string URL = _api_base + "camera/ALIST?token=" + _token + "&cameraid=" + cameraID;
            EpicPhoto oEpicPhoto = GetModel<EpicPhoto>(URL);
            _message = oEpicPhoto.message;
            List<EpicPhotoURL> data = oEpicPhoto.data;
            // With no entries, an empty string is returned rather than null.
            if (data != null && data.Count > 0)
                return data[0].photo;
            _message = oEpicPhoto.message;
            return string.Empty;
        }


        /// <summary>
        /// 指定部攝影機 & 時間範圍 搜尋紀錄
        /// </summary>
        /// <param name="cameraID"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static List<EpicPhotoURL> GetPhotosList(string cameraID, string startDate, string endDate)
        {
            // startDate and endDate are inserted as given, so their format must match what the
            // service expects.
            string URL = _api_base + "camera/ALIST?token=" + _token + "&cameraid=" + cameraID + "&startdate=" + startDate + "&enddate=" + endDate;
            EpicPhoto oEpicPhoto = GetModel<EpicPhoto>(URL);
            _message = oEpicPhoto.message;
            return oEpicPhoto.data;
        }


        /// <summary>
        /// 讀取系統的相關設定：包括 ALERT 是否打開，email
        /// </summary>
        /// <returns></returns>
        public static EpicSettingInfo GetEpiCameraSetting()
        {
            // As in GetCameraInfo, only the first entry is returned, and null means none came
            // back.
            string URL = _api_base + "system/SELECT_SYNC?token=" + _token;
            EpicSetting oEpicSetting = GetModel<EpicSetting>(URL);
            _message = oEpicSetting.message;
            List<EpicSettingInfo> data = oEpicSetting.data;
            if (data != null && data.Count > 0)
            {
                return data[0];
            }
            return null;
        }



        /// <summary>
        /// 退登
        /// </summary>
        /// <returns></returns>
        public static bool Logout()
        {
            // With no recorded login, this reports success without sending a request.
            if (!_isLoggedIn) return true;
            string URL = _api_base + "users/logout?token=" + _token;
            EpicLogout oEpicLogout = GetModel<EpicLogout>(URL);
            _message = oEpicLogout.message;
            // The flag is cleared only when the reply is exactly the service's logged-out text.
            // Any other reply keeps the session marked as logged in and returns false.
            if (_message.Equals("已登出", StringComparison.InvariantCulture))
            {
                _isLoggedIn = false;
                return true;
            }
            return false;
        }



        // Http 請求
        static T GetModel<T>(string URL) where T : new()
        {
            using (WebClient wc = new WebClient())
            {
                string response = string.Empty;
                try
                {
                    // Any exception from the download is swallowed and leaves response empty.
                    response = wc.DownloadString(URL);
                }
                catch (Exception) { }
                // A non-empty body is deserialized with Json.NET. An empty body or failed download
                // yields new T() with default properties, which is why T needs a parameterless
                // constructor.
                return !string.IsNullOrEmpty(response) ? JsonConvert.DeserializeObject<T>(response) : new T();
            }

        }


        /// <summary>
        /// latest message returned by the service
        /// </summary>
        /// <returns></returns>
        public static string GetLastMessage()
        {
            // Reflects only the most recent call that set the message.
            return _message;
        }

    }
}
