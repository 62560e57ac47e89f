using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaltaRio
{/// <summary>
    /// The SwitchState class defines a switch state object.
    /// </summary>
    public class SwitchState : IInitialized
    {
        #region private fields

        /// <summary>
        /// the debugger interface
        /// </summary>
        private IDebugger debugger;

        /// <summary>
        /// the state list
        /// </summary>
        private List<SwitchPinState> list;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public SwitchState()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public SwitchState(IDebugger debugger, ushort pinCount)
        {
            // Pins are created with unknown state, so the whole object stays uninitialized until
            // every pin has been set.
            try
            {
                this.debugger = debugger;
                this.list = new List<SwitchPinState>();
                // With pinCount 0 the list is empty and IsInitialized returns true at once.
                for (ushort index = 0; index < pinCount; index++) this.list.Add(new SwitchPinState(this.debugger));
            }
            catch (Exception ex)
            {
                // If construction fails, list may stay null and every later method would throw on
                // it.
                CrestronConsole.PrintLine("SwitchState.Constructor.Exception." + ex.Message);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// posts a debug message
        /// </summary>
        /// <param name="message">the message to debug</param>
        private void Debug(string message)
        {
            // A null debugger silences debug output rather than throwing.
            if (this.debugger != null) this.debugger.Debug(message);
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the count
        /// </summary>
        /// <returns>the count</returns>
        public ushort GetCount()
        {
            // Pin numbers used by the other methods are 1-based, running from 1 to this count.
            return (ushort)this.list.Count;
        }

        /// <summary>
        /// gets the current state at pin
        /// </summary>
        /// <param name="pin">the pin index to get</param>
        /// <returns>the current states</returns>
        public ushort GetState(ushort pin)
        {
            // ensure index is in range
            if (pin > 0 && pin <= this.list.Count) return this.list[pin - 1].GetState();

            // default unknown
            return 0;
        }    

        /// <summary>
        /// sets the new state
        /// </summary>
        /// <param name="pin">the pin index to set</param>
        /// <param name="state">the new state</param>
        public void SetState(ushort pin, bool state)
        {
            // ensure index is in range
            if (pin > 0 && pin <= this.list.Count) this.list[pin - 1].SetState(state);
        }

        /// <summary>
        /// toggles current state
        /// </summary>
        /// <param name="pin">the pin index to toggle</param>
        public void ToggleState(ushort pin)
        {
            // ensure index is in range
            if (pin > 0 && pin <= this.list.Count) this.list[pin - 1].ToggleState();
        }

        /// <summary>
        /// determines if the class has been initialized
        /// </summary>
        /// <returns>true if initialized, otherwise false</returns>
        public bool IsInitialized()
        {
            // ensure states are initialized
            foreach (SwitchPinState item in this.list) if (!item.IsInitialized()) return false;
            // Every pin must have reported at least once; one unknown pin makes the whole state
            // uninitialized.
            return true;
        }
    
    
        #endregion
    }
}
