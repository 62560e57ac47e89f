using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using CCI.SimplSharp.Library.IO.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaRio
{
    /// <summary>
    /// The ResponseLedColorBrightnessList class defines a response string for command functions.
    /// </summary>
    public class ResponseLedColorBrightnessList : Response
    {
        #region private fields

        /// <summary>
        /// the led color brightness list
        /// </summary>
        private List<ResponseLedColorBrightness> list;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        /// <param name="value">the selected value to map</param>
        /// <param name="color">the selected color to map</param>
        /// <param name="type">the device type</param>
        public ResponseLedColorBrightnessList (ByteBuffer data, ColorMap color, ushort value, DeviceMap type) : base(data)
        {
            // create list
            this.list = new List<ResponseLedColorBrightness>();

            // determine max talkback
            ushort max = (type.Equals(DeviceMap.TIM_1000)) ? (ushort)15 : (ushort)4;

            // loop all items for state 
            for (ushort index = 1; index <= max; index++) this.list.Add(new ResponseLedColorBrightness(data, index, color, value));       
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the list count
        /// </summary>
        /// <returns>the count</returns>
        public ushort GetCount()
        {
            // TIM_1000 gives 15 entries; any other device type gives 4.
            return (ushort)this.list.Count;
        }

        /// <summary>
        /// gets the indexed item color
        /// </summary>
        /// <param name="index">the index of item</param>
        /// <returns>the current value</returns>
        public ColorMap GetColor(ushort index)
        {
            // ensure index is in range
            if (index > 0 && index <= this.list.Count) return this.list[index - 1].GetColor();

            // default unknown
            return null;
        }

        /// <summary>
        /// gets the indexed item value
        /// </summary>
        /// <param name="index">the index of item</param>
        /// <returns>the current value</returns>
        public ushort GetValue(ushort index)
        {
            // ensure index is in range
            if (index > 0 && index <= this.list.Count) return this.list[index - 1].GetValue();

            // default unknown
            return 0;
        }    

        #endregion
    }
}
