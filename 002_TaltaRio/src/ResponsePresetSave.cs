using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    /// <summary>
    /// The ResponsePresetSave class defines a response string for the preset save function.
    /// </summary>
    public class ResponsePresetSave : Response
    {
        #region private fields

        /// <summary>
        /// the preset index
        /// </summary>
        private ushort preset;

        #endregion

        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="data">the byte buffer</param>
        /// <param name="preset">the preset index</param>
        public ResponsePresetSave(ByteBuffer data, ushort preset) : base(data)
        {
            // The preset index is stored as given, with no range check.
            this.preset = preset;
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the preset index
        /// </summary>
        /// <returns>the preset index</returns>
        public ushort GetPreset()
        {
            return this.preset;
        }

        #endregion
    }
}
