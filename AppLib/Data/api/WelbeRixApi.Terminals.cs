using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    public static partial class WelbeRixApi
    {
        private static WelbeRixTerminalResult ToTerminalResult(JToken data)
        {
            WelbeRixTerminalResult result = new WelbeRixTerminalResult();
            if (data is JObject)
                result.result = data.ToObject<WelbeRixTerminalOutcome>() ?? new WelbeRixTerminalOutcome();
            return result;
        }

        /// <summary>The terminals active in the cloud account (signed in before); empty lists when the cloud can't be reached.</summary>
        public static async Task<WelbeRixTerminalResult> GetTerminal_Active()
        {
            return ToTerminalResult(await Api.Get("api/terminal/active").ConfigureAwait(false));
        }

        /// <summary>Adds terminals to the cloud account: those added and those refused; empty lists when the cloud can't be reached.</summary>
        public static async Task<WelbeRixTerminalResult> AddTerminal(object terminals)
        {
            return ToTerminalResult(await Api.Post("api/terminal/add", terminals).ConfigureAwait(false));
        }
    }
}
