using System;
using System.IO;

namespace bravoRix
{
    /// <summary>
    /// String helpers with the Basic semantics the LNS code was written against: Mid is 1-based,
    /// and Left, Right and Mid return what there is instead of throwing for a short string.
    /// </summary>
    public static class StringSupport
    {
        /// <summary>
        /// Returns length characters from the 1-based position start.
        /// </summary>
        public static string Mid(string value, int start, int length)
        {
            if (String.IsNullOrEmpty(value) || start > value.Length || length <= 0)
            {
                return String.Empty;
            }
            int index = Math.Max(start, 1) - 1;
            return value.Substring(index, Math.Min(length, value.Length - index));
        }

        public static string Left(string value, int length)
        {
            if (String.IsNullOrEmpty(value) || length <= 0) { return String.Empty; }
            return value.Substring(0, Math.Min(length, value.Length));
        }

        public static string Right(string value, int length)
        {
            if (String.IsNullOrEmpty(value) || length <= 0) { return String.Empty; }
            return value.Substring(value.Length - Math.Min(length, value.Length));
        }

        /// <summary>
        /// A folder ends in a separator afterwards; an empty path stays empty, so a path built on
        /// it stays relative.
        /// </summary>
        public static string NormPath(string path)
        {
            if (String.IsNullOrEmpty(path) || path.EndsWith("\\") || path.EndsWith("/"))
            {
                return path ?? String.Empty;
            }
            return path + Path.DirectorySeparatorChar;
        }
    }
}
