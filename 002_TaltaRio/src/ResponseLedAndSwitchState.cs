using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Pairs an LED reply and a switch reply from one buffer, and delegates lookups to them.
	/// Indexing and out-of-range results therefore follow ResponseLedState and ResponseSwitchState.
	/// </summary>
	public class ResponseLedAndSwitchState : Response {
		private ResponseLedState led;
		private ResponseSwitchState sw;
		public ResponseLedAndSwitchState(ByteBuffer data, ResponseLedState led, ResponseSwitchState sw) : base(data) {
			this.led = led;
			this.sw = sw;
		}
		public bool GetLedState(ColorMap color) {
			return led.GetState(color);
		}
		public bool GetSwitchState(ushort pin) {
			return sw.GetState(pin);
		}
	}
}
