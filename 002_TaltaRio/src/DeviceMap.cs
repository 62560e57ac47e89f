/*
 * The known device models, each added to a static list with a numeric value. Find returns the
 * matching entry or UNKNOWN, so Find(3) gives C303D and Find(9) gives UNKNOWN. No Equals override
 * is defined, so comparisons between entries are by reference, which works because each entry
 * exists once.
 */
using System.Collections.Generic;

namespace TaltaRio
{
	public sealed class DeviceMap {
		//States
		private static List<DeviceMap> myList = new List<DeviceMap>();
		/// <summary>
		/// myList must stay declared above these instances, because static fields initialize in
		/// textual order.
		/// </summary>
		public static readonly DeviceMap CDT100_MKI = new DeviceMap(0);
		public static readonly DeviceMap CDT100_MKII = new DeviceMap(1);
		public static readonly DeviceMap CDT100_MKIII = new DeviceMap(2);
		public static readonly DeviceMap C303D = new DeviceMap(3);
		public static readonly DeviceMap TIM_1000 = new DeviceMap(4);
		public static readonly DeviceMap CUT4 = new DeviceMap(5);
		public static readonly DeviceMap UNKNOWN = new DeviceMap(6);
		//Members
		private ushort _value;
		public ushort value { get { return _value; } set { _value = value; } }
		private DeviceMap(ushort value) {
			this.value = value;
			myList.Add(this);
		}
		public static DeviceMap Find(ushort value) {
			var x = myList.Find(mx => mx.value == value);
			if (x != null)
				return x;
			else
				return UNKNOWN;
		}
	}
}
