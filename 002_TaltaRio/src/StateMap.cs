/*
 * Two fixed instances, OFF and ON, add themselves to a static list from the private constructor.
 * Both Find overloads return null when nothing matches, for example Find(2) or Find("on"), since
 * the name comparison is case-sensitive.
 */
using System.Collections.Generic;

namespace TaltaRio
{
    public sealed class StateMap
    {
        /// <summary>
        /// This must stay above OFF and ON, because static initializers run in text order and the
        /// constructor adds to this list.
        /// </summary>
        static List<StateMap> myList = new List<StateMap>();
        public static readonly StateMap OFF = new StateMap(0, false, "OFF");
        public static readonly StateMap ON = new StateMap(1, true, "ON");

        private StateMap(ushort index,
                         bool value,
                         string name)
        {
            this.index = index;
            this.value = value;
            this.name = name;
            myList.Add(this);
        }

        public static StateMap Find(ushort index)
        {
            return myList.Find(x => x.index == index);
        }

        public static StateMap Find(string name)
        {
            return myList.Find(x => x.name == name);
        }

        public ushort index { get; set; }
        public bool value { get; set; }
        public string name { get; set; }
    }
}
