/*
 * Holds one remark as three independent values, a string, an integer and a flag, each exposed
 * through a plain get/set property over a private field. No accessor validates or converts its
 * value, and no property depends on another, so callers may set them in any order.
 */
namespace Ingress.Attendance
{
    public class Remark
    {
        /// <summary>
        /// The backing fields are hidden from debugger variable windows, so inspect their values
        /// through the properties instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _sRemark;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _iRemark;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _bRemark;

        public string sRemark
        {

            // Each accessor is marked NoInlining, so the JIT keeps it as a separate call; it
            // stores or returns the field unchanged, null included.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _sRemark;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _sRemark = value;
            }
        }
        public bool bRemark
        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _bRemark;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _bRemark = value;
            }
        }
        public int iRemark
        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _iRemark;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _iRemark = value;
            }
        }

        /// <summary>
        /// The empty constructor leaves every field at its default, so a new instance reads null, 0
        /// and false until set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Remark()
        {
        }
    }
}
