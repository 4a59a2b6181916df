// Stand-in for VideoOS.Platform.Kind: the kinds of server object that the callers pick out.
using System;

namespace VideoOS.Platform
{
    public static class Kind
    {
        public static readonly Guid Camera = new Guid("5135ba21-f1dc-4321-806a-6ce2017343c0");

        public static readonly Guid Microphone = new Guid("6b7c4b7e-2c43-4d36-9b31-1c4a8c7a5f11");
    }
}
