using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    /// <summary>
    /// The ResponseAddress class defines a response string for address functions.
    /// </summary>
    public class ResponseAddress : Response
    {
        #region private fields

        /// <summary>
        /// the address
        /// </summary>
        private string address;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        /// <param name="address">the address</param>
        public ResponseAddress(ByteBuffer data, string address) : base(data)
        {
            // The address is kept as the raw string given, with no parsing or validation.
            this.address = address;
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the address
        /// </summary>
        /// <returns>the address</returns>
        public string GetAddress()
        {
            // May be null if the caller passed null.
            return this.address;
        }

        #endregion
    }
}
