// Small working replacement for the CCI.SimplSharp.Library IO namespaces, which no registry
// serves: a growable byte buffer, SIMPL+ boolean helpers, ASCII encoding and the queue levels.
using System.Collections.Generic;
using System.Text;

namespace CCI.SimplSharp.Library.IO.Common
{
    /// <summary>
    /// Growable byte buffer; its text is the bytes read as ASCII.
    /// </summary>
    public class ByteBuffer
    {
        private readonly List<byte> bytes = new List<byte>();

        public void Append(byte[] data, int count)
        {
            for (int i = 0; i < count; i++)
                bytes.Add(data[i]);
        }

        /// <summary>
        /// Start of the first occurrence of pattern, or -1 when it is absent.
        /// </summary>
        public int IndexOf(byte[] pattern)
        {
            for (int start = 0; start + pattern.Length <= bytes.Count; start++)
            {
                int i = 0;
                while (i < pattern.Length && bytes[start + i] == pattern[i])
                    i++;
                if (i == pattern.Length)
                    return start;
            }
            return -1;
        }

        public int IndexOf(string text)
        {
            return IndexOf(Encoding.ASCII.GetBytes(text));
        }

        public ByteBuffer SubByteBuffer(int start, int length)
        {
            ByteBuffer part = new ByteBuffer();
            part.bytes.AddRange(bytes.GetRange(start, length));
            return part;
        }

        public void Delete(int start, int count)
        {
            bytes.RemoveRange(start, count);
        }

        public void Clear()
        {
            bytes.Clear();
        }

        public override string ToString()
        {
            return Encoding.ASCII.GetString(bytes.ToArray());
        }
    }
}

namespace CCI.SimplSharp.Library.IO.Utilities
{
    /// <summary>
    /// SIMPL+ carries booleans as 1 and 0.
    /// </summary>
    public static class CrestronSimplPlusHelper
    {
        public static ushort ToCrestronBool(this bool value)
        {
            return value ? (ushort)1 : (ushort)0;
        }

        public static bool FromCrestronBool(this ushort value)
        {
            return value != 0;
        }
    }

    public static class StringUtil
    {
        public static byte[] toByteArray(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }
    }

    /// <summary>
    /// The send queue's two levels: commands go before queries.
    /// </summary>
    public enum DqsQueueType
    {
        RUNSET = 0,
        GETSET = 1
    }
}
