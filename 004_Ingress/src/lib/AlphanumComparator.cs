/*
 * Orders strings in natural order by splitting each one into alternating runs of digits and
 * non-digits and comparing the runs pair by pair, so "file9" sorts before "file10". Compare drives
 * the walk and asks InSameChunk whether the next character extends the current run. The first
 * unequal pair of runs decides the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace Ingress.lib
{
	public class AlphanumComparator<T> : IComparer<T>
	{
		/// <summary>
		/// Returns true when current matches the kind of run set by its first character: a digit
		/// extends a digit run, and a non-digit extends a non-digit run.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool InSameChunk(char current, char chunkStart)
		{
			AlphanumComparator<T>.ChunkKind kind = AlphanumComparator<T>.ChunkKind.Alphanumeric;
			if (char.IsDigit(chunkStart))
			{
				kind = AlphanumComparator<T>.ChunkKind.Numeric;
			}
			if ((kind != AlphanumComparator<T>.ChunkKind.Alphanumeric || !char.IsDigit(current)) && (kind != AlphanumComparator<T>.ChunkKind.Numeric || char.IsDigit(current)))
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(T x, T y)
		{
			string left = x as string;
			string right = y as string;
			// A non-string or null argument on either side makes the pair compare as equal.
			if (left == null || right == null)
			{
				return 0;
			}
			int leftIndex = 0;
			long leftNumber = 0L;
			int rightIndex = 0;
			long rightNumber = 0L;
			while (leftIndex < left.Length || rightIndex < right.Length)
			{
				// When one string runs out while the other still has characters, the shorter one
				// sorts first. For example, "ab" against "ab1" gives equal runs "ab", then -1.
				if (leftIndex >= left.Length)
				{
					return -1;
				}
				if (rightIndex >= right.Length)
				{
					return 1;
				}
				char leftChar = left[leftIndex];
				char rightChar = right[rightIndex];
				StringBuilder leftChunk = new StringBuilder();
				StringBuilder rightChunk = new StringBuilder();
				while (leftIndex < left.Length && (leftChunk.Length == 0 || this.InSameChunk(leftChar, leftChunk[0])))
				{
					leftChunk.Append(leftChar);
					leftIndex++;
					if (leftIndex < left.Length)
					{
						leftChar = left[leftIndex];
					}
				}
				while (rightIndex < right.Length && (rightChunk.Length == 0 || this.InSameChunk(rightChar, rightChunk[0])))
				{
					rightChunk.Append(rightChar);
					rightIndex++;
					if (rightIndex < right.Length)
					{
						rightChar = right[rightIndex];
					}
				}
				int result = 0;
				if (char.IsDigit(leftChunk[0]) && char.IsDigit(rightChunk[0]))
				{
					// Leading zeros are lost, so "a007" and "a7" compare as equal. Runs of any
					// length compare by value: more significant digits first, then digit by digit.
					string leftDigits = leftChunk.ToString().TrimStart('0');
					string rightDigits = rightChunk.ToString().TrimStart('0');
					// For example, "9" against "10": the trimmed lengths 1 and 2 give -1 before
					// any digit is examined.
					result = Math.Sign(leftDigits.Length.CompareTo(rightDigits.Length));
					if (result == 0)
					{
						result = Math.Sign(string.CompareOrdinal(leftDigits, rightDigits));
					}
				}
				else
				{
					// Two text runs, or a digit run against a text run, fall back to
					// culture-sensitive string comparison.
					result = leftChunk.ToString().CompareTo(rightChunk.ToString());
				}
				if (result != 0)
				{
					return result;
				}
			}
			return 0;
		}

		private enum ChunkKind
		{
			Alphanumeric,
			Numeric = 1
		}
	}
}
