using System;

namespace Renrazo.Utilities
{
    public static class Logger
    {
        /// <summary>
        /// Writes to the error stream, so that logs stay apart from what the app shows.
        /// </summary>
        public static void LogToConsole(string source, string message)
        {
            Console.Error.WriteLine($"{source}: {message}");
        }
    }

    public static class Extensions
    {
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct =>
            Enum.TryParse(value, true, out T result) ? result : defaultValue;

        /// <summary>
        /// Seconds since 1970-01-01 UTC, as the server stores dates.
        /// </summary>
        public static int ToInt(this DateTime date) => (int)new DateTimeOffset(date).ToUnixTimeSeconds();
    }
}
