/*
 * Expands a single LED color and state into a per-channel list in which every channel gets the
 * same color and state. Lookups are 1-based.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets; 
using Crestron.SimplSharp.CrestronIO;
using System.Collections.Generic;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    public class ResponseLedColorStateList : Response
    {
        // Fields
        private List<ResponseLedColorState> list;

        // Constructor
        public ResponseLedColorStateList(ByteBuffer data, ColorMap color, StateMap state, DeviceMap type) : base(data)
        {
            list = new List<ResponseLedColorState>();
            // A list has four channels by default, and a TIM_1000 device type gets 15.
            ushort cnt = 4;
            if (type.Equals(DeviceMap.TIM_1000)) cnt = 15;
            for (ushort i = 1; i <= cnt; i++) list.Add(new ResponseLedColorState(data, i, color, state));
        }
        public ushort GetCount()
        {
            return (ushort)list.Count;
        }
        public ColorMap GetColor(ushort index)
        {
            // With 4 entries, index 1 maps to list[0] and index 4 to list[3]. Index 0 or 5 gives
            // null here and false in GetState.
            if (index > 0 && index <= list.Count) return list[index - 1].GetColor(); else return null;
        }
        public bool GetState(ushort index)
        {
            if (index > 0 && index <= list.Count) return list[index - 1].GetState(); else return false;
        }
    }
}
