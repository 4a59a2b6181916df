/*
 * Wraps one shared JsonApi instance, so every call to the cloud server uses the address, token and
 * API key held there after LoginAsync has set them. Each endpoint method builds a path, sends it
 * through Get, Post or Delete, and hands the raw JSON answer to a small adapter: Ok for success
 * flags, One for a single object, Many for lists and NewId for created IDs. The model classes in
 * this namespace are the shapes those adapters convert to, or that Post sends. Most methods return
 * tasks; GetTransaction, GetTransactionPhoto, SaveTemplateV2 and GetPhoto block until the answer
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using AppLib.Data.model;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    /// <summary>
    /// The client of the ADMS cloud server, at the address given at sign-in (the ADMS server
    /// setting). Failures return false, null, an empty list or an empty ID, and leave
    /// "code;message" in <see cref="LastError"/>.
    /// </summary>
    public static class ADMSapi
    {
        /// <summary>
        /// This is the single connection state for the whole process: every method reads and writes
        /// BaseUrl, Token, ApiKey and LastError on this one instance, so a sign-in changes where
        /// all later calls go.
        /// </summary>
        private static readonly JsonApi Api = new JsonApi();

        /// <summary>
        /// LoginAsync sets this only when the sign-in answer carries a companyId; otherwise the
        /// previous value stays. SaveTemplateV2 sends it with each template.
        /// </summary>
        public static string CompanyId = string.Empty;
        /// <summary>
        /// Assigning null stores an empty string instead.
        /// </summary>
        public static string ApiKey { get { return Api.ApiKey; } set { Api.ApiKey = value ?? string.Empty; } }
        public static string LastError { get { return Api.LastError; } }
        public static string Wdms_UserId = string.Empty;
        /// <summary>
        /// True after a sign-in whose answer was a JSON object; TestingServer puts back the value
        /// it found.
        /// </summary>
        public static bool Connected = false;

        /// <summary>
        /// The three verbs pass straight through to the shared instance, and the adapters below
        /// await the task they return.
        /// </summary>
        private static Task<JToken> Get(string path) { return Api.Get(path); }
        private static Task<JToken> Post(string path, object body) { return Api.Post(path, body); }
        private static Task<JToken> Delete(string path) { return Api.Delete(path); }

        /// <summary>
        /// Only a missing answer (a C# null) counts as failure; any token, even an empty object or
        /// a JSON null value, counts as success.
        /// </summary>
        private static async Task<bool> Ok(Task<JToken> call) { return await call.ConfigureAwait(false) != null; }

        private static async Task<T> One<T>(Task<JToken> call) where T : class
        {
            JToken data = await call.ConfigureAwait(false);
            // A JSON null value is treated the same as no answer, so callers get null in both
            // cases; anything else is deserialized into T.
            return data == null || data.Type == JTokenType.Null ? null : data.ToObject<T>();
        }

        private static async Task<List<T>> Many<T>(Task<JToken> call)
        {
            JToken data = await call.ConfigureAwait(false);
            // Anything that is not a JSON array, a failed call included, becomes an empty list, so
            // callers cannot tell an error from no records without checking LastError.
            return data is JArray array ? array.ToObject<List<T>>() : new List<T>();
        }

        /// <summary>The ID the server gave a new record; empty when it failed.</summary>
        private static async Task<string> NewId(Task<JToken> call)
        {
            JToken data = await call.ConfigureAwait(false);
            if (data == null || data.Type == JTokenType.Null) return string.Empty;
            // An object answer gives its id property, so {"id":"15"} gives 15; any other token
            // gives its text, so a bare JSON string "15" also gives 15, and an object without id
            // gives its whole JSON text.
            return data is JObject o && o["id"] != null ? (string)o["id"] : data.ToString();
        }

        /// <summary>
        /// Every path and query value passes through JsonApi.Q before it is joined into the
        /// address.
        /// </summary>
        private static string Q(string value) { return JsonApi.Q(value); }

        #region Sign-in

        /// <summary>Signs in at the server; keeps its address, the token and the company for the other calls.</summary>
        public static async Task<bool> LoginAsync(string username, string password, string domainUrl)
        {
            // The address must be in place before Post, because the login request itself goes
            // through the shared instance.
            Api.BaseUrl = domainUrl ?? string.Empty;
            // Clearing the token first means a failed sign-in leaves no earlier token behind.
            Api.Token = string.Empty;
            JToken data = await Post("api/login", new { username, password }).ConfigureAwait(false);
            // Only a JSON object counts as signed in; a bare value or no answer leaves Connected
            // false.
            Connected = data is JObject;
            if (Connected)
            {
                // A missing token property leaves an empty token rather than null.
                Api.Token = (string)data["token"] ?? string.Empty;
                CompanyId = (string)data["companyId"] ?? CompanyId;
            }
            return Connected;
        }

        /// <summary>True when the server at <paramref name="domainUrl"/> accepts the sign-in; the current session stays as it was.</summary>
        public static async Task<bool> TestingServer(string username, string password, string domainUrl)
        {
            // LoginAsync overwrites the address, token, company and Connected, so these are saved
            // here and put back whatever the result. LastError and ApiKey are not saved, so
            // LastError still reports the outcome of the test.
            string keepUrl = Api.BaseUrl, keepToken = Api.Token, keepCompany = CompanyId;
            bool keepConnected = Connected;
            // Until this await finishes, any other call goes to the tested address with the tested
            // token.
            bool ok = await LoginAsync(username, password, domainUrl).ConfigureAwait(false);
            Api.BaseUrl = keepUrl; Api.Token = keepToken; CompanyId = keepCompany; Connected = keepConnected;
            return ok;
        }

        public static Task<DataTable> GetCompany(string companyId)
        {
            // The answer, even when null, goes to JsonApi.ToTable, which turns it into the
            // DataTable.
            return Get("api/company?id=" + Q(companyId)).ContinueWith(t => JsonApi.ToTable(t.Result));
        }

        /// <summary>The punches that the server holds for a terminal over a period (empty when it cannot be reached).</summary>
        public static DataTable GetTransaction(string sn, DateTime start, DateTime end)
        {
            // Task.Run starts the request on a pool thread, and .Result blocks the caller until it
            // ends; both bounds are sent as local date and time text in the pattern yyyy-MM-dd
            // HH:mm:ss.
            return JsonApi.ToTable(Task.Run(() => Get("api/transaction?sn=" + Q(sn) + "&start=" + Q(start.ToString("yyyy-MM-dd HH:mm:ss")) + "&end=" + Q(end.ToString("yyyy-MM-dd HH:mm:ss")))).Result);
        }

        /// <summary>The punch photos that the server holds for a terminal over a period (empty when it cannot be reached).</summary>
        public static DataTable GetTransactionPhoto(string sn, DateTime start, DateTime end)
        {
            // Uses the same request shape and blocking wait as GetTransaction, on the photo path.
            return JsonApi.ToTable(Task.Run(() => Get("api/transaction/photo?sn=" + Q(sn) + "&start=" + Q(start.ToString("yyyy-MM-dd HH:mm:ss")) + "&end=" + Q(end.ToString("yyyy-MM-dd HH:mm:ss")))).Result);
        }

        /// <summary>
        /// Null when the server gives no answer or a JSON null.
        /// </summary>
        public static Task<AdmsLicenseInfo> GetLicenseInfo() { return One<AdmsLicenseInfo>(Get("api/license")); }

        /// <summary>Asks the server to activate the licence; true only when the server accepts it.</summary>
        public static Task<bool> ActiveLicense(AdmsLicense license) { return Ok(Post("api/license/activate", license)); }

        #endregion

        #region Persons and templates

        /// <summary>
        /// Throughout this class, lists come back empty on failure (see Many) and single lookups
        /// come back null (see One).
        /// </summary>
        public static Task<List<AdmsPerson>> GetAllPerson() { return Many<AdmsPerson>(Get("api/person")); }
        public static Task<AdmsPerson> GetPerson(string pin) { return One<AdmsPerson>(Get("api/person/" + Q(pin))); }
        /// <summary>
        /// Returns the created record's ID through NewId; an empty string means the call failed.
        /// </summary>
        public static Task<string> AddPerson(AdmsPerson person) { return NewId(Post("api/person", person)); }
        public static Task<bool> DeletePerson(string pin) { return Ok(Delete("api/person/" + Q(pin))); }
        public static Task<bool> DeletePersonPhoto(string pin) { return Ok(Delete("api/person/" + Q(pin) + "/photo")); }
        public static Task<bool> DeletePersonCropFacePhoto(string pin) { return Ok(Delete("api/person/" + Q(pin) + "/cropface")); }
        /// <summary>
        /// The privilege is posted as an object with the single member privilege.
        /// </summary>
        public static Task<bool> SetPersonPrivilege(string personId, string privilege) { return Ok(Post("api/person/" + Q(personId) + "/privilege", new { privilege })); }
        /// <summary>
        /// Removal is a POST to a delete subpath, not an HTTP DELETE, with the level IDs in one
        /// accLevelIds string.
        /// </summary>
        public static Task<bool> DeletePersonAccLevel(string personId, string accLevelIds) { return Ok(Post("api/person/" + Q(personId) + "/acclevel/delete", new { accLevelIds })); }

        public static Task<AdmsBioTemplate> GetPersonBioTemplate(string personId) { return One<AdmsBioTemplate>(Get("api/person/" + Q(personId) + "/biotemplate")); }
        /// <summary>
        /// Looks the template up by both person ID and pin in the query, where GetPersonBioTemplate
        /// puts the person ID in the path.
        /// </summary>
        public static Task<AdmsBioTemplate> GetBioTemplate(string personId, string pin) { return One<AdmsBioTemplate>(Get("api/biotemplate?personId=" + Q(personId) + "&pin=" + Q(pin))); }
        public static Task<bool> AddPersonBioTemplate(AdmsBioTemplate template) { return Ok(Post("api/person/biotemplate", template)); }
        public static Task<bool> AddBioTemplate(AdmsBioTemplate template) { return Ok(Post("api/biotemplate", template)); }
        public static Task<bool> DeletePersonBioTemplate(string templateId) { return Ok(Delete("api/biotemplate/" + Q(templateId))); }
        /// <summary>
        /// This overload deletes by person and pin; the other overload deletes by one template ID
        /// in the path.
        /// </summary>
        public static Task<bool> DeletePersonBioTemplate(string personId, string pin) { return Ok(Delete("api/biotemplate?personId=" + Q(personId) + "&pin=" + Q(pin))); }
        /// <summary>
        /// bioNo is added as a plain number without Q, while the text values go through Q.
        /// </summary>
        public static Task<bool> RemoveBioFace(int bioNo, string personId, string pin) { return Ok(Delete("api/biotemplate/face?no=" + bioNo + "&personId=" + Q(personId) + "&pin=" + Q(pin))); }
        public static Task<bool> RemoveBioFingerprint(int bioNo, string personId, string pin) { return Ok(Delete("api/biotemplate/fingerprint?no=" + bioNo + "&personId=" + Q(personId) + "&pin=" + Q(pin))); }

        /// <summary>Stores one fingerprint template of a person, waiting for the answer.</summary>
        public static bool SaveTemplateV2(string personId, string templateNo, string templateValue, int? majorVer, int? minorVer, int duressFlag, bool isBackup, string template, int backup1)
        {
            // Blocks the caller until the answer arrives; companyId comes from the last successful
            // sign-in and stays empty before one.
            return Ok(Post("api/biotemplate", new { companyId = CompanyId, personId, templateNo, templateValue, majorVer, minorVer, duressFlag, isBackup, template, backup1 }))
                .GetAwaiter().GetResult();
        }

        /// <summary>A photo the server keeps, as Base64 text; empty when it cannot be fetched.</summary>
        public static string GetPhoto(string url)
        {
            // Fetches the bytes synchronously from the given address through the shared instance;
            // a null array gives an empty string.
            byte[] bytes = Api.GetBytes(url);
            return bytes == null ? string.Empty : Convert.ToBase64String(bytes);
        }

        #endregion

        #region Access levels, time segments, holidays, doors

        /// <summary>
        /// The ids go into the query as one string; DeleteAccLevel, DeleteAccTimeSeg and
        /// DeleteAccHoliday follow the same pattern.
        /// </summary>
        public static Task<List<AdmsAccLevel>> GetAllAccLevel(string ids) { return Many<AdmsAccLevel>(Get("api/acclevel?ids=" + Q(ids))); }
        /// <summary>
        /// A null answer gives an empty string; an object gives its id property, which is null when
        /// that property is absent; any other token gives its text.
        /// </summary>
        public static Task<string> GetDefaultLevel() { return Get("api/acclevel/default").ContinueWith(t => t.Result == null ? string.Empty : t.Result is JObject o ? (string)o["id"] : t.Result.ToString()); }
        public static Task<string> AddAccLevel(AdmsAccLevelCreate level) { return NewId(Post("api/acclevel", level)); }
        public static Task<bool> DeleteAccLevel(string ids) { return Ok(Delete("api/acclevel?ids=" + Q(ids))); }
        /// <summary>
        /// Detaches every person from the level in one call by deleting the level's person path.
        /// </summary>
        public static Task<bool> DeleteAccLevelAllPerson(string levelId) { return Ok(Delete("api/acclevel/" + Q(levelId) + "/person")); }
        /// <summary>
        /// The person or door IDs go in the body as a single string.
        /// </summary>
        public static Task<bool> AddPersonToAccLevelByPersonIds(string levelId, string personIds) { return Ok(Post("api/acclevel/" + Q(levelId) + "/person", new { personIds })); }
        public static Task<bool> AddDoorToAccLevelByDoorIds(string levelId, string doorIds) { return Ok(Post("api/acclevel/" + Q(levelId) + "/door", new { doorIds })); }

        public static Task<List<AdmsAccTimeSeg>> GetAllAccTimeSeg() { return Many<AdmsAccTimeSeg>(Get("api/acctimeseg")); }
        public static Task<string> AddAccTimeSeg(AdmsAccTimeSeg timeSeg) { return NewId(Post("api/acctimeseg", timeSeg)); }
        public static Task<bool> DeleteAccTimeSeg(string ids) { return Ok(Delete("api/acctimeseg?ids=" + Q(ids))); }

        public static Task<List<AdmsAccHoliday>> GetAllHoliday() { return Many<AdmsAccHoliday>(Get("api/accholiday")); }
        public static Task<string> AddAccHoliday(AdmsAccHoliday holiday) { return NewId(Post("api/accholiday", holiday)); }
        public static Task<bool> DeleteAccHoliday(string ids) { return Ok(Delete("api/accholiday?ids=" + Q(ids))); }

        public static Task<List<AdmsAccDoor>> GetAccDoor() { return Many<AdmsAccDoor>(Get("api/accdoor")); }
        public static Task<bool> AddAccDoor(AdmsAccDoorCreate door) { return Ok(Post("api/accdoor", door)); }

        #endregion

        #region Access devices

        public static Task<List<AdmsAccDevice>> GetAccDevice() { return Many<AdmsAccDevice>(Get("api/accdevice")); }
        public static Task<AdmsAccDevice> GetAccDeviceBySN(string sn) { return One<AdmsAccDevice>(Get("api/accdevice/" + Q(sn))); }
        public static Task<List<AdmsAccDeviceInfo>> GetAccDeviceInfo() { return Many<AdmsAccDeviceInfo>(Get("api/accdevice/info")); }
        public static Task<List<AdmsAccDeviceConnectState>> GetAccDeviceConnectState(string sn) { return Many<AdmsAccDeviceConnectState>(Get("api/accdevice/state?sn=" + Q(sn))); }
        /// <summary>The devices the server found on its network (JSON array; empty when none or no answer).</summary>
        public static Task<object> GetAccDeviceScan() { return Get("api/accdevice/scan").ContinueWith(t => (object)(t.Result as JArray ?? new JArray())); }
        public static Task<bool> AddQuickAccDevice(AdmsAccDeviceQuickCreate device) { return Ok(Post("api/accdevice/quick", device)); }
        /// <summary>
        /// The register flag travels in the body, so the same call both registers and unregisters.
        /// </summary>
        public static Task<bool> SetRegisterAccDevice(string sn, bool register) { return Ok(Post("api/accdevice/" + Q(sn) + "/register", new { register })); }
        public static Task<bool> DeleteAccDevice(string sn) { return Ok(Delete("api/accdevice/" + Q(sn))); }
        /// <summary>
        /// Passing null posts no body object; the clear commands below do the same.
        /// </summary>
        public static Task<bool> RebootAccDevice(string sn) { return Ok(Post("api/accdevice/" + Q(sn) + "/reboot", null)); }
        public static Task<bool> AccDeviceClearAdministrator(string sn) { return Ok(Post("api/accdevice/" + Q(sn) + "/clearadmin", null)); }
        public static Task<bool> AccDeviceClearAllData(string sn) { return Ok(Post("api/accdevice/" + Q(sn) + "/cleardata", null)); }
        /// <summary>
        /// includePhotos decides whether photos are cleared too, while the attendance side has
        /// separate calls for the log and the photos.
        /// </summary>
        public static Task<bool> AccDeviceDeleteTransactionLog(string sn, bool includePhotos) { return Ok(Post("api/accdevice/" + Q(sn) + "/cleartransaction", new { includePhotos })); }
        public static Task<AdmsAccDevicePhotoParam> AccDeviceGetPhotoParam(string sn) { return One<AdmsAccDevicePhotoParam>(Get("api/accdevice/" + Q(sn) + "/photoparam")); }
        public static Task<bool> AccDeviceSetPhotoParam(AdmsAccDevicePhotoParam param) { return Ok(Post("api/accdevice/photoparam", param)); }
        public static Task<List<AdmsAccTransaction>> GetAccTransactionByDeviceSN(string sn) { return Many<AdmsAccTransaction>(Get("api/acctransaction?sn=" + Q(sn))); }

        #endregion

        #region Attendance devices, areas, work codes

        public static Task<List<AdmsAttDeviceInfo>> GetAttDeviceInfo() { return Many<AdmsAttDeviceInfo>(Get("api/attdevice/info")); }
        public static Task<AdmsAttDevice> GetAttDeviceBySn(string sn) { return One<AdmsAttDevice>(Get("api/attdevice/" + Q(sn))); }
        /// <summary>
        /// Handles null, object and other answers as GetDefaultLevel does, but reads the status
        /// property.
        /// </summary>
        public static Task<string> GetAttDeviceStatusBySn(string sn) { return Get("api/attdevice/" + Q(sn) + "/status").ContinueWith(t => t.Result == null ? string.Empty : t.Result is JObject o ? (string)o["status"] : t.Result.ToString()); }
        /// <summary>The attendance devices connected to the server (JSON array; empty when none or no answer).</summary>
        public static Task<object> GetAttDeviceAllConnected() { return Get("api/attdevice/connected").ContinueWith(t => (object)(t.Result as JArray ?? new JArray())); }
        public static Task<bool> AddQuickAttDevice(AdmsAttDeviceQuickCreate device) { return Ok(Post("api/attdevice/quick", device)); }
        public static Task<bool> DeleteAttDevice(string sn) { return Ok(Delete("api/attdevice/" + Q(sn))); }
        public static Task<bool> AttDeviceDeleteTransactionLog(string sn) { return Ok(Post("api/attdevice/" + Q(sn) + "/cleartransaction", null)); }
        public static Task<bool> AttDeviceDeleteAttnPhoto(string sn) { return Ok(Post("api/attdevice/" + Q(sn) + "/clearphoto", null)); }
        /// <summary>
        /// The time bounds are passed as given, whereas GetTransaction formats DateTime values
        /// itself.
        /// </summary>
        public static Task<List<AdmsAttTransaction>> GetAttTransactionBySn(string sn, string startTime, string endTime) { return Many<AdmsAttTransaction>(Get("api/atttransaction?sn=" + Q(sn) + "&start=" + Q(startTime) + "&end=" + Q(endTime))); }

        public static Task<List<AdmsAreaPerson>> GetAreaPerson() { return Many<AdmsAreaPerson>(Get("api/area/person")); }
        /// <summary>
        /// Null when the call fails; otherwise the pins arrive as an array.
        /// </summary>
        public static Task<AdmsAreaPersonPins> GetAreaPersonPinsByCode(string areaCode) { return One<AdmsAreaPersonPins>(Get("api/area/" + Q(areaCode) + "/pins")); }
        public static Task<bool> SetAreaPersonByPins(AdmsAreaPersonSet set) { return Ok(Post("api/area/pins", set)); }
        /// <summary>
        /// Removal is a POST to a delete path carrying the same code-and-pins body as
        /// SetAreaPersonByPins.
        /// </summary>
        public static Task<bool> DeleteAreaPersonByPins(AdmsAreaPersonSet set) { return Ok(Post("api/area/pins/delete", set)); }
        public static Task<bool> AttAreaPersonCreate(AdmsAreaPersonCreate area) { return Ok(Post("api/area", area)); }
        /// <summary>
        /// The update posts to its own path with a body holding the same fields as the create type.
        /// </summary>
        public static Task<bool> AttAreaPersonUpdate(AdmsAreaPersonUpdate area) { return Ok(Post("api/area/update", area)); }
        public static Task<bool> AttAreaPersonDelete(string areaCode) { return Ok(Delete("api/area/" + Q(areaCode))); }

        public static Task<List<AdmsAttWorkCode>> GetAttWorkCode() { return Many<AdmsAttWorkCode>(Get("api/workcode")); }
        public static Task<AdmsAttWorkCode> GetAttWorkCodeByCode(string code) { return One<AdmsAttWorkCode>(Get("api/workcode/" + Q(code))); }
        public static Task<bool> AddWorkCode(AdmsAttWorkCodeUpdate workCode) { return Ok(Post("api/workcode", workCode)); }
        /// <summary>
        /// Several codes can be given in the one codes string.
        /// </summary>
        public static Task<bool> DeleteAttWorkCodeByCode(string codes) { return Ok(Delete("api/workcode?codes=" + Q(codes))); }
        /// <summary>
        /// Posts with no body; true means only that the server answered.
        /// </summary>
        public static Task<bool> SyncWorkCodeToAwdmsDevice() { return Ok(Post("api/workcode/sync", null)); }

        #endregion
    }
}
