/*
 * Extension Add overloads that build the KeyValuePair or Tuple element from separate arguments.
 * They also let collection initializers for these lists use entries written as { key, value } or {
 * a, b, c }.
 */
namespace Common.Utility
{
	using System;
	using System.Collections.Generic;

	public static class ListExtensions
	{
		public static void Add<T, U>(this List<KeyValuePair<T, U>> list, T key, U value)
		{
			list.Add(new KeyValuePair<T, U>(key, value));
		}

		public static void Add<T, U>(this List<Tuple<T, U>> list, T item1, U item2)
		{
			list.Add(new Tuple<T, U>(item1, item2));
		}

		public static void Add<T, U, V>(this List<Tuple<T, U, V>> list, T item1, U item2, V item3)
		{
			list.Add(new Tuple<T, U, V>(item1, item2, item3));
		}

		public static void Add<T, U, V, X>(this List<Tuple<T, U, V, X>> list, T item1, U item2, V item3, X item4)
		{
			list.Add(new Tuple<T, U, V, X>(item1, item2, item3, item4));
		}
	}
}
