using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Carries the preset number passed in, alongside the raw buffer.
	/// </summary>
	public class ResponsePresetLoad : Response {
		private ushort preset;
		public ResponsePresetLoad(ByteBuffer data, ushort preset) : base(data) {
			this.preset = preset;
		}
		public ushort GetPreset() {
			return preset;
		}
	}
}
