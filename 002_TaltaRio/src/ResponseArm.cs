/*
 * Wraps an arm reply by looking up its numeric state as a StateMap; GetState returns false when
 * that lookup gives null.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using Crestron.SimplSharp.CrestronIO;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    public class ResponseArm : Response
    {
        private StateMap state;
        
        public ResponseArm (ByteBuffer data, ushort state) : base (data) 
        {
            this.state = StateMap.Find (state);
        }
        
        public bool GetState ()
        {
            return state != null ? state.value : false;
        }
    }
}
