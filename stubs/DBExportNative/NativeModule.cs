// Stand-in for the native runtime helpers (operator new/delete, CRT shutdown) that
// VideoOS.DBExporterClient calls in its native export engine.
using System;
using System.Runtime.InteropServices;

namespace VideoOS.DBExporterClient
{
    public static unsafe class NativeModule
    {
        public static void* OperatorNew(uint size) => (void*)Marshal.AllocHGlobal((int)size);

        public static void OperatorDelete(void* memory)
        {
            if (memory != null)
                Marshal.FreeHGlobal((IntPtr)memory);
        }

        public static void __crt_dll_terminate() { }
    }
}
