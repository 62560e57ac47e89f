/*
 * Builds device command text as Command objects and maps CDT100 MKII/MKIII indexes onto channel
 * and switch numbers. Each builder is a static method with no shared state, so calls can come in
 * any order. A builder joins a keyword with its arguments, separated by spaces. Map arguments
 * supply either their value or their index, depending on the command. ChannelMapper passes other
 * device types through, returning the index unchanged as the channel and switch 1.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using Crestron.SimplSharp.CrestronIO;
using System;

namespace TaltaRio
{
    /// <summary>
    /// Provides functions used to build commands usable on a device
    /// </summary>
    public class CommandBuilder 
    {
        /// <summary>
        /// VERSION is used as the heartbeat because ResponseParser turns any "ACK VERSION ..."
        /// reply into a ResponseHeartbeat.
        /// </summary>
        public static Command DoHeartbeat ()
        {
            return new Command ("VERSION");
        }

        /// <summary>
        /// Unlike most setters here, this one sends the mode's value rather than its index.
        /// </summary>
        public static Command SetMode (ModeMap mode)
        {
            return new Command ("SMKMD " + mode.value);
        }

        /// <summary>
        /// The IP and port are joined by a colon with no space, forming a single argument after
        /// SASIP.
        /// </summary>
        public static Command StartAsync (string localIP, int localPort)
        {
            return new Command ("SASIP " + localIP + ":" + localPort);
        }

        public static Command GetAddress ()
        {
            return new Command ("GAS");
        }

        public static Command GetArmC ()
        {
            return new Command ("GARMC");
        }

        /// <summary>
        /// The parser treats the ACK for SARMC and for GARMC the same way, producing a ResponseArm.
        /// </summary>
        public static Command SetArmC (StateMap state)
        {
            return new Command ("SARMC " + state.index);
        }

        /// <summary>
        /// Sends QUERY; its reply carries the PP1 to PP4 states and is parsed into a
        /// ResponsePhantomList.
        /// </summary>
        public static Command GetPhantom ()
        {
            return new Command ("QUERY");
        }

        /// <summary>
        /// For example, channel 2 with a state index of 1 gives "PP 2 1". The parser reads an echo
        /// with channel 0 as a list response.
        /// </summary>
        public static Command SetPhantom (ushort channel, StateMap state)
        {
            return new Command ("PP " + channel + " " + state.index);
        }

        public static Command GetLedCH32State (ushort channel)
        {
            return new Command ("GCH32 " + channel);
        }

        public static Command GetLedTSState(ushort channel)
        {
            return new Command("GTS " + channel);
        }

        /// <summary>
        /// Color value and state index are joined by "=". The parser's SCH32 pattern expects a
        /// single R or G letter before it.
        /// </summary>
        public static Command SetLedCH32State (ushort channel, ColorMap color, StateMap state)
        {
            return new Command ("SCH32 " + channel + " " + color.value + "=" + state.index);
        }

        public static Command SetLedTSState(ushort channel, ColorMap color, StateMap state)
        {
            return new Command("STS " + channel + " " + color.value + "=" + state.index);
        }

        public static Command GetLedCH32Brightness (ushort channel)
        {
            return new Command ("GCH32B " + channel);
        }

        public static Command GetLedRGBBrightness (ushort channel)
        {
            return new Command ("GRGB " + channel);
        }

        public static Command GetLedTSBrightness(ushort channel)
        {
            return new Command("GTSB " + channel);
        }

        /// <summary>
        /// The level is sent as given, without scaling. Only the parsed reply is rescaled, through
        /// LevelConverter.ScaleToCrestronCH32.
        /// </summary>
        public static Command SetLedCH32Bright (ushort channel, ColorMap color, ushort level)
        {
            return new Command ("SCH32B " + channel + " " + color.value + "=" + level);
        }

        /// <summary>
        /// The three levels follow the channel, separated by spaces, and are sent unscaled. The
        /// parser rescales the echo with ScaleToCrestronRGB.
        /// </summary>
        public static Command SetLedRGBBright (ushort channel, ushort red, ushort green, ushort blue)
        {
            return new Command ("SRGB " + channel + " " + red + " " + green + " " + blue);
        }

        public static Command SetLedTSBright(ushort channel, ColorMap color, ushort level)
        {
            return new Command("STSB " + channel + " " + color.value + "=" + level);
        }

        /// <summary>
        /// The preset number is fixed at 0.
        /// </summary>
        public static Command PresetSave ()
        {
            return new Command ("SAVE 0");
        }

        public static Command PresetLoad ()
        {
            return new Command ("LOAD 0");
        }

        public static Command SetIdentify (StateMap state)
        {
            return new Command ("ID " + state.index);
        }

        public static Command SetFind ()
        {
            return new Command ("FU");
        }

        public static Command SetDefaults()
        {
            return new Command("DEFAULTS");
        }

        public static Command GetApt() 
        {
            return new Command("APT");
        }

        public static Command SetApt(AptMap apt)
        {
            return new Command("APT " + apt.index);
        }

        public static Command GetTracking()
        {
            return new Command("TRACKING");
        }

        public static Command SetTracking(StateMap state)
        {
            return new Command("TRACKING " + state.index);
        }

        public static Command GetEQ(EQMap eq)
        {
            return new Command("EQ " + eq.index);
        }

        /// <summary>
        /// A negative value produces a leading '-'. The parser's EQ pattern accepts this with "-?".
        /// </summary>
        public static Command SetEQ(EQMap eq, short value)
        {
            return new Command("EQ " + eq.index + " " + value);
        }

        public static Command GetNoiseSup()
        {
            return new Command("NOISESUP");
        }

        public static Command SetNoiseSup(StateMap state)
        {
            return new Command("NOISESUP " + state.index);
        }
    }

    /// <summary>
    /// Provides mapping to translate CDT messages from implicit 
    /// to explicit channel and switch values
    /// </summary>
    public class ChannelMapper 
    {
        /// <summary>
        /// For CDT100 MKII/MKIII, indexes 1 to 4 map to themselves, and 5 to 12 map in pairs: 5 and
        /// 6 go to 1, 7 and 8 to 2, and so on. For example, 11 gives 4. Any other index gives 0.
        /// </summary>
        public static ushort MapChannel (DeviceMap device, ushort index)
        {
            if (device.Equals (DeviceMap.CDT100_MKII) || device.Equals (DeviceMap.CDT100_MKIII))
            {
                if (index == 1 || index == 5 || index == 6)
                    return 1;
                if (index == 2 || index == 7 || index == 8)
                    return 2;
                if (index == 3 || index == 9 || index == 10)
                    return 3;
                if (index == 4 || index == 11 || index == 12)
                    return 4;
                return 0;
            }

            return index;
        }

        /// <summary>
        /// For CDT100 MKII/MKIII, 1 to 4 give switch 1, odd 5 to 11 give 2, and even 6 to 12 give
        /// 3. Combined with MapChannel, index 8 becomes channel 2, switch 3. Any other index gives
        /// 0.
        /// </summary>
        public static ushort MapSwitch (DeviceMap device, ushort index)
        {
            if (device.Equals (DeviceMap.CDT100_MKII) || device.Equals (DeviceMap.CDT100_MKIII))
            {
                if (index == 1 || index == 2 || index == 3 || index == 4)
                    return 1;
                if (index == 5 || index == 7 || index == 9 || index == 11)
                    return 2;
                if (index == 6 || index == 8 || index == 10 || index == 12)
                    return 3;
                return 0;
            }

            return 1;
        }
    }
}
