/*
 * Holds a channel number and its red, green and blue values from one response, and passes the raw
 * bytes to the Response base. The values are stored exactly as given, and the getters return them
 * without scaling or range checks.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets; 
using Crestron.SimplSharp.CrestronIO;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    public class ResponseLedColorBrightnessGroup : Response
    {
        // Fields
        private ushort channel;
        private ushort red;
        private ushort green;
        private ushort blue;

        // Constructor
        public ResponseLedColorBrightnessGroup(ByteBuffer data, ushort channel, ushort red, ushort green, ushort blue) : base(data)
        {
            this.channel = channel;
            this.red = red;
            this.green = green;
            this.blue = blue;
        }
        public ushort GetChannel()
        {
            return channel;
        }
        public ushort GetRed()
        {
            return red;
        }
        public ushort GetGreen()
        {
            return green;
        }
        public ushort GetBlue()
        {
            return blue;
        }
    }
}
