using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Crestron.Logos.SplusLibrary;
using TaltaRioSim;
using UserModule_TALTARIO_DEVICE_V3_3_1;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One module, started as the processor starts it, against a simulated unit on a free port.
    /// The unit stays up after the test, so no later unit can take its port while the module's
    /// heartbeat still goes there.
    /// </summary>
    public sealed class Rig
    {
        public readonly SimulatedUnit Unit;
        public readonly UserModuleClass_TALTARIO_DEVICE_V3_3_1 Module;
        public readonly ConcurrentQueue<string> Changes = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<string> Traces = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

        /// <summary>
        /// unitSetup: commands the unit takes before the module starts, or "switch CH PIN S".
        /// </summary>
        public Rig(int deviceType, int unitType, int brightnessType, params string[] unitSetup)
        {
            Unit = new SimulatedUnit(unitType, 0);
            foreach (string command in unitSetup)
            {
                string[] w = command.Split(' ');
                if (w[0] == "switch")
                    Unit.SetSwitch(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]));
                else
                    Assert.StartsWith("ACK", Unit.Answer(command));
            }
            Unit.Log += text => { if (text.StartsWith("<- ")) Received.Enqueue(text.Substring(3)); };
            Unit.Start();

            Module = new UserModuleClass_TALTARIO_DEVICE_V3_3_1("TALTARIO_DEVICE", "1", CrestronStringEncoding.eEncodingASCII);
            Module.OutputChanged += (name, value) => Changes.Enqueue(name + "=" + value);
            Module.TraceWritten += Traces.Enqueue;
            Module.LogosSplusInitialize();
            Module.Set("DEVICE_TYPE", deviceType.ToString());
            Module.Set("IP_ADDRESS", "127.0.0.1");
            Module.Set("IP_PORT", Unit.Port.ToString());
            Module.Set("ADAPTER_TYPE", "0");
            Module.Set("BRIGHTNESS_TYPE", brightnessType.ToString());
            Module.Set("ADAPTER_IP_OVERRIDE", "127.0.0.1");
            Module.LogosSimplSharpInitialize();
            Module.FunctionMain(null);
        }

        /// <summary>
        /// A module of the unit's own type, once it reports itself initialized.
        /// </summary>
        public static Rig Ready(int deviceType, params string[] unitSetup)
        {
            Rig rig = new Rig(deviceType, deviceType, 0, unitSetup);
            rig.WaitFor("IS_INITIALIZED", "1");
            return rig;
        }

        public void Pulse(string name)
        {
            Module.Pulse(name);
        }

        public void Set(string name, string value)
        {
            Module.Set(name, value);
        }

        public void WaitFor(string output, string value, int seconds = 5)
        {
            Until(() => Module.Get(output) == value, seconds, output + "=" + value + " (it is " + Module.Get(output) + ")");
        }

        public void WaitForReceived(string command)
        {
            Until(() => Received.Contains(command), 5, "the unit to receive " + command);
        }

        public static void Until(Func<bool> condition, int seconds, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    Assert.Fail("waited " + seconds + " s for " + what);
                Thread.Sleep(20);
            }
        }
    }
}
