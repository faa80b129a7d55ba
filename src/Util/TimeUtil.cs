using System;

namespace Util
{
	public static class TimeUtil
	{
		/// <summary>
		/// Milliseconds since the Unix epoch in UTC.
		/// </summary>
		public static long Epoch => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		/// <summary>
		/// Formats a duration in milliseconds as minutes and seconds, e.g. 83500 gives "01:23".
		/// Minutes do not wrap at an hour.
		/// </summary>
		public static string FormatTime(long milliseconds)
		{
			var span = TimeSpan.FromMilliseconds(milliseconds);
			return $"{(long)span.TotalMinutes:00}:{span.Seconds:00}";
		}
	}
}
