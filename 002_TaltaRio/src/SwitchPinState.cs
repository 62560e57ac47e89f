using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using System;

namespace TaltaRio
{
    /// <summary>
    /// The SwitchPinState class defines a switch state object.
    /// </summary>
    public class SwitchPinState : IInitialized
    {
        #region private fields

        /// <summary>
        /// the debugger interface
        /// </summary>
        private IDebugger debugger;

        /// <summary>
        /// the current state
        /// </summary>
        private bool? state;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public SwitchPinState()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public SwitchPinState(IDebugger debugger)
        {
            // A null state marks the pin as not yet reported, so IsInitialized stays false until
            // SetState is called.
            try
            {
                this.debugger = debugger;
                this.state = null;
            }
            catch (Exception ex)
            {
                // Construction failures are only printed to the console; the instance is still
                // returned with whatever fields were set.
                CrestronConsole.PrintLine("SwitchPinState.Constructor.Exception." + ex.Message);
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
        /// gets the current state
        /// </summary>
        /// <returns>the current state</returns>
        public ushort GetState()
        {
            // An unknown state reads as 0, the same value as false, so callers cannot tell "off"
            // from "never reported" here.
            return (this.state.HasValue) ? CrestronSimplPlusHelper.ToCrestronBool((bool)this.state) : (ushort)0;
        }

        /// <summary>
        /// sets the new state
        /// </summary>
        /// <param name="state">the new state</param>
        public void SetState(bool state)
        {
            this.state = state;
        }

        /// <summary>
        /// toggles the current state
        /// </summary>
        public void ToggleState()
        {
            // Toggling an unknown state does nothing, so a toggle can never make the pin look
            // initialized.
            if (this.state != null) this.state = !this.state;
        }

        /// <summary>
        /// determines if the class has been initialized
        /// </summary>
        /// <returns>true if initialized, otherwise false</returns>
        public bool IsInitialized()
        {
            // Only SetState makes this true; the parameterless constructor leaves it false as
            // well.
            return this.state.HasValue;
        }    
    
        #endregion
    }
}
