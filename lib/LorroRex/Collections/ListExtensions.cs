using System;
using System.Collections.Generic;

namespace LorroRex.Collections
{
	/// <summary>
	/// Extension methods for lists.
	/// </summary>
	public static class ListExtensions
	{
		/// <summary>
		/// Shuffles the list in place (Fisher-Yates) with the given random generator, so that one seed gives one order.
		/// </summary>
		public static void ShuffleInplace<T>( this IList<T> list, Random random )
		{
			for( int i = list.Count - 1; i > 0; i-- )
			{
				int j = random.Next( i + 1 );
				T value = list[i];
				list[i] = list[j];
				list[j] = value;
			}
		}
	}
}
