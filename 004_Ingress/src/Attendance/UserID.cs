/*
 * Holds a user's identifier and name as two settable string properties, with no validation or
 * derived state.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Ingress.Attendance
{
	public class UserID
	{
		/// <summary>
		/// Hidden from debugger windows so each value shows once, through its property, rather than
		/// twice.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string userId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string userName;

		public string sUserID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return userId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Stored as given; null or empty strings are accepted.
				userId = value;
			}
		}

		public string sUserName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return userName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				userName = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UserID()
		{
			R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t.yBluKPdzapjvl();
		}
	}
}
