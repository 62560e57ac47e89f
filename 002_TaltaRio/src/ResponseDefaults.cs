using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    /// <summary>
    /// The ResponseDefaults class defines a response string for the defaults function.
    /// </summary>
    public class ResponseDefaults : Response
    {
        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        public ResponseDefaults(ByteBuffer data) : base(data)
        {
        }

        #endregion
    }
}
