using Crestron.SimplSharp;
using System;
using CCI.SimplSharp.Library.IO.Utilities;
using CCI.SimplSharp.Library.IO.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TaltaRio
{
    /// <summary>
    /// The ResponseLedBrightness class defines a response string for command functions.
    /// </summary>
    public class ResponseLedBrightness : Response
    {
        #region private fields

        /// <summary>
        /// the selected channel
        /// </summary>
        private ushort channel;

        /// <summary>
        /// the color brightness list
        /// </summary>
        private List<ushort> list;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        public ResponseLedBrightness(ByteBuffer data, List<ushort> list) : base(data)
        {
            // Channel 0 is used for entries built from list replies, where the position in the
            // list gives the channel.
            this.channel = 0;
            // The list is kept by reference; colours are read 1-based by ColorMap index, so entry
            // 0 is red, 1 green, 2 blue.
            this.list = list;
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        public ResponseLedBrightness(ByteBuffer data, ushort channel, List<ushort> list) : base(data)
        {
            // Used for single-channel replies where the channel number is known.
            this.channel = channel;
            this.list = list;
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the channel
        /// </summary>
        /// <returns>the channel</returns>
        public ushort GetChannel()
        {
            // Returns 0 when built by the list constructor.
            return this.channel;
        }

        /// <summary>
        /// gets the color brightness
        /// </summary>
        /// <returns>the color brightness</returns>
        public ushort GetBrightness(ColorMap color)
        {
            // ensure index is in range
            if (color.index > 0 && color.index <= this.list.Count) return this.list[color.index - 1];

            // default unknown
            return 0;
        }    

        /// <summary>
        /// parses the GTSB response brightness
        /// </summary>
        /// <param name="data">byte buffer response</param>
        /// <param name="match">response match data</param>
        /// <param name="channel">channel to update</param>
        /// <returns>new response instance</returns>
        public static ResponseLedBrightness ParseGTSBResponse(ByteBuffer data, Match match, ushort channel)
        {
            // create brightness list
            List<ushort> list = new List<ushort>();

            // add color scaled brightness states
            list.Add(LevelConverter.ScaleToCrestronTSB(Convert.ToUInt16(match.Groups["red"].Value)));
            // The order red, green, blue must match the ColorMap indexes 1, 2, 3 used by
            // GetBrightness.
            list.Add(LevelConverter.ScaleToCrestronTSB(Convert.ToUInt16(match.Groups["green"].Value)));
            // Convert.ToUInt16 throws if the group is empty or out of range, so the regex must
            // capture every colour.
            list.Add(LevelConverter.ScaleToCrestronTSB(Convert.ToUInt16(match.Groups["blue"].Value)));

            // return new instance
            return new ResponseLedBrightness(data, channel, list);
        }	

        #endregion
    }
}
