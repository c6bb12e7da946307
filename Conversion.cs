/*
 * Converts configuration text to identifier keys, unsigned 16-bit values and booleans, appending a
 * readable message to a shared result string on failure instead of throwing. Each converter runs
 * Consistency.CheckString first and assigns its ref output only on success, so the caller's
 * previous value survives a failure.
 */
namespace bravoRix
{
    using System;

    /// <summary>
    /// Conversion helpers for configuration values.
    /// </summary>
    public static class Conversion
    {
        #region public methods

        /// <summary>
        /// returns the key of the collection item
        /// </summary>
        public static string LanguageIdentifiersToKey(ushort primaryLanguageIdentifier, ushort subLanguageIdentifier)
        {
            // Primary 7 and sub 1 give "7|1"; both key building and GetBestResource in
            // CfgLanguages rely on this exact format.
            return String.Format("{0}|{1}", primaryLanguageIdentifier.ToString(), subLanguageIdentifier.ToString());
        }

        /// <summary>
        /// converts a string to an ushort value
        /// </summary>
        public static bool StringToValue(string value, string name, ref string result,
                                               ref ushort numericValue)
        {
            if (!Consistency.CheckString(value, name, ref result))
            {
                return false;
            }

            try
            {
                // Non-numeric text, or text outside 0 to 65535 such as "-1" or "70000", throws and
                // is reported as a format error.
                numericValue = System.Convert.ToUInt16(value);
            }
            catch
            {
                result += String.Format("'{0}' has not the right format\r\n", name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// converts a string to a boolean value
        /// </summary>
        public static bool StringToValue(string value, string name, ref string result,
                                               ref bool boolValue)
        {
            if (!Consistency.CheckString(value, name, ref result))
            {
                return false;
            }

            try
            {
                // Accepts "True" or "false" in any letter case; other text is retried as an
                // integer, so "0" gives false and any other whole number, such as "5", gives true.
                boolValue = System.Convert.ToBoolean(value);
            }
            catch
            {
                Int64 intValue = 0;
                try
                {
                    intValue = System.Convert.ToInt64(value);
                }
                catch
                {
                    result += String.Format("'{0}' has not the right format\r\n", name);
                    return false;
                }
                try
                {
                    boolValue = System.Convert.ToBoolean(intValue);
                }
                catch
                {
                    result += String.Format("'{0}' has not the right format\r\n", name);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// returns a message, that an attribute was not found
        /// </summary>
        public static void PropertyNotFound(string value, string name, ref string result)
        {
            // Messages accumulate with CRLF endings, so one result string can report several
            // problems of an item.
            result += String.Format("attribute '{0}' with value '{1}' could not be processed\r\n", name, value);
        }
        #endregion
    }
}
