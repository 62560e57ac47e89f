using Crestron.SimplSharp;

namespace TaltaRio
{
    /// <summary>
    /// The PortUtil class defines a utility class to get next port number.
    /// </summary>
    public class PortUtil
    {
        #region private field definitions

        /// <summary>
        /// default port
        /// </summary>
        static int _ipPort = 60000;

        #endregion

        #region public methods

        /// <summary>
        /// increments and gets the next port
        /// </summary>
        /// <returns>the next port</returns>
        public static int GetNextLocalPort()
        {
            // increment and get starting port
            return Interlocked.Increment(ref _ipPort);
        }

        #endregion    
    }
}
