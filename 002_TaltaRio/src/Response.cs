/*
 * Base for parsed device replies. It wraps the received ByteBuffer, subclasses add the decoded
 * fields, and ToString delegates to the buffer.
 */
using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	public class Response {
		private ByteBuffer data;
		public Response() {
			this.data = new ByteBuffer();
		}
		public Response(ByteBuffer data) {
			this.data = data;
		}
		public ByteBuffer GetData() {
			return data;
		}
		public override string ToString() {
			return data.ToString();
		}
	}
}
