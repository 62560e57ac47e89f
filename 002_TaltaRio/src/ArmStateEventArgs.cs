using Crestron.SimplSharp;

namespace TaltaRio
{
    #region public delegates
    
    /// <summary>
    /// SimplSharp will pick up this class
    /// </summary>
    public class ArmStateEventArgs : CustomEventArgs<ArmState>
    {
        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public ArmStateEventArgs()
        {
        }

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="payload">the payload value</param>
        public ArmStateEventArgs(ArmState payload) : base(payload)
        {
        }
    }

    #endregion
}
