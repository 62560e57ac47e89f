/*
 * Keeps one SwitchState per switch, each created with the same pin count and sharing this object's
 * debugger. Switch numbers are 1-based, and pin handling is left to SwitchState. For an
 * out-of-range switch, GetState returns 0 and SetState and ToggleState do nothing. IsInitialized
 * needs every switch initialized, so with zero switches it returns true. DeviceBase builds this
 * with one switch per channel.
 */
using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

namespace TaltaRio
{
	public class SwitchesState : IInitialized {
		private IDebugger debugger;
		private List<SwitchState> list;
		public SwitchesState() { }
		public SwitchesState(IDebugger debugger, ushort switchCount, ushort pinCount) {
			try {
				this.debugger = debugger;
				this.list = new List<SwitchState>();
				for (ushort i = 0; i < switchCount; i++)
					list.Add(new SwitchState(this.debugger, pinCount));
			}
			catch(Exception e) {
				CrestronConsole.PrintLine(string.Format("SwitchesState.Constructor.Exception.{0}", e.Message));
			}
		}
		void Debug(string message) {
			if (debugger != null)
				debugger.Debug(message);
		}
		public ushort GetSwitchCount() {
			return (ushort)list.Count;
		}
		public ushort GetState(ushort sw, ushort pin) {
			// With one switch, only sw = 1 reaches list[0]; 0 and 2 fall through to 0.
			if (sw > 0 && sw <= list.Count)
				return list[sw - 1].GetState(pin);
			else
				return 0;
		}
		public void SetState(ushort sw, ushort pin, bool state) {
			if (sw > 0 && sw <= list.Count)
				list[sw - 1].SetState(pin, state);
		}
		public void ToggleState(ushort sw, ushort pin) {
			if (sw > 0 && sw <= list.Count)
				list[sw - 1].ToggleState(pin);
		}
		public bool IsInitialized() {
			// Stops at the first uninitialized switch; an empty list returns true.
			foreach (SwitchState state in list) {
				if (!state.IsInitialized())
					return false;
			}
			return true;
		}
	}
}
