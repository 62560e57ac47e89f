using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    /// <summary>
    /// The ResponseLedColorBrightness class defines a response string for command functions.
    /// </summary>
    public class ResponseLedColorBrightness : Response
    {
        #region private fields

        /// <summary>
        /// the selected channel
        /// </summary>
        private ushort channel;

        /// <summary>
        /// the color
        /// </summary>
        private ColorMap color;

        /// <summary>
        /// the devie value
        /// </summary>
        private ushort value;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        /// <param name="channel">the selected channel to map</param>
        /// <param name="color">the selected color to map</param>
        /// <param name="value">the selected value to map</param>
        public ResponseLedColorBrightness(ByteBuffer data, ushort channel, ColorMap color, ushort value) : base(data)
        {
            // Channel numbers run from 1 to the list size set by the owning list.
            this.channel = channel;
            // The same colour and value are copied to every channel when built by
            // ResponseLedColorBrightnessList.
            this.color = color;
            // Stored as given, without scaling.
            this.value = value;
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the channel
        /// </summary>
        /// <returns>the channel</returns>
        public ushort GetChannel()
        {
            // 1-based channel number.
            return this.channel;
        }
        
        /// <summary>
        /// gets the color
        /// </summary>
        /// <returns>the color</returns>
        public ColorMap GetColor()
        {
            // May be null if the caller passed null.
            return this.color;
        }
        
        /// <summary>
        /// gets the value
        /// </summary>
        /// <returns>the value</returns>
        public ushort GetValue()
        {
            // Returned unscaled, as received.
            return this.value;
        }

        #endregion
    }
}
