using System.Windows;

namespace Ingress.User
{
    /// <summary>Holds the window that registered itself last (winAddRead when it opens).</summary>
    public static class MyContainer
    {
        public static Window Current { get; private set; }

        public static void Instance(Window window)
        {
            Current = window;
        }
    }
}
