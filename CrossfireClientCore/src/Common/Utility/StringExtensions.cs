/*
 * Lowercases first because TextInfo.ToTitleCase leaves all-caps words unchanged, so "HELLO world"
 * becomes "Hello World".
 */
namespace Common.Utility
{
	using System;
	using System.Globalization;

	public static class StringExtensions
	{
		public static String ToTitleCase(this String title)
		{
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(title.ToLower());
		}
	}
}
