using Crestron.SimplSharp;

namespace TaltaRio
{
    #region public delegates
    
    /// <summary>
    /// SimplSharp will pick up this class
    /// </summary>
    public class LedStateEventArgs : CustomEventArgs<LedsState>
    {
        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public LedStateEventArgs()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="payload">the payload value</param>
        public LedStateEventArgs(LedsState payload) : base(payload)
        {
        }
    }

    #endregion
}
