using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// One channel's state for one LED color, as decoded from a reply.
	/// </summary>
	public class ResponseLedColorState : Response {
		private ushort channel;
		private ColorMap color;
		private StateMap state;
		public ResponseLedColorState(ByteBuffer data, ushort channel, ColorMap color, StateMap state) : base(data) {
			this.channel = channel;
			this.color = color;
			this.state = state;
		}
		public ushort GetChannel() {
			return channel;
		}
		public ColorMap GetColor() {
			return color;
		}
		public bool GetState() {
			// A missing StateMap reads as off.
			return (state != null) ? state.value : false;
		}
	}
}
