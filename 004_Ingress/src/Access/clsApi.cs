using System.Linq;
using System.Threading.Tasks;
using AppLib.Data.api;

namespace Ingress.Access
{
    /// <summary>What the access windows ask of the cloud (ADMS) service.</summary>
    internal static class clsApi
    {
        /// <summary>Signs in to the service and takes the users' access levels of the doors away there.</summary>
        public static void DeleteUserTimezone(string sDomainUrl, string sUsername, string sPassword, string sDoorList, string sUserList)
        {
            Task.Run(async () =>
            {
                if (await ADMSapi.LoginAsync(sUsername, sPassword, sDomainUrl))
                    await DeletePersonsAccLevels(sDoorList, sUserList);
            }).Wait();
        }

        /// <summary>
        /// Takes the access levels of the doors (a door's level has the door's ID) from each user
        /// (by pin) the service holds; gives the number of users it failed for.
        /// </summary>
        public static async Task<int> DeletePersonsAccLevels(string sDoorList, string sUserList)
        {
            int iFailed = 0;
            foreach (string pin in sUserList.Split(',').Select(s => s.Trim()).Where(s => s != string.Empty))
            {
                AdmsPerson person = await ADMSapi.GetPerson(pin);
                if (person == null) continue;
                if (!await ADMSapi.DeletePersonAccLevel(person.id, sDoorList)) iFailed++;
            }
            return iFailed;
        }
    }
}
