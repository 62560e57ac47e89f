/*
 * Wraps a tracking response's numeric state as a StateMap. A number that StateMap.Find cannot
 * match leaves it null, and GetState then reports false.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets; 
using Crestron.SimplSharp.CrestronIO;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    public class ResponseTracking : Response
    {
        // Fields
        private StateMap state;

        // Constructor
        public ResponseTracking(ByteBuffer data, ushort state) : base(data)
        {
            this.state = StateMap.Find(state);
        }
        public bool GetState()
        {
            return state != null ? state.value : false;
        }
    }
}
