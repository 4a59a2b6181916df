// Stand-in for ServiceClient.DataManager (the video service client): no service can be reached, so the
// HLS configuration comes back failed and the global settings come back empty.
using System.Data;
using System.Threading.Tasks;

namespace ServiceClient
{
    public class DataManager
    {
        private static readonly DataManager instance = new DataManager();

        public static DataManager GetInstance()
        {
            return instance;
        }

        public Task<IHLSConfig> GetHLSConfiguration()
        {
            return Task.FromResult(new IHLSConfig
            {
                status = new ServiceStatus { StatusCode = AppLib.StatusCode.Failed, Description = "The video service cannot be reached." },
                Baseurl = string.Empty
            });
        }

        public Task<DataTable> GetGlobalSettingsAllTask()
        {
            DataTable table = new DataTable();
            table.Columns.Add("SettingName");
            table.Columns.Add("SettingValue");
            return Task.FromResult(table);
        }
    }
}
