using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Holds one StateMap per LED color, looked up by the ColorMap's index as a 1-based position.
	/// An out-of-range index or a null entry reads as off. The two-argument constructor leaves the
	/// channel at 0.
	/// </summary>
	public class ResponseLedState : Response {
		private ushort channel;
		private List<StateMap> list;
		public ResponseLedState(ByteBuffer data, List<StateMap> list) : base(data) {
			this.channel = 0;
			this.list = list;
		}
		public ResponseLedState(ByteBuffer data, ushort channel, List<StateMap> list) : base(data) {
			this.channel = channel;
			this.list = list;
		}
		public ushort GetChannel() {
			return channel;
		}
		public bool GetState(ColorMap color) {
			if (color.index > 0 && color.index <= list.Count)
				return (list[color.index - 1] != null) ? list[color.index - 1].value : false;
			else
				return false;
		}
		/// <summary>
		/// Fills positions 1, 2 and 3 from the red, green and blue groups in that order, so
		/// GetState expects ColorMap indices in the same order. ushort.Parse throws if a group did
		/// not capture digits.
		/// </summary>
		public static ResponseLedState ParseGTSResponse(ByteBuffer data, ushort channel, Match match) {
			List<StateMap> states = new List<StateMap>();
			states.Add(StateMap.Find(ushort.Parse(match.Groups["red"].Value)));
			states.Add(StateMap.Find(ushort.Parse(match.Groups["green"].Value)));
			states.Add(StateMap.Find(ushort.Parse(match.Groups["blue"].Value)));
			return new ResponseLedState(data, channel, states);
		}
	}
}
