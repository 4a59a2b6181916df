namespace Ingress.Door
{
    /// <summary>Shared helpers of the door screens.</summary>
    public static class GENERAL_FUNCS
    {
        /// <summary>Tree node helpers.</summary>
        public static class TreeView
        {
            /// <summary>The header of a tree node with its image kind and caption.</summary>
            public static object CreateHeaderForControlLogo(string image, string text)
            {
                return TreeViewHelpers.ControlInvoker.populateTreeViewMenu(text, image, false, false);
            }
        }
    }
}
