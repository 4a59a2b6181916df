using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ingress.User
{
    /// <summary>Keeps the device tasks a screen has started.</summary>
    public static class Traverse
    {
        static readonly List<Task> tasks = new List<Task>();

        /// <summary>The device tasks still running (finished ones dropped).</summary>
        public static List<Task> TaskList()
        {
            lock (tasks)
            {
                tasks.RemoveAll(t => t.IsCompleted);
                return new List<Task>(tasks);
            }
        }
    }
}
