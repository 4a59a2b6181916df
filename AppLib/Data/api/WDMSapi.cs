/*
 * Wraps one shared JsonApi instance as a static client for the WDMS server. Each call builds a
 * relative path, with query and path values passed through JsonApi.Q, and sends it with Api.Get,
 * Post, Delete or GetBytes. It then turns the JToken reply into a bool (any non-null reply counts
 * as success), a DataTable via JsonApi.ToTable, or a typed list. The address and token live on
 * that one instance, so LoginAsync must succeed before the other calls. Every call that signs in
 * replaces the session for all callers; only TestingConnectionAsync puts the previous one back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    /// <summary>
    /// The client of the WDMS server, at the address given at sign-in (the WDMS server
    /// setting). Failures return false, an empty table or list, or empty text.
    /// </summary>
    public static class WDMSapi
    {
        /// <summary>
        /// The only holder of BaseUrl and Token. Because it is static, a sign-in from any caller
        /// changes the address and token every other call uses.
        /// </summary>
        private static readonly JsonApi Api = new JsonApi();

        /// <summary>The token of the current sign-in (kept by the program between runs).</summary>
        public static string Token { get { return Api.Token; } set { Api.Token = value ?? string.Empty; } }

        /// <summary>The server address of the current sign-in.</summary>
        public static string WDMSdomainUrl { get { return Api.BaseUrl; } set { Api.BaseUrl = value ?? string.Empty; } }

        /// <summary>
        /// Success means only that the awaited reply is not null; nothing in the reply's content is
        /// checked.
        /// </summary>
        private static async Task<bool> Ok(Task<JToken> call) { return await call.ConfigureAwait(false) != null; }
        /// <summary>
        /// Even a null reply is handed to JsonApi.ToTable, which decides the table returned.
        /// </summary>
        private static async Task<DataTable> Table(Task<JToken> call) { return JsonApi.ToTable(await call.ConfigureAwait(false)); }
        /// <summary>
        /// Every value placed in a path or query string below goes through this first.
        /// </summary>
        private static string Q(string value) { return JsonApi.Q(value); }

        /// <summary>Signs in at the server; keeps its address and the token.</summary>
        public static async Task<bool> LoginAsync(string username, string password, string domainUrl)
        {
            // The new address and an empty token are set before the post, so the login goes to the
            // new server without the old token. A failed sign-in leaves the token empty rather
            // than restoring it.
            Api.BaseUrl = domainUrl ?? string.Empty;
            Api.Token = string.Empty;
            JToken data = await Api.Post("api/login", new { username, password }).ConfigureAwait(false);
            // Any reply that is not a JSON object counts as failure, including null or an array.
            if (!(data is JObject)) return false;
            // A reply without a token field casts to null, which is stored as empty, yet the
            // method still returns true.
            Api.Token = (string)data["token"] ?? string.Empty;
            return true;
        }

        /// <summary>True when the server at <paramref name="domainUrl"/> accepts the sign-in; the current session stays as it was.</summary>
        public static async Task<bool> TestingConnectionAsync(string username, string password, string domainUrl)
        {
            // Both values are saved first because LoginAsync overwrites them even when it fails.
            // They are put back once it returns, whatever its result.
            string keepUrl = Api.BaseUrl, keepToken = Api.Token;
            bool ok = await LoginAsync(username, password, domainUrl).ConfigureAwait(false);
            Api.BaseUrl = keepUrl;
            Api.Token = keepToken;
            return ok;
        }

        /// <summary>
        /// Device and transaction queries return the reply as a table. pageSize is appended as a
        /// plain int, so GetTransaction("7", 50) requests api/transaction?device= plus Q("7") plus
        /// &amp;page_size=50.
        /// </summary>
        public static Task<DataTable> GetAllDevice() { return Table(Api.Get("api/device")); }
        public static Task<DataTable> GetDevice(string serialNo) { return Table(Api.Get("api/device?sn=" + Q(serialNo))); }
        public static Task<DataTable> GetTransaction(string deviceID, int pageSize) { return Table(Api.Get("api/transaction?device=" + Q(deviceID) + "&page_size=" + pageSize)); }
        public static Task<DataTable> GetFalseLogTransaction(string serialNo, int pageSize) { return Table(Api.Get("api/transaction/false?sn=" + Q(serialNo) + "&page_size=" + pageSize)); }
        /// <summary>
        /// Posts the command model as the body; true only means a non-null reply came back.
        /// </summary>
        public static Task<bool> Add_DeviceCommand(WDMS_DeviceCommand_Model command) { return Ok(Api.Post("api/device/command", command)); }

        /// <summary>
        /// Asks for api/user with no filter or page size, so the server's own default paging
        /// applies.
        /// </summary>
        public static Task<DataTable> GetAllUserAsync() { return Table(Api.Get("api/user")); }
        public static Task<DataTable> GetUserInfoAsync(string userID, int pageSize) { return Table(Api.Get("api/user?pin=" + Q(userID) + "&page_size=" + pageSize)); }

        /// <summary>
        /// Sends the same request as GetUserInfoAsync but maps an array reply straight to models.
        /// Any other reply, null included, gives an empty list and never null.
        /// </summary>
        public static async Task<List<WDMS_User_Info_Model>> GetUserInfoAsync_list(string userID, int pageSize)
        {
            JToken data = await Api.Get("api/user?pin=" + Q(userID) + "&page_size=" + pageSize).ConfigureAwait(false);
            return data is JArray array ? array.ToObject<List<WDMS_User_Info_Model>>() : new List<WDMS_User_Info_Model>();
        }

        /// <summary>
        /// The area is passed as text and quoted like the other filters, not parsed as a number.
        /// </summary>
        public static Task<DataTable> GetUserByAreaAsync(string area, int pageSize) { return Table(Api.Get("api/user?area=" + Q(area) + "&page_size=" + pageSize)); }
        public static Task<bool> AddUser(WDMS_User_Create_Model user) { return Ok(Api.Post("api/user", user)); }
        /// <summary>
        /// Updates are sent as a POST to the user's path, with id quoted as a path segment.
        /// </summary>
        public static Task<bool> SetUserInfo(string id, WDMS_User_Update_Model user) { return Ok(Api.Post("api/user/" + Q(id), user)); }
        /// <summary>
        /// Unlike the photo removal below, user, fingerprint and face deletions use an HTTP DELETE
        /// on the item's path.
        /// </summary>
        public static Task<bool> DeleteUser(string id) { return Ok(Api.Delete("api/user/" + Q(id))); }

        /// <summary>
        /// Template queries filter by user and page size in the same way as the user queries.
        /// </summary>
        public static Task<DataTable> GetBioTemplateAsync(string userID, int pageSize) { return Table(Api.Get("api/biotemplate?user=" + Q(userID) + "&page_size=" + pageSize)); }
        public static Task<DataTable> GetFpTemplateAsync(string userID, int pageSize) { return Table(Api.Get("api/fingerprint?user=" + Q(userID) + "&page_size=" + pageSize)); }
        public static Task<DataTable> GetFaceTemplateAsync(string userID, int pageSize) { return Table(Api.Get("api/face?user=" + Q(userID) + "&page_size=" + pageSize)); }
        /// <summary>
        /// Each create posts its model to the matching collection path and reports only whether a
        /// reply came back.
        /// </summary>
        public static Task<bool> AddUserBiotemplate(WDMS_User_BioTemplate_Create_Model template) { return Ok(Api.Post("api/biotemplate", template)); }
        public static Task<bool> AddUserFp(WDMS_User_FP_Create_Model template) { return Ok(Api.Post("api/fingerprint", template)); }
        public static Task<bool> AddUserFace(WDMS_User_Face_Create_Model template) { return Ok(Api.Post("api/face", template)); }
        public static Task<bool> DeleteUserFp(string id) { return Ok(Api.Delete("api/fingerprint/" + Q(id))); }
        public static Task<bool> DeleteUserFace(string id) { return Ok(Api.Delete("api/face/" + Q(id))); }

        /// <summary>
        /// Adding and removing a photo are both POSTs; removal goes to the /delete path with a
        /// model body.
        /// </summary>
        public static Task<bool> AddUserPhoto(WDMS_User_Photo_Model photo) { return Ok(Api.Post("api/user/photo", photo)); }
        public static Task<bool> DeleteUserPhoto(WDMS_User_Photo_Delete_Model photo) { return Ok(Api.Post("api/user/photo/delete", photo)); }

        /// <summary>The photo a device took with a punch, as Base64 text; empty when it cannot be fetched.</summary>
        public static string GetUserAttendancePhoto(string userID, string photoName, string serialNo)
        {
            // Runs synchronously through Api.GetBytes, unlike the other calls. The path is
            // files/capture/, then the quoted serialNo, a slash and the quoted photoName.
            byte[] bytes = Api.GetBytes("files/capture/" + Q(serialNo) + "/" + Q(photoName));
            // A null result gives empty text, and so does an empty byte array, since its Base64
            // form is empty.
            return bytes == null ? string.Empty : Convert.ToBase64String(bytes);
        }

        /// <summary>The photo of a refused punch, as Base64 text; empty when it cannot be fetched.</summary>
        public static string GetFalseAttendancePhoto(string photoPath)
        {
            // photoPath is sent as given, without JsonApi.Q, so the caller must supply a path that
            // is ready to request.
            byte[] bytes = Api.GetBytes(photoPath);
            return bytes == null ? string.Empty : Convert.ToBase64String(bytes);
        }

        /// <summary>The persons with their access rights, signing in with the given account.</summary>
        public static async Task<List<AdmsPerson>> GetPersonAccessRight(string username, string password, string domainUrl)
        {
            // Signs in with the given account and leaves that session in place afterwards. A
            // failed sign-in has already cleared the token before the empty list is returned.
            if (!await LoginAsync(username, password, domainUrl).ConfigureAwait(false)) return new List<AdmsPerson>();
            JToken data = await Api.Get("api/person/accessright").ConfigureAwait(false);
            // Only an array reply is mapped to persons; anything else, null included, gives an
            // empty list.
            return data is JArray array ? array.ToObject<List<AdmsPerson>>() : new List<AdmsPerson>();
        }
    }
}
