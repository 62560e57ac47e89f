using System;

namespace TaltaRio
{
    /// <summary>
    /// Crestron analog levels run from 0 to 65535.
    /// </summary>
    public class LevelConverter
    {
        /// <summary>
        /// Multiplying by 257 maps 0-255 onto the full range: 255 becomes 65535 and 128 becomes
        /// 32896.
        /// </summary>
        public static ushort ScaleToCrestronRGB(ushort levelIn)
        {
            return (ushort)(levelIn * 257.0);
        }

        /// <summary>
        /// The division truncates, so 65534 gives 254, not 255.
        /// </summary>
        public static ushort ScaleFromCrestronRGB(ushort levelIn)
        {
            return (ushort)(levelIn / 257.0);
        }

        // args = 0-31, 101-200
        public static ushort ScaleToCrestronCH32(ushort levelIn)
        {
            // Integer division: 150 gives 15 - 1 = 14, and 14 * 7281.67 floors to 101943. Inputs
            // below 10 wrap the ushort.
            ushort temp = (ushort)((levelIn / 10) - 1);
            ushort ret = (ushort)Math.Floor((temp) * 7281.67);
            return ret;
        }

        // args = 0-31, 101-200
        public static ushort ScaleFromCrestronCH32(ushort levelIn)
        {
            // Rounds up: 101943 / 7281.67 is about 14.0, plus 1 gives 15, times 10 gives 150.
            ushort temp = (ushort)Math.Ceiling((levelIn / 7281.67));
            ushort ret = (ushort)((temp + 1) * 10);
            return ret;
        }

        // args = 0-10
        public static ushort ScaleToCrestronTSB(ushort levelIn)
        {
            // Input is divided by 10 first, so 0-9 all map to 0 and 100 maps to 65535.
            ushort temp = (ushort)(levelIn / 10);
            ushort ret = (ushort)Math.Floor((temp) * 6553.5);
            return ret;
        }

        // args = 0-10
        public static ushort ScaleFromCrestronTSB(ushort levelIn)
        {
            ushort temp = (ushort)Math.Ceiling((levelIn / 6553.5));
            ushort ret = (ushort)((temp) * 10);
            return ret;
        }

        /// <summary>
        /// Maps -20..6 onto 0..65535: 0 gives 20 * 65535 / 26 = 50411, computed in int.
        /// </summary>
        public static ushort ScaleToCrestronEQ(short levelIn)
        {
            short min = (short)-20;
            short max = (short)6;
            short adjust = (short)(levelIn - min);
            short scale = (short)(max - min);
            return (ushort)((adjust * 65535) / scale);
        }

        public static short ScaleFromCrestronEQ(ushort levelIn)
        {
            short min = (short)-20;
            short max = (short)6;
            short scale = (short)(max - min);
            double divisor = 65535.0 / scale;
            // Inverse of the above with truncation: 50411 / 2520.58 is 20.0, minus 20 gives 0.
            return (short)(levelIn / divisor + min);
        }
    }
}
