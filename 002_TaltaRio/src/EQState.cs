/*
 * Stores one nullable level per EQ position, numbered from 1 by callers. Unset or out-of-range
 * reads return 0. IsInitialized needs every position set.
 */
using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

namespace TaltaRio
{
	public class EQState : IInitialized {
		private IDebugger debugger;
		private List<ushort?> list;
		public EQState() { }
		public EQState(IDebugger debugger, ushort eqCount) {
			try {
				this.debugger = debugger;
				this.list = new List<ushort?>();
				if (eqCount > 0) {
					// Every position starts as null so IsInitialized can tell unreported levels
					// from a real 0.
					for (ushort i = 0; i < eqCount; i++)
						list.Add(null);
				}
			}
			catch(Exception e) {
				CrestronConsole.PrintLine(string.Format("EQState.Constructor.Exception.{0}", e.Message));
			}
		}
		void Debug(string message) {
			if (debugger != null)
				debugger.Debug(message);
		}
		public ushort GetEQCount() {
			return (ushort)list.Count;
		}
		public ushort GetLevel(ushort index) {
			// Positions are 1-based: with three levels, GetLevel(3) reads list[2], while
			// GetLevel(0) and GetLevel(4) return 0.
			if (index > 0 && index <= list.Count)
				return (list[index - 1] == null) ? (ushort)0 : (ushort)list[index - 1];
			else
				return 0;
		}
		public void SetLevel(ushort index, ushort value) {
			// Out-of-range writes are silently ignored.
			if (index > 0 && index <= list.Count)
				list[index - 1] = value;
		}
		public bool IsInitialized() {
			// An empty list has nothing to check and so counts as initialized.
			foreach (ushort? state in list) {
				if (state == null)
					return false;
			}
			return true;
		}
	}
}
