using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// A single channel's phantom state. A null StateMap reads as off.
	/// </summary>
	public class ResponsePhantom : Response {
		private ushort channel;
		private StateMap state;
		public ResponsePhantom(ByteBuffer data, ushort channel, StateMap state) : base(data) {
			this.channel = channel;
			this.state = state;
		}
		public ushort GetChannel() {
			return channel;
		}
		public bool GetState() {
			return (state != null) ? state.value : false;
		}
	}
}
