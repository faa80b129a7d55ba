using System;

namespace Util
{
	public static class EnumUtility
	{
		/// <summary>
		/// Like Enum.TryParse, but a number that names no member of T is refused.
		/// </summary>
		public static bool TryParse<T>(string value, bool ignoreCase, out T result) where T : struct, Enum
		{
			return Enum.TryParse(value, ignoreCase, out result) && Enum.IsDefined(typeof(T), result);
		}
	}
}
