using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using System;

namespace TaltaRio
{
    /// <summary>
    /// The ButtonState class defines a button state object.
    /// </summary>
    public class ButtonState
    {
        #region private fields

        /// <summary>
        /// the index
        /// </summary>
        private ushort index;

        /// <summary>
        /// the state
        /// </summary>
        private bool state;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public ButtonState()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public ButtonState(ushort index, bool state)
        {
            // Index and state are fixed at construction; there are no setters.
            try
            {
                this.index = index;
                this.state = state;
            }
            catch (Exception ex)
            {
                CrestronConsole.PrintLine("ButtonState.Constructor.Exception." + ex.Message);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the current index
        /// </summary>
        /// <returns>the current index</returns>
        public ushort GetIndex()
        {
            return this.index;
        }

        /// <summary>
        /// gets the current state
        /// </summary>
        /// <returns>the current state</returns>
        public ushort GetState()
        {
            // The stored bool is converted to the SIMPL+ ushort form on every read.
            return CrestronSimplPlusHelper.ToCrestronBool(this.state);
        }

        #endregion
    }
}
