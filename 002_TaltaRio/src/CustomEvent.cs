using Crestron.SimplSharp;
using System;

namespace TaltaRio
{
    #region public delegates
    
    /// <summary>
    /// SimplSharp will pick up this class
    /// </summary>
    public class CustomEventArgs<T> : EventArgs
    {
        /// <summary>
        /// the value payload
        /// </summary>
        private T v;

        /// <summary>
        /// gets or sets the value payload
        /// </summary>
        public T payload
        {
            // The payload is mutable, so handlers sharing one args instance see each other's
            // changes.
            get { return this.v; }
            set { this.v = value; }
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public CustomEventArgs()
        {
            // For reference payloads such as ButtonState this leaves the payload null.
            payload = default(T);
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="payload">the payload value</param>
        public CustomEventArgs(T payload)
        {
            // The payload is stored as is; a reference payload is shared with the sender, not
            // copied.
            this.payload = payload;
        }
    }

    /// <summary>
    /// int specialization
    /// </summary>
    public class IntegerEventArgs : CustomEventArgs<ushort>
    {
        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public IntegerEventArgs()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="payload">the payload value</param>
        public IntegerEventArgs(ushort payload) : base(payload)
        {
        }
    }

    /// <summary>
    /// ButtonState specialization
    /// </summary>
    public class ButtonStateEventArgs : CustomEventArgs<ButtonState>
    {
        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public ButtonStateEventArgs()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="payload">the payload value</param>
        public ButtonStateEventArgs(ButtonState payload) : base(payload)
        {
        }
    }

    #endregion
}
