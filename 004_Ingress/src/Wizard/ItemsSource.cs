/*
 * Holds a text label and an integer value as a mutable pair with no validation; every accessor and
 * the constructor is marked not to be inlined.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Ingress.Wizard
{
	public class ItemsSource
	{
		/// <summary>
		/// Hidden from debugger views, so an inspected instance shows only the two properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string displayMember;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int valueMember;

		public string DisplayMember
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return displayMember;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				displayMember = value;
			}
		}

		/// <summary>
		/// Accepts any int, including zero or negatives, unrelated to DisplayMember.
		/// </summary>
		public int ValueMember
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return valueMember;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				valueMember = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ItemsSource()
		{
		}
	}
}
