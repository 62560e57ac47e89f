using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Holds one StateMap per switch pin, numbered from 1. A null entry or an index outside
	/// 1..Count reads as off, so GetState(0) is always false.
	/// </summary>
	public class ResponseSwitchState : Response {
		private List<StateMap> list;
		public ResponseSwitchState(ByteBuffer data, List<StateMap> list) : base(data) {
			this.list = list;
		}
		public ushort GetCount() {
			return (ushort)list.Count;
		}
		public bool GetState(ushort index) {
			if (index > 0 && index <= list.Count)
				return (list[index - 1] != null) ? list[index - 1].value : false;
			else
				return false;
		}
	}
}
