/*
 * A fixed set of brightness modes, each added to a static list by its own constructor. Find
 * returns the entry with a matching index and falls back to UNKNOWN, so Find(1) gives DUTY_CYCLE
 * and Find(5) gives UNKNOWN.
 */
using System.Collections.Generic;

namespace TaltaRio
{
	public sealed class BrightnessMap {
		//States
		private static List<BrightnessMap> myList = new List<BrightnessMap>();
		/// <summary>
		/// Static fields initialize in textual order, so myList must stay declared above these
		/// instances, or the constructor's Add would run on a null list.
		/// </summary>
		public static readonly BrightnessMap STANDARD = new BrightnessMap(0);
		public static readonly BrightnessMap DUTY_CYCLE = new BrightnessMap(1);
		public static readonly BrightnessMap UNKNOWN = new BrightnessMap(2);
		//Members
		private int _index;
		public int index { get { return _index; } set { _index = value; } }
		private BrightnessMap(int index) {
			this.index = index;
			myList.Add(this);
		}
		public static BrightnessMap Find(int index) {
			var x = myList.Find(bx => bx.index == index);
			if (x != null)
				return x;
			else
				return UNKNOWN;
		}
	}
}
