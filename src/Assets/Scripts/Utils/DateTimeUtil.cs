// SYSTEM
using System;

namespace Assets.Scripts.Utils {

	public static class DateTimeUtil {

		private static readonly DateTime UnixBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private static DateTime _unixDateTime;
		private static DateTime _localDateTime;


		/// <summary>
		/// Advances the stored time by the local time elapsed since SetUnixDateTime; before any
		/// call both fields are default, so this gives roughly the local current time.
		/// </summary>
		public static DateTime UnixDateTimeNow {
			get {
				TimeSpan timeSpan = DateTime.Now.Subtract(_localDateTime);
				return _unixDateTime.Add(timeSpan);
			}
		}

		public static void SetUnixDateTime(DateTime unixDateTime) {
			_localDateTime = DateTime.Now;
			_unixDateTime = unixDateTime;
		}

		public static DateTime FromUnixTimestamp(double time) {
			DateTime dateTime = UnixBaseTime;
			dateTime = dateTime.AddSeconds(time);
			// The base time is already UTC, so this call leaves it unchanged.
			return dateTime.ToUniversalTime();
		}
	}
}
