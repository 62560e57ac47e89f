using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Converts the raw number through StateMap.Find when built. GetState reports off if that
	/// lookup yields null.
	/// </summary>
	public class ResponseNoiseSup : Response {
		private StateMap state;
		public ResponseNoiseSup(ByteBuffer data, ushort state) : base(data) {
			this.state = StateMap.Find(state);
		}
		public bool GetState() {
			return (state != null) ? state.value : false;
		}
	}
}
