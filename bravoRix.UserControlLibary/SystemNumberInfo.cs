/*
 * Exposes the decimal separator, the negative sign and the position of that sign. All three come
 * from the NumberFormatInfo of the culture that is current when the class is first used, and that
 * culture is read only once.
 */
using System.Globalization;

namespace bravoRix
{
    internal static class SystemNumberInfo
    {
        static SystemNumberInfo()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;                        // get current culture info

            nfi = ci.NumberFormat;                                              // get corresponding number format
        }

        static NumberFormatInfo nfi;

        public static string DecimalSeparator
        {
            get
            {
                return nfi.NumberDecimalSeparator;
            }
        }

        public static string NegativeSign
        {
            get
            {
                return nfi.NegativeSign;
            }
        }

        public static bool IsNegativePrefix
        {
            get
            {
                // NumberNegativePattern 0 to 2 put the sign or brackets before the number, such as
                // 1 for -1.5, while 3 and 4 put it after, such as 3 for 1.5-.
                return nfi.NumberNegativePattern < 3;
            }
        }
    }
}
