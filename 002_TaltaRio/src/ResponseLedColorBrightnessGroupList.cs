using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
	/// <summary>
	/// Builds one brightness group per LED group from the same buffer and the same red, green and
	/// blue arguments. Groups are numbered from 1, and getters return 0 outside that range.
	/// </summary>
	public class ResponseLedColorBrightnessGroupList : Response {
		private List<ResponseLedColorBrightnessGroup> list;
		public ResponseLedColorBrightnessGroupList(ByteBuffer data, ushort red, ushort green, ushort blue, DeviceMap type) : base(data) {
			this.list = new List<ResponseLedColorBrightnessGroup>();
			// Group count is 4 by default and 15 only for TIM_1000. For example, GetRed(15) reads
			// list[14] on a TIM_1000 but returns 0 on any other model.
			ushort count = 4;
			// Equals here is reference equality, which is enough because each DeviceMap entry is a
			// single shared instance.
			if (type.Equals(DeviceMap.TIM_1000))
				count = 15;
			for (ushort i = 1; i <= count; i++)
				list.Add(new ResponseLedColorBrightnessGroup(data, i, red, green, blue));
		}
		public ushort GetCount() {
			return (ushort)list.Count;
		}
		public ushort GetRed(ushort index) {
			if (index > 0 && index <= list.Count)
				return list[index - 1].GetRed();
			else
				return 0;
		}
		public ushort GetGreen(ushort index) {
			if (index > 0 && index <= list.Count)
				return list[index - 1].GetGreen();
			else
				return 0;
		}
		public ushort GetBlue(ushort index) {
			if (index > 0 && index <= list.Count)
				return list[index - 1].GetBlue();
			else
				return 0;
		}
	}
}
