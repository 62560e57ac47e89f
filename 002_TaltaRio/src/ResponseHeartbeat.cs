using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Marks a received buffer as a heartbeat and adds no decoded fields.
	/// </summary>
	public class ResponseHeartbeat : Response {
		public ResponseHeartbeat(ByteBuffer data) : base(data) { }
	}
}
