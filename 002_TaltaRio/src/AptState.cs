/*
 * Holds one device's APT setting as an AptMap entry. It starts at AptMap.UNKNOWN, so IsInitialized
 * stays false until SetState stores another entry. GetState hands back that entry's value as a
 * ushort.
 */
using System;

using Crestron.SimplSharp;

namespace TaltaRio
{
	public class AptState : IInitialized {
		private IDebugger debugger;
		private AptMap state;
		public AptState() { this.state = AptMap.UNKNOWN; }
		public AptState(IDebugger debugger) {
			try {
				this.debugger = debugger;
				this.state = AptMap.UNKNOWN;
			}
			catch(Exception e) {
				CrestronConsole.PrintLine(string.Format("AptState.Constructor.Exception.{0}", e.Message));
			}
		}
		void Debug(string message) {
			if (debugger != null)
				debugger.Debug(message);
		}
		public ushort GetState() {
			return (ushort)state.value;
		}
		public void SetState(ushort state) {
			// The argument is looked up as an index through FindByIndex, while GetState reports
			// the entry's value field, so what goes in and what comes out are separate fields.
			this.state = AptMap.FindByIndex(state);
		}
		public bool IsInitialized() {
			// This is a reference comparison, so a SetState whose lookup yields UNKNOWN also
			// leaves the state uninitialized.
			return state != AptMap.UNKNOWN;
		}
	}
}
