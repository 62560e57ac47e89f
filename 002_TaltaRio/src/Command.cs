using Crestron.SimplSharp;

namespace TaltaRio
{
    /// <summary>
    /// The Command class defines a command response object.
    /// </summary>
    public class Command
    {
        #region private fields

        /// <summary>
        /// the selected command
        /// </summary>
        private string data;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        public Command(string data)
        {
            // The command text is kept exactly as given and returned unchanged by both getters.
            this.data = data;
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the response
        /// </summary>
        /// <returns>the response data</returns>
        public string GetData()
        {
            // Same value as ToString.
            return this.data;
        }

        /// <summary>
        /// gets the formatted response
        /// </summary>
        /// <returns>the formatted response data</returns>
        public override string ToString()
        {
            // Returns the raw command so the object can be used directly in string formatting.
            return this.data;
        }

        #endregion
    }
}
