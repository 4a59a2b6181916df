/*
 * Carries two independently settable string properties, sDisplay and sValue, with no logic.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Access
{
    public class ListHolder
    {
        public string sDisplay { get; set; }
        public string sValue { get; set; }
    }
}
