using Crestron.SimplSharp;

namespace TaltaRio
{
    #region public delegates

    /// <summary>
    /// SimplSharp will pick up this class
    /// </summary>
    public class AddressStateEventArgs : CustomEventArgs<AddressState>
    {
        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public AddressStateEventArgs()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="payload">the payload value</param>
        public AddressStateEventArgs(AddressState payload) : base(payload)
        {
        }
    }

    #endregion
}
