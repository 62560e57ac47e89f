using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    /// <summary>
    /// The ResponseApt class defines a response string for command functions.
    /// </summary>
    public class ResponseApt : Response
    {
        #region private fields

        /// <summary>
        /// the curret apt state
        /// </summary>
        private AptMap state;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        /// <param name="state">the apt state</param>
        public ResponseApt(ByteBuffer data, ushort state) : base(data)
        {
            // FindByIndex may return null for an unmatched value; GetState turns that into
            // UNKNOWN.
            this.state = AptMap.FindByIndex(state);
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the apt state
        /// </summary>
        /// <returns>the apt state as ushort</returns>
        public ushort GetState()
        {
            // An unmatched state reports the UNKNOWN index instead of returning null to the
            // caller.
            return (this.state != null) ? (ushort)this.state.index : (ushort)AptMap.UNKNOWN.index;
        }

        #endregion
    }
}
