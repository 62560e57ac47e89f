/*
 * Caches the tracking on/off state as a nullable bool, where null means no value has been set yet.
 * GetState reports 0 until SetState runs, and IsInitialized reports whether that has happened.
 * ToggleState only flips a value that already exists, and the parameterless constructor leaves
 * both the debugger and the state null.
 */
using System;
using CCI.SimplSharp.Library.IO.Utilities;

namespace TaltaRio
{
    public class TrackingState : IInitialized
    {
        // Fields
        private IDebugger debugger;
        private bool? state;
        // Constructor
        public TrackingState() { }
        public TrackingState(IDebugger debugger)
        {
            try
            {
                this.debugger = debugger;
                this.state = null;
            }
            catch (Exception x)
            {
                Crestron.SimplSharp.CrestronConsole.PrintLine("TrackingState.Constructor.Exception." + x.Message);
            }
        }
        private void Debug(String message)
        {
            if (debugger != null) debugger.Debug(message);
        }
        public ushort GetState()
        {
            // An unset state reads as 0, the same value a set false state would give, so only
            // IsInitialized can tell the two apart.
            return state != null ? CrestronSimplPlusHelper.ToCrestronBool((bool)state) : (ushort)0;
        }
        public void SetState(bool state)
        {
            this.state = state;
        }
        public void ToggleState()
        {
            // An unset state stays null instead of becoming true or false.
            if (this.state != null) this.state = !this.state;
        }
        public bool IsInitialized()
        {
            return state != null;
        }
    }
}
