using System;

namespace Ingress
{
    public partial class MainWindow
    {
        // The end of the cloud push service's (ADMS) licence; nothing grants one, so it stays at
        // its start value and the screens that check it leave the service alone.
        public static DateTime gAdmsExpiryDate;
    }
}
