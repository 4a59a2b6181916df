using System;
using System.Data;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    /// <summary>
    /// JSON over HTTP to one cloud server: the address set at sign-in, the token it handed
    /// out. A reply is {code, message, data}; a code other than 0, an HTTP error or no answer
    /// is a failure (null), kept in <see cref="LastError"/> as "code;message".
    /// </summary>
    internal sealed class JsonApi
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string BaseUrl = string.Empty;
        public string Token = string.Empty;
        public string ApiKey = string.Empty;
        public string LastError = string.Empty;

        public async Task<JToken> Send(HttpMethod method, string path, object body)
        {
            LastError = string.Empty;
            if (string.IsNullOrEmpty(BaseUrl))
            {
                LastError = "-1;not signed in";
                return null;
            }
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(method, BaseUrl.TrimEnd('/') + "/" + path))
                {
                    if (!string.IsNullOrEmpty(Token)) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
                    if (!string.IsNullOrEmpty(ApiKey)) request.Headers.Add("X-Api-Key", ApiKey);
                    if (body != null) request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                    using (HttpResponseMessage response = await Http.SendAsync(request).ConfigureAwait(false))
                    {
                        string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        JToken json = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
                        int code = json is JObject o && o["code"] != null ? o["code"].Value<int>() : (response.IsSuccessStatusCode ? 0 : (int)response.StatusCode);
                        if (!response.IsSuccessStatusCode || code != 0)
                        {
                            LastError = code + ";" + (json is JObject e ? (string)e["message"] : response.ReasonPhrase);
                            return null;
                        }
                        JToken data = json is JObject d && d["data"] != null ? d["data"] : json;
                        return data ?? JValue.CreateNull();
                    }
                }
            }
            catch (Exception ex)
            {
                LastError = "-1;" + ex.Message;
                return null;
            }
        }

        public Task<JToken> Get(string path) { return Send(HttpMethod.Get, path, null); }
        public Task<JToken> Post(string path, object body) { return Send(HttpMethod.Post, path, body ?? new object()); }
        public Task<JToken> Delete(string path) { return Send(HttpMethod.Delete, path, null); }

        /// <summary>The bytes at an address (absolute, or relative to the server); null when they cannot be fetched.</summary>
        public byte[] GetBytes(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url)) return null;
                string address = url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? url : BaseUrl.TrimEnd('/') + "/" + url.TrimStart('/');
                return Http.GetByteArrayAsync(address).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                LastError = "-1;" + ex.Message;
                return null;
            }
        }

        /// <summary>A JSON array (or object) of records as a table; an empty table for anything else.</summary>
        public static DataTable ToTable(JToken data)
        {
            if (data is JObject o) data = new JArray(o);
            return data is JArray a && a.Count > 0 ? a.ToObject<DataTable>() : new DataTable();
        }

        public static string Q(string value) { return Uri.EscapeDataString(value ?? string.Empty); }
    }
}
