/*
 * Tracks one on/off flag as a nullable bool, so that never reported stays separate from off.
 * GetState gives 0 for both off and unknown, so callers must ask IsInitialized to tell them apart.
 */
using System;

using Crestron.SimplSharp;

namespace TaltaRio
{
	public class ArmState : IInitialized {
		private IDebugger debugger;
		private bool? state;
		public ArmState() { }
		public ArmState(IDebugger debugger) {
			try {
				this.debugger = debugger;
				this.state = null;
			}
			catch(Exception e) {
				CrestronConsole.PrintLine(string.Format("ArmState.Constructor.Exception.{0}", e.Message));
			}
		}
		void Debug(string message) {
			if (debugger != null)
				debugger.Debug(message);
		}
		public ushort GetState() {
			return (state == null) ? (ushort)0 : CCI.SimplSharp.Library.IO.Utilities.CrestronSimplPlusHelper.ToCrestronBool((bool)state);
		}
		public void SetState(bool state) {
			this.state = state;
		}
		public void ToggleState() {
			// Toggling does nothing while the state is still unknown, because there is no value to
			// invert.
			if (state != null)
				state = !state;
		}
		public bool IsInitialized() {
			return state != null;
		}
	}
}
