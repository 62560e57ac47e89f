/*
 * One LED color's on/off state and brightness, each nullable so unreported values stay distinct.
 * Getters return 0 while a value is unset. IsInitialized needs both values.
 */
using System;

using Crestron.SimplSharp;

namespace TaltaRio
{
	public class LedColorState : IInitialized {
		private IDebugger debugger;
		private bool? state;
		private ushort? brightness;
		public LedColorState() { }
		public LedColorState(IDebugger debugger) {
			try {
				this.debugger = debugger;
				this.state = null;
				this.brightness = null;
			}
			catch(Exception e) {
				CrestronConsole.PrintLine(string.Format("LedColorState.Constructor.Exception.{0}", e.Message));
			}
		}
		void Debug(string message) {
			if (debugger != null)
				debugger.Debug(message);
		}
		public ushort GetState() {
			return (state == null) ? (ushort)0 : CCI.SimplSharp.Library.IO.Utilities.CrestronSimplPlusHelper.ToCrestronBool((bool)state);
		}
		public ushort GetBrightness() {
			return (brightness == null) ? (ushort)0 : (ushort)brightness;
		}
		public void SetState(bool state) {
			this.state = state;
		}
		public void ToggleState() {
			// Has no effect until SetState has given a known state to invert.
			if (state != null)
				state = !state;
		}
		public void SetBrightness(ushort value) {
			// Stored as given, without scaling or range check.
			brightness = value;
		}
		public bool IsInitialized() {
			return !(state == null || brightness == null);
		}
	}
}
