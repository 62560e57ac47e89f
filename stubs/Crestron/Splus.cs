// Stand-in for the SIMPL+ runtime that the control processor hosts a compiled module in
// (Crestron.Logos.SplusObjects, Crestron.Logos.SplusLibrary, Amib.Threading.Internal): the types
// the module uses, with handlers dispatched as the module registers them, plus the processor's own
// side (SplusObject.Set, Pulse, Get, OutputChanged, TraceWritten) that example/ and tests/ drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Crestron.Logos.SplusLibrary;

namespace Amib.Threading.Internal
{
    public delegate object SmartThreadSPLUSGLobalEventHandler(object eventInfo);
}

namespace Crestron.Logos.SplusLibrary
{
    using Crestron.Logos.SplusObjects;

    public enum CrestronStringEncoding
    {
        eEncodingASCII
    }

    /// <summary>
    /// SIMPL+ string: text cut to the capacity it was declared with.
    /// </summary>
    public class CrestronString
    {
        private readonly int capacity;
        private string text = string.Empty;

        public CrestronString(CrestronStringEncoding encoding, int capacity, SplusObject owner)
        {
            this.capacity = capacity;
        }

        public void UpdateValue(string value)
        {
            value = value ?? string.Empty;
            text = value.Length > capacity ? value.Substring(0, capacity) : value;
        }

        public void UpdateValue(CrestronString value)
        {
            UpdateValue(value.ToString());
        }

        public override string ToString()
        {
            return text;
        }

        public override bool Equals(object obj)
        {
            return obj != null && ToString() == obj.ToString();
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }

        public static bool operator ==(CrestronString a, CrestronString b)
        {
            return Equals(a, b);
        }

        public static bool operator !=(CrestronString a, CrestronString b)
        {
            return !Equals(a, b);
        }

        public static bool operator ==(CrestronString a, StringParameter b)
        {
            return Equals(a, b);
        }

        public static bool operator !=(CrestronString a, StringParameter b)
        {
            return !Equals(a, b);
        }
    }

    public static class Functions
    {
        /// <summary>
        /// The 1-based element, within its input array, of the input that fired.
        /// </summary>
        public static ushort GetLastModifiedArrayIndex(SignalEventArgs args)
        {
            return args.ArrayIndex;
        }

        /// <summary>
        /// Blocks for the given number of milliseconds.
        /// </summary>
        public static void Delay(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Drives the output to 1, then back to 0 after time hundredths of a second.
        /// </summary>
        public static void Pulse(int time, DigitalOutput output)
        {
            output.Value = 1;
            Task.Delay(time * 10).ContinueWith(t => output.Value = 0);
        }

        public static ushort BoolToInt(bool value)
        {
            return value ? (ushort)1 : (ushort)0;
        }
    }
}

namespace Crestron.Logos.SplusObjects
{
    using Amib.Threading.Internal;

    public class SplusExecutionContext
    {
    }

    public class SignalEventArgs : EventArgs
    {
        internal SignalEventArgs(ushort arrayIndex)
        {
            ArrayIndex = arrayIndex;
        }

        internal ushort ArrayIndex { get; private set; }
    }

    /// <summary>
    /// A handler as the module registers it; the runtime calls it on the thread that changed the
    /// input. The flag is accepted and not used.
    /// </summary>
    public class InputChangeHandlerWrapper
    {
        private readonly SmartThreadSPLUSGLobalEventHandler handler;

        public InputChangeHandlerWrapper(SmartThreadSPLUSGLobalEventHandler handler, bool flag)
        {
            this.handler = handler;
        }

        internal static void Raise(List<InputChangeHandlerWrapper> handlers, ushort arrayIndex)
        {
            foreach (InputChangeHandlerWrapper wrapper in handlers.ToArray())
                wrapper.handler(new SignalEventArgs(arrayIndex));
        }
    }

    public class DigitalInput
    {
        private readonly ushort arrayIndex;
        private ushort value;

        public List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();
        public List<InputChangeHandlerWrapper> OnDigitalRelease = new List<InputChangeHandlerWrapper>();

        public DigitalInput(uint join, SplusObject owner) : this(join, join, owner)
        {
        }

        public DigitalInput(uint join, uint arrayStart, SplusObject owner)
        {
            arrayIndex = (ushort)(join - arrayStart + 1);
        }

        /// <summary>
        /// A rise runs the push handlers, a fall the release handlers; the same level again does
        /// nothing.
        /// </summary>
        internal void Set(ushort level)
        {
            level = level != 0 ? (ushort)1 : (ushort)0;
            if (level == value)
                return;
            value = level;
            InputChangeHandlerWrapper.Raise(level == 1 ? OnDigitalPush : OnDigitalRelease, arrayIndex);
        }
    }

    public class AnalogInput
    {
        private readonly ushort arrayIndex;

        public List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();

        public AnalogInput(uint join, SplusObject owner) : this(join, join, owner)
        {
        }

        public AnalogInput(uint join, uint arrayStart, SplusObject owner)
        {
            arrayIndex = (ushort)(join - arrayStart + 1);
        }

        public ushort UshortValue { get; private set; }

        internal void Set(ushort value)
        {
            UshortValue = value;
            InputChangeHandlerWrapper.Raise(OnAnalogChange, arrayIndex);
        }
    }

    public class StringInput
    {
        private readonly CrestronString text;

        public List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

        public StringInput(uint join, int maxLength, SplusObject owner)
        {
            text = new CrestronString(CrestronStringEncoding.eEncodingASCII, maxLength, owner);
        }

        internal void Set(string value)
        {
            text.UpdateValue(value);
            InputChangeHandlerWrapper.Raise(OnSerialChange, 1);
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }

    /// <summary>
    /// An output carrying a number; a change reaches the processor, the same value again does not.
    /// </summary>
    public abstract class LevelOutput
    {
        private readonly SplusObject owner;
        private ushort value;

        protected LevelOutput(SplusObject owner)
        {
            this.owner = owner;
        }

        public ushort Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                owner.OnOutputChange(this, value.ToString());
            }
        }
    }

    public class DigitalOutput : LevelOutput
    {
        public DigitalOutput(uint join, SplusObject owner) : base(owner)
        {
        }
    }

    public class AnalogOutput : LevelOutput
    {
        public AnalogOutput(uint join, SplusObject owner) : base(owner)
        {
        }
    }

    public class StringOutput
    {
        private readonly SplusObject owner;
        private string text = string.Empty;

        public StringOutput(uint join, SplusObject owner)
        {
            this.owner = owner;
        }

        public void UpdateValue(string value)
        {
            if (text == value)
                return;
            text = value;
            owner.OnOutputChange(this, value);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class UShortParameter
    {
        public UShortParameter(uint join, SplusObject owner)
        {
        }

        public ushort Value { get; internal set; }
    }

    public class StringParameter
    {
        private string text = string.Empty;

        public StringParameter(uint join, SplusObject owner)
        {
        }

        internal void Set(string value)
        {
            text = value;
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Fixed-size array of signals, indexed from 1.
    /// </summary>
    public class InOutArray<T> : IEnumerable<T>
    {
        private readonly T[] items;

        public InOutArray(uint count, SplusObject owner)
        {
            items = new T[count];
        }

        public T this[uint index]
        {
            get { return items[index - 1]; }
            set { items[index - 1] = value; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class SocketInfo
    {
        public SocketInfo(int count, SplusObject owner)
        {
        }

        /// <summary>
        /// The first IPv4 address that the name resolves to, or the name itself when it does not
        /// resolve.
        /// </summary>
        public string ResolveHostName(string hostName)
        {
            try
            {
                foreach (IPAddress address in Dns.GetHostAddresses(hostName))
                    if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        return address.ToString();
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            return hostName;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int id, bool flag1, bool flag2)
        {
        }
    }

    /// <summary>
    /// Non-volatile storage of a module. This stand-in keeps nothing across runs.
    /// </summary>
    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject caller)
        {
        }

        public void PopulateCustomAttributeList(bool flag)
        {
        }
    }

    public abstract class SplusObject
    {
        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        protected Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        protected Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        protected Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected Dictionary<uint, object> m_ParameterList = new Dictionary<uint, object>();
        protected SplusStructureBase NVRAM;

        private readonly object namesGate = new object();
        private Dictionary<string, object> signals;
        private Dictionary<object, string> names;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        {
        }

        public abstract void LogosSplusInitialize();

        public abstract void LogosSimplSharpInitialize();

        public abstract object FunctionMain(object obj);

        protected SplusExecutionContext SplusFunctionMainStartCode()
        {
            return new SplusExecutionContext();
        }

        /// <summary>
        /// The processor calls FunctionMain once initialization is done, so there is nothing to
        /// wait for.
        /// </summary>
        protected void WaitForInitializationComplete()
        {
        }

        protected void SplusThreadStartCode(SignalEventArgs args)
        {
        }

        protected void SplusSimplSharpDelegateThreadStartCode()
        {
        }

        protected void ObjectFinallyHandler()
        {
        }

        protected void ObjectFinallyHandler(SignalEventArgs args)
        {
        }

        protected void ObjectCatchHandler(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }

        protected void Trace(string format, params object[] args)
        {
            string text = string.Format(format, args);
            Console.WriteLine(text);
            TraceWritten?.Invoke(text);
        }

        protected void MakeString(StringOutput output, string format, params object[] args)
        {
            output.UpdateValue(string.Format(format, args));
        }

        // The processor's side: signals by the module's names, NAME or NAME[i] for an array element.

        /// <summary>
        /// Raised with the output's name and new value each time an output changes.
        /// </summary>
        public event Action<string, string> OutputChanged;

        public event Action<string> TraceWritten;

        /// <summary>
        /// Sets a parameter, or drives an input: a digital input held (nonzero) or released (0),
        /// an analog input to a number from 0 to 65535, a serial input to the text. Throws
        /// ArgumentException for a name that is no parameter or input, or a value that is no
        /// number where one is needed.
        /// </summary>
        public void Set(string name, string value)
        {
            object signal = Find(name);
            if (signal is DigitalInput digital)
                digital.Set(ParseLevel(name, value));
            else if (signal is AnalogInput analog)
                analog.Set(ParseLevel(name, value));
            else if (signal is StringInput serial)
                serial.Set(value);
            else if (signal is UShortParameter number)
                number.Value = ParseLevel(name, value);
            else if (signal is StringParameter text)
                text.Set(value);
            else
                throw new ArgumentException(name + " is no parameter or input");
        }

        /// <summary>
        /// Pushes a digital input, then releases it.
        /// </summary>
        public void Pulse(string name)
        {
            if (!(Find(name) is DigitalInput digital))
                throw new ArgumentException(name + " is no digital input");
            digital.Set(1);
            digital.Set(0);
        }

        /// <summary>
        /// The current value of an output, as text.
        /// </summary>
        public string Get(string name)
        {
            object signal = Find(name);
            if (signal is LevelOutput level)
                return level.Value.ToString();
            if (signal is StringOutput serial)
                return serial.ToString();
            throw new ArgumentException(name + " is no output");
        }

        internal void OnOutputChange(object output, string value)
        {
            string name;
            lock (namesGate)
            {
                ReadNames();
                if (!names.TryGetValue(output, out name))
                    name = "?";
            }
            OutputChanged?.Invoke(name, value);
        }

        private static ushort ParseLevel(string name, string value)
        {
            if (ushort.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out ushort level))
                return level;
            throw new ArgumentException(name + " takes a number from 0 to 65535");
        }

        private object Find(string name)
        {
            lock (namesGate)
            {
                ReadNames();
                return signals.TryGetValue(name, out object signal) ? signal : null;
            }
        }

        /// <summary>
        /// Reads name to signal and signal to name from the module's fields, once they are built.
        /// </summary>
        private void ReadNames()
        {
            if (signals != null && signals.Count > 0)
                return;
            signals = new Dictionary<string, object>();
            names = new Dictionary<object, string>();
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object value = field.GetValue(this);
                if (value == null || field.FieldType.Namespace != typeof(SplusObject).Namespace)
                    continue;
                if (value is IEnumerable elements)
                {
                    int i = 1;
                    foreach (object element in elements)
                        Add(field.Name + "[" + i++ + "]", element);
                }
                else
                {
                    Add(field.Name, value);
                }
            }
        }

        private void Add(string name, object signal)
        {
            signals[name] = signal;
            names[signal] = name;
        }
    }
}
