using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using System;

namespace TaltaRio
{
    /// <summary>
    /// The PhantomState class defines a phantom state object.
    /// </summary>
    public class PhantomState : IInitialized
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
        public PhantomState()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public PhantomState(IDebugger debugger)
        {
            try
            {
                this.debugger = debugger;
                this.state = null;
            }
            catch (Exception ex)
            {
                CrestronConsole.PrintLine("PhantomState.Constructor.Exception." + ex.Message);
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
            if (this.state != null) this.state = !this.state;
        }

        /// <summary>
        /// determines if the class has been initialized
        /// </summary>
        /// <returns>true if initialized, otherwise false</returns>
        public bool IsInitialized()
        {
            return this.state.HasValue;
        }    
    
        #endregion
    }
}
