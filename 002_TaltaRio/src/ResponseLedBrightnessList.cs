using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using CCI.SimplSharp.Library.IO.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TaltaRio
{
    /// <summary>
    /// The ResponseLedBrightnessList classes defines a response string for command functions.
    /// </summary>
    public class ResponseLedBrightnessList : Response
    {
        #region private fields

        /// <summary>
        /// the led color brightness list
        /// </summary>
        private List<ResponseLedBrightness> list;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        public ResponseLedBrightnessList(ByteBuffer data, List<ResponseLedBrightness> list)
            : base(data)
        {
            // The list is stored by reference; its order defines the 1-based LED index used by
            // GetLedBrightness.
            this.list = list;
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the led count
        /// </summary>
        /// <returns>the led count</returns>
        public ushort GetLedCount()
        {
            // Equals the channelCount passed to the parser that built this object.
            return (ushort)this.list.Count;
        }

        /// <summary>
        /// gets the led color brightness
        /// </summary>
        /// <returns>the led color brightness</returns>
        public ushort GetLedBrightness(ushort index, ColorMap color)
        {
            // ensure index is in range
            if (index > 0 && index <= this.list.Count) return this.list[index - 1].GetBrightness(color);

            // default unknown
            return 0;
        }   

        /// <summary>
        /// parses the GRGB response brightness
        /// </summary>
        /// <param name="data">byte buffer response</param>
        /// <param name="match">response match data</param>
        /// <param name="channelCount">channel count to parse</param>
        /// <returns>new response instance</returns>
        public static ResponseLedBrightnessList ParseGRGBResponse(ByteBuffer data, Match match, ushort channelCount)
        {
            // create response list 
            List<ResponseLedBrightness> list = new List<ResponseLedBrightness>();

            // iterate all channels
            for (ushort channel = 1; channel <= channelCount; channel++)
            {
                // create brightness list
                List<ushort> brightness = new List<ushort>();

                // add color scaled brightness states
                brightness.Add(LevelConverter.ScaleToCrestronRGB(Convert.ToUInt16(match.Groups["red" + channel].Value)));
                // Groups are named by colour plus channel number, for example "green2" for channel
                // 2.
                brightness.Add(LevelConverter.ScaleToCrestronRGB(Convert.ToUInt16(match.Groups["green" + channel].Value)));
                // Blue is the third entry, matching ColorMap index 3.
                brightness.Add(LevelConverter.ScaleToCrestronRGB(Convert.ToUInt16(match.Groups["blue" + channel].Value)));

                // add to response list
                list.Add(new ResponseLedBrightness(data, brightness));
            }

            // return new instance
            return new ResponseLedBrightnessList(data, list);
        }

        /// <summary>
        /// parses the GCH32B response brightness
        /// </summary>
        /// <param name="data">byte buffer response</param>
        /// <param name="match">response match data</param>
        /// <param name="channelCount">channel count to parse</param>
        /// <returns>new response instance</returns>
        public static ResponseLedBrightnessList ParseGCH32BResponse(ByteBuffer data, Match match, ushort channelCount)
        {
            // create response list 
            List<ResponseLedBrightness> list = new List<ResponseLedBrightness>();

            // iterate all channels
            for (ushort channel = 1; channel <= channelCount; channel++)
            {
                // create brightness list
                List<ushort> brightness = new List<ushort>();

                // add color scaled brightness states
                brightness.Add(LevelConverter.ScaleToCrestronCH32(Convert.ToUInt16(match.Groups["red" + channel].Value)));
                // Only red and green are read here, so a blue lookup returns 0 through the range
                // check in GetBrightness.
                brightness.Add(LevelConverter.ScaleToCrestronCH32(Convert.ToUInt16(match.Groups["green" + channel].Value)));

                // add to response list
                list.Add(new ResponseLedBrightness(data, brightness));
            }

            // return new instance
            return new ResponseLedBrightnessList(data, list);
        }
        	
        /// <summary>
        /// parses the GTSB response brightness
        /// </summary>
        /// <param name="data">byte buffer response</param>
        /// <param name="match">response match data</param>
        /// <param name="channelCount">channel count to parse</param>
        /// <returns>new response instance</returns>
        public static ResponseLedBrightnessList ParseGTSBResponse(ByteBuffer data, Match match, ushort channelCount)
        {
            // create response list 
            List<ResponseLedBrightness> list = new List<ResponseLedBrightness>();

            // iterate all channels
            for (ushort channel = 1; channel <= channelCount; channel++)
            {
                // create brightness list
                List<ushort> brightness = new List<ushort>();

                // add color scaled brightness states
                brightness.Add(LevelConverter.ScaleToCrestronTSB(Convert.ToUInt16(match.Groups["red" + channel].Value)));
                // This parser scales with the TSB converter rather than the RGB one used by the
                // GRGB parser.
                brightness.Add(LevelConverter.ScaleToCrestronTSB(Convert.ToUInt16(match.Groups["green" + channel].Value)));
                // Every channel from 1 to channelCount needs its three groups, otherwise Convert
                // throws.
                brightness.Add(LevelConverter.ScaleToCrestronTSB(Convert.ToUInt16(match.Groups["blue" + channel].Value)));

                // add to response list
                list.Add(new ResponseLedBrightness(data, brightness));
            }

            // return new instance
            return new ResponseLedBrightnessList(data, list);
        }	

        #endregion
    }
}
