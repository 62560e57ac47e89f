/*
 * Holds one button's index and its StateMap state from a response, and hands the raw bytes to the
 * Response base. GetState returns that StateMap's boolean value.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets; 
using Crestron.SimplSharp.CrestronIO;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    public class ResponseButtonState : Response
    {
        // Fields
        private ushort index;
        private StateMap state;

        // Constructor
        public ResponseButtonState(ByteBuffer data, ushort index, StateMap state) : base(data)
        {
            this.index = index;
            this.state = state;
        }
        public ushort GetIndex()
        {
            return index;
        }
        public bool GetState()
        {
            return state.value;
        }
    }
}
