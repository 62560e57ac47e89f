/*
 * A fixed set of instances, each pairing an index with a value and adding itself to a shared
 * static list from its private constructor. Lookups search that list and fall back to UNKNOWN
 * instead of returning null.
 */
using System.Collections.Generic;

namespace TaltaRio
{
    public sealed class AptMap
    {
        /// <summary>
        /// This must stay above the instances, because static initializers run in text order and
        /// each constructor adds to this list.
        /// </summary>
        static List<AptMap> myList = new List<AptMap>();
        public static readonly AptMap OFF = new AptMap(0, 1);
        public static readonly AptMap SLOW = new AptMap(1, 2);
        public static readonly AptMap MEDIUM = new AptMap(2, 3);
        public static readonly AptMap NORMAL = new AptMap(3, 4);
        public static readonly AptMap UNKNOWN = new AptMap(4, 5);

        private AptMap(int index,
                       int value)
        {
            this.index = index;
            this.value = value;
            myList.Add(this);
        }

        public static AptMap FindByIndex(int index)
        {
            // FindByIndex(2) returns MEDIUM, while FindByIndex(9) matches nothing and returns
            // UNKNOWN.
            AptMap ret = myList.Find(x => x.index == index);
            if (ret != null)
                return ret;

            return UNKNOWN;
        }

        public static AptMap FindByValue(int value)
        {
            AptMap ret = myList.Find(x => x.value == value);
            if (ret != null)
                return ret;

            return UNKNOWN;
        }

        public int index { get; set; }
        public int value { get; set; }
    }
}
