using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Always holds exactly four phantom entries, for channels 1 to 4. The first constructor takes
	/// one state per channel; the second applies one state to all four. GetState takes a 1-based
	/// channel and returns false outside 1..4, so GetState(4) reads list[3] and GetState(5) is
	/// false.
	/// </summary>
	public class ResponsePhantomList : Response {
		private List<ResponsePhantom> list;
		public ResponsePhantomList(ByteBuffer data, StateMap state1, StateMap state2, StateMap state3, StateMap state4) : base(data) {
			this.list = new List<ResponsePhantom>();
			list.Add(new ResponsePhantom(data, 1, state1));
			list.Add(new ResponsePhantom(data, 2, state2));
			list.Add(new ResponsePhantom(data, 3, state3));
			list.Add(new ResponsePhantom(data, 4, state4));
		}
		public ResponsePhantomList(ByteBuffer data, StateMap state) : base(data) {
			this.list = new List<ResponsePhantom>();
			list.Add(new ResponsePhantom(data, 1, state));
			list.Add(new ResponsePhantom(data, 2, state));
			list.Add(new ResponsePhantom(data, 3, state));
			list.Add(new ResponsePhantom(data, 4, state));
		}
		public ushort GetCount() {
			return (ushort)list.Count;
		}
		public bool GetState(ushort index) {
			if (index > 0 && index <= list.Count)
				return list[index - 1].GetState();
			else
				return false;
		}
	}
}
