// Stand-in for the Echelon LNS library, which can't be had here: conversion of LonWorks scaled values.
using System;

namespace Echelon
{
    /// <summary>
    /// Converts LonWorks scaled values: raw big-endian bytes (1 to 8, two's complement when
    /// signed), value = raw * coeff * 10^-exp + offset.
    /// </summary>
    public static class ValueConversion
    {
        #region Bytes to value

        public static double ByteArrayToSignedValue(byte[] data, double coeff, short exp, double offset)
        {
            ulong raw = ReadRaw(data);
            int bits = data.Length * 8;
            long signedRaw = bits == 64 ? unchecked((long)raw) : unchecked((long)(raw << (64 - bits))) >> (64 - bits);
            return Scale(signedRaw, coeff, exp) + offset;
        }

        public static double ByteArrayToUnsignedValue(byte[] data, double coeff, short exp, double offset)
        {
            ulong raw = ReadRaw(data);
            return Scale(raw, coeff, exp) + offset;
        }

        #endregion

        #region Value to bytes

        /// <summary>Rounds to the nearest raw value, clamped into the signed range of byteLength bytes.</summary>
        public static byte[] SignedValueToByteArray(ushort byteLength, double value, double coeff, short exp, double offset)
        {
            int bits = CheckLength(byteLength) * 8;
            double r = Unscale(value, coeff, exp, offset);
            double limit = Math.Pow(2, bits - 1);
            long raw;
            if (r >= limit)
            {
                raw = bits == 64 ? long.MaxValue : (1L << (bits - 1)) - 1;
            }
            else if (r < -limit)
            {
                raw = bits == 64 ? long.MinValue : -(1L << (bits - 1));
            }
            else
            {
                raw = (long)r;
            }
            return WriteRaw(unchecked((ulong)raw), byteLength);
        }

        /// <summary>Rounds to the nearest raw value, clamped into the unsigned range of byteLength bytes.</summary>
        public static byte[] UnsignedValueToByteArray(ushort byteLength, double value, double coeff, short exp, double offset)
        {
            int bits = CheckLength(byteLength) * 8;
            double r = Unscale(value, coeff, exp, offset);
            ulong raw;
            if (r >= Math.Pow(2, bits))
            {
                raw = bits == 64 ? ulong.MaxValue : (1UL << bits) - 1;
            }
            else if (r <= 0)
            {
                raw = 0;
            }
            else
            {
                raw = (ulong)r;
            }
            return WriteRaw(raw, byteLength);
        }

        #endregion

        #region Helpers

        private static ulong ReadRaw(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            CheckLength(data.Length);
            ulong raw = 0;
            foreach (byte b in data)
            {
                raw = (raw << 8) | b;
            }
            return raw;
        }

        private static byte[] WriteRaw(ulong raw, int byteLength)
        {
            byte[] result = new byte[byteLength];
            for (int i = byteLength - 1; i >= 0; i--)
            {
                result[i] = (byte)(raw & 0xFF);
                raw >>= 8;
            }
            return result;
        }

        private static int CheckLength(int byteLength)
        {
            if (byteLength < 1 || byteLength > 8)
            {
                throw new ArgumentOutOfRangeException("byteLength", byteLength, "Scaled values have 1 to 8 bytes.");
            }
            return byteLength;
        }

        /// <summary>raw * coeff * 10^-exp, dividing by exact powers of ten where it can.</summary>
        private static double Scale(double raw, double coeff, short exp)
        {
            return exp >= 0 ? raw * coeff / Math.Pow(10, exp) : raw * coeff * Math.Pow(10, -exp);
        }

        /// <summary>The raw value for a scaled value, rounded to the nearest integer (still a double).</summary>
        private static double Unscale(double value, double coeff, short exp, double offset)
        {
            if (coeff == 0 || double.IsNaN(coeff) || double.IsInfinity(coeff))
            {
                throw new ArgumentException("The coefficient must be a finite number other than 0.", "coeff");
            }
            if (double.IsNaN(value) || double.IsNaN(offset))
            {
                throw new ArgumentException("The value must be a number.", "value");
            }
            double r = exp >= 0 ? (value - offset) * Math.Pow(10, exp) / coeff : (value - offset) / (coeff * Math.Pow(10, -exp));
            return Math.Round(r, MidpointRounding.AwayFromZero);
        }

        #endregion
    }
}
