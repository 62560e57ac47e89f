/*
 * EQ levels, each pairing an index with a value one higher. FindByIndex(1) gives MEDIUM while
 * FindByValue(1) gives LOW, so callers must use the lookup that matches the number they hold.
 * Unmatched numbers return UNKNOWN, which FindByIndex(3) and FindByValue(4) also reach directly.
 */
using System.Collections.Generic;

namespace TaltaRio
{
	public sealed class EQMap {
		//States
		private static List<EQMap> myList = new List<EQMap>();
		/// <summary>
		/// These rely on myList being initialized first, since static fields run in declaration
		/// order.
		/// </summary>
		public static readonly EQMap LOW = new EQMap(0, 1);
		public static readonly EQMap MEDIUM = new EQMap(1, 2);
		public static readonly EQMap HIGH = new EQMap(2, 3);
		public static readonly EQMap UNKNOWN = new EQMap(3, 4);
		//Members
		private int _index;
		public int index { get { return _index; } set { _index = value; } }
		private int _value;
		public int value { get { return _value; } set { _value = value; } }
		private EQMap(int index, int value) {
			this.index = index;
			this.value = value;
			myList.Add(this);
		}
		public static EQMap FindByIndex(int index) {
			var x = myList.Find(cx => cx.index == index);
			if (x != null)
				return x;
			else
				return UNKNOWN;
		}
		public static EQMap FindByValue(int value) {
			var x = myList.Find(cx => cx.value == value);
			if (x != null)
				return x;
			else
				return UNKNOWN;
		}
	}
}
