/*
 * Two fixed instances add themselves to a static list from the private constructor. Find returns
 * the one with a matching value, or null for any other value, because there is no fallback.
 */
using System.Collections.Generic;

namespace TaltaRio
{
    public sealed class ModeMap
    {
        static List<ModeMap> myList = new List<ModeMap>();
        public static readonly ModeMap CDT100_MKI = new ModeMap(1);
        public static readonly ModeMap CDT100_MKII = new ModeMap(2);

        private ModeMap(ushort value)
        {
            this.value = value;
            myList.Add(this);
        }

        public static ModeMap Find(ushort value)
        {
            return myList.Find(x => x.value == value);
        }

        public ushort value { get; set; }
    }
}
