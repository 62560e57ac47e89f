/*
 * A fixed set of three LED colors, each with a numeric index, a one-letter value and a name, and
 * each searchable by any of the three. Every instance adds itself to a shared static list when it
 * is constructed. The three Find methods search that list and return null when nothing matches.
 */
using System.Collections.Generic;

namespace TaltaRio
{
    public sealed class ColorMap
    {
        // Data
        private static List<ColorMap> myList = new List<ColorMap>();
        /// <summary>
        /// The list declared above must stay before these fields, because static initializers run
        /// in textual order and each constructor call adds to that list.
        /// </summary>
        public static readonly ColorMap RED = new ColorMap(1, "R", "red");
        public static readonly ColorMap GREEN = new ColorMap(2, "G", "green");
        public static readonly ColorMap BLUE = new ColorMap(3, "B", "blue");

        // Fields
        private int _index;
        private string _value;
        private string _name;

        // Properties
        public int index { get { return _index; } set { _index = value; } }
        public string value { get { return _value; } set { _value = value; } }
        public string name { get { return _name; } set { _name = value; } }

        // Constructor
        private ColorMap(int index, string value, string name)
        {
            this.index = index;
            this.value = value;
            this.name = name;
            myList.Add(this);
        }
        public static ColorMap Find(int index)
        {
            // The device classes look colors up by this 1-based index, so 1 gives RED, 3 gives
            // BLUE and 0 gives null.
            return myList.Find(x => x.index == index);
        }
        public static ColorMap FindByValue(string value)
        {
            return myList.Find(x => x.value == value);
        }
        public static ColorMap FindByName(string name)
        {
            return myList.Find(x => x.name == name);
        }
    }
}
