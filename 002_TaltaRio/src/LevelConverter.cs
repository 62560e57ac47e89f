/*
 * Converts levels between device ranges and the 0 to 65535 range used on the Crestron side. Most
 * pairs scale with shared constants, while EQ maps a fixed range of -20 to 6. Each To/From pair is
 * roughly inverse, but the casts, floors and ceilings mean a round trip need not give back the
 * starting value.
 */
using System;

namespace TaltaRio
{
    public class LevelConverter
    {
        public static ushort ScaleToCrestronRGB(ushort levelIn)
        {
            return (ushort)(levelIn * Constants.SCALE_255);
        }

        public static ushort ScaleFromCrestronRGB(ushort levelIn)
        {
            return (ushort)(levelIn / Constants.SCALE_255);
        }

        // args = 0-31, 101-200
        public static ushort ScaleToCrestronCH32(ushort levelIn)
        {
            // Integer division: 50 gives 5 - 1 = 4, and 4 * 7281.67 floors to 29126. Inputs
            // below 10 give 0 and inputs above 100 give 65535.
            int temp = Math.Max((levelIn / 10) - 1, 0);
            return (ushort)Math.Min(Math.Floor(temp * Constants.SCALE_9), ushort.MaxValue);
        }

        // args = 0-31, 101-200
        public static ushort ScaleFromCrestronCH32(ushort levelIn)
        {
            // Rounds up: 29126 / 7281.67 is about 4.0, plus 1 gives 5, times 10 gives 50.
            ushort temp = (ushort)Math.Ceiling(levelIn / Constants.SCALE_9);
            // An input of 0 gives (0 + 1) * 10 = 10, so the result is never below 10.
            return (ushort)((temp + 1) * 10);
        }

        // args = 0-10
        public static ushort ScaleToCrestronTSB(ushort levelIn)
        {
            // Integer division drops the units digit first, so inputs 10 to 19 all give the same
            // result.
            ushort temp = (ushort)(levelIn / 10);
            return (ushort)Math.Floor(temp * Constants.SCALE_10);
        }

        // args = 0-10
        public static ushort ScaleFromCrestronTSB(ushort levelIn)
        {
            ushort temp = (ushort)Math.Ceiling(levelIn / Constants.SCALE_10);
            // The quotient is rounded up and then multiplied by 10, so results are always
            // multiples of 10.
            return (ushort)(temp * 10);
        }

        public static ushort ScaleToCrestronEQ(short levelIn)
        {
            short min = -20;
            short max = 6;
            short adjust = (short)(levelIn - min);
            short scale = (short)(max - min);
            // An input of -20 gives 0 and an input of 6 gives 65535. In an unchecked context,
            // inputs past that range wrap in the ushort cast, so 7 gives 68055 - 65536 = 2519.
            return (ushort)((adjust * 65535) / scale);
        }

        public static short ScaleFromCrestronEQ(ushort levelIn)
        {
            short min = -20;
            short max = 6;
            short scale = (short)(max - min);
            double divisor = 65535.0 / scale;
            // Inverse of the above, rounded to the nearest step: 50411 / 2520.58 is 20.0, minus 20
            // gives 0.
            return (short)Math.Round(levelIn / divisor + min);
        }
    }
}
