// Stand-in for a TaltaRio unit: keeps the unit's state and answers the UDP protocol from it on
// 127.0.0.1. Used by Program.cs from the command line and by the tests in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TaltaRioSim
{
    public class SimulatedUnit
    {
        private const int Phantoms = 4;
        private const int Pins = 3;
        private static readonly string[] Colors = { "R", "G", "B" };

        /// <summary>
        /// What a preset keeps and DEFAULTS resets; switch pins are the unit's inputs and stay.
        /// </summary>
        private class Settings
        {
            public int Mode;
            public int Arm;
            public int[] Phantom = new int[Phantoms];
            public int Identify;
            public int[,] Led;
            public int[,] Level;
            public int Apt;
            public int Tracking;
            public int[] EQ = new int[3];
            public int NoiseSup;

            public Settings(int channels)
            {
                Led = new int[channels, Colors.Length];
                Level = new int[channels, Colors.Length];
                for (int c = 0; c < channels; c++)
                    for (int k = 0; k < Colors.Length; k++)
                        Level[c, k] = 10;
            }

            public Settings Copy()
            {
                Settings copy = (Settings)MemberwiseClone();
                copy.Phantom = (int[])Phantom.Clone();
                copy.Led = (int[,])Led.Clone();
                copy.Level = (int[,])Level.Clone();
                copy.EQ = (int[])EQ.Clone();
                return copy;
            }
        }

        private readonly object gate = new object();
        private readonly int channels;
        private readonly string switchAddress;
        private readonly int[,] pins;
        private Settings state;
        private Settings preset;
        private IPEndPoint asyncTarget;
        private Socket socket;
        private Thread listener;

        /// <summary>
        /// deviceType as TaltaRioDevice numbers the models: 0 CDT100MkI, 1 CDT100MkII, 2
        /// CDT100MkIII, 3 C303D, 4 TIM1000, 5 CUT4. Port 0 takes a free port.
        /// </summary>
        public SimulatedUnit(int deviceType, int port, string switchAddress = "A")
        {
            this.channels = deviceType == 3 ? 1 : deviceType == 4 ? 15 : 4;
            this.switchAddress = switchAddress;
            this.Port = port;
            pins = new int[channels, Pins];
            state = new Settings(channels);
            preset = state.Copy();
        }

        /// <summary>
        /// Each command received ("&lt;- ") and each datagram sent ("-&gt; "), and what went wrong.
        /// </summary>
        public event Action<string> Log;

        public int Port { get; private set; }

        public void Start()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, Port));
            Port = ((IPEndPoint)socket.LocalEndPoint).Port;
            Socket current = socket;
            listener = new Thread(() => Listen(current)) { IsBackground = true };
            listener.Start();
        }

        public void Stop()
        {
            socket.Close();
            listener.Join();
        }

        /// <summary>
        /// Reports button n as pressed (1) or released (0) to the address SASIP gave.
        /// </summary>
        public void PressButton(int button, int pressed)
        {
            IPEndPoint target;
            lock (gate)
                target = asyncTarget;
            if (target == null)
                Write("no SASIP address yet: nowhere to send the button");
            else
                Send(socket, "BSTATUS B" + button + "=" + pressed, target);
        }

        /// <summary>
        /// Sets pin 1 to 3 of channel ch's switch; the next poll reports it.
        /// </summary>
        public void SetSwitch(int ch, int pin, int on)
        {
            lock (gate)
            {
                if (ch < 1 || ch > channels || pin < 1 || pin > Pins)
                    Write("no switch pin " + ch + " " + pin);
                else
                    pins[ch - 1, pin - 1] = on != 0 ? 1 : 0;
            }
        }

        private void Listen(Socket current)
        {
            byte[] buffer = new byte[2048];
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                int count;
                try
                {
                    count = current.ReceiveFrom(buffer, ref from);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset)
                {
                    continue;
                }
                catch (Exception)
                {
                    return;
                }
                foreach (string command in Encoding.ASCII.GetString(buffer, 0, count).Split('\r', '\n'))
                {
                    if (command.Length == 0)
                        continue;
                    Write("<- " + command);
                    Send(current, Answer(command), (IPEndPoint)from);
                }
            }
        }

        private void Send(Socket current, string text, IPEndPoint to)
        {
            try
            {
                current.SendTo(Encoding.ASCII.GetBytes(text + "\r"), to);
                Write("-> " + text);
            }
            catch (Exception e)
            {
                Write("send failed: " + e.Message);
            }
        }

        private void Write(string text)
        {
            Log?.Invoke(text);
        }

        /// <summary>
        /// The unit's reply to one command: sets change the state and are acknowledged as
        /// received, queries are answered from the state, anything else gets NACK.
        /// </summary>
        public string Answer(string command)
        {
            string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string reply;
            lock (gate)
                reply = w.Length == 0 ? null : Handle(w);
            if (reply == null)
                return "NACK " + command;
            return reply == "" ? "ACK " + command : "ACK " + reply;
        }

        /// <summary>
        /// "" acknowledges a set, text answers a query, null refuses.
        /// </summary>
        private string Handle(string[] w)
        {
            int n = w.Length - 1;
            int a = 0;
            switch (w[0])
            {
                case "VERSION":
                    return n == 0 ? "VERSION 1.0" : null;
                case "GAS":
                    return n == 0 ? "GAS " + switchAddress : null;
                case "SMKMD":
                    return Set(n == 1 && Number(w[1], 1, 2, out a), () => state.Mode = a);
                case "SASIP":
                    return Set(n == 1 && IPEndPoint.TryParse(w[1], out IPEndPoint target), () => asyncTarget = IPEndPoint.Parse(w[1]));
                case "GARMC":
                    return n == 0 ? "GARMC " + state.Arm : null;
                case "SARMC":
                    return Set(n == 1 && Number(w[1], 0, 1, out a), () => state.Arm = a);
                case "QUERY":
                    return n == 0 ? "QUERY " + string.Join(" ", state.Phantom.Select((p, i) => "PP" + (i + 1) + "=" + Word(p))) + " ID=" + Word(state.Identify) : null;
                case "PP":
                    return Set(n == 2 && Number(w[1], 0, Phantoms, out int ch) && Number(w[2], 0, 1, out a),
                        () => { foreach (int c in Channels(int.Parse(w[1]), Phantoms)) state.Phantom[c] = a; });
                case "SCH32":
                case "STS":
                case "SCH32B":
                case "STSB":
                    return SetColor(w);
                case "SRGB":
                    return Set(n == 4 && Channel(w[1]) && w.Skip(2).All(v => Number(v, 0, 255, out int level)),
                        () => { foreach (int c in Channels(int.Parse(w[1]), channels)) for (int k = 0; k < Colors.Length; k++) state.Level[c, k] = int.Parse(w[k + 2]); });
                case "GCH32":
                    return Query(w, "CH{0}R={1} CH{0}G={2} CH{0}SC={4}", state.Led);
                case "GCH32B":
                    return Query(w, "CH{0}R={1} CH{0}G={2}", state.Level);
                case "GTS":
                    if (channels == 4 && n == 1 && w[1] == "0")
                        return Query(w, "CH{0}R={1} CH{0}G={2} CH{0}B={3} CH{0}SC1={4} CH{0}SC2={5} CH{0}SC3={6}", state.Led);
                    return Query(w, "CH{0}R={1} CH{0}G={2} CH{0}B={3} CH{0}SC={4}", state.Led);
                case "GTSB":
                    if (n == 1 && w[1] == "0")
                        return Query(w, "CH{0}R={1} CH{0}G={2} CH{0}B={3} CH{0}SC={4}", state.Level);
                    return Query(w, "CH{0}R={1} CH{0}G={2} CH{0}B={3}", state.Level);
                case "GRGB":
                    return Query(w, "CH{0} {1} {2} {3}", state.Level);
                case "SAVE":
                    return Set(n == 1 && w[1] == "0", () => preset = state.Copy());
                case "LOAD":
                    return Set(n == 1 && w[1] == "0", () => state = preset.Copy());
                case "ID":
                    return Set(n == 1 && Number(w[1], 0, 1, out a), () => state.Identify = a);
                case "FU":
                    return Set(n == 0, () => { });
                case "DEFAULTS":
                    return Set(n == 0, () => state = new Settings(channels));
                case "APT":
                    if (n == 0)
                        return "APT " + state.Apt;
                    return Set(n == 1 && Number(w[1], 0, 3, out a), () => state.Apt = a);
                case "TRACKING":
                    if (n == 0)
                        return "TRACKING " + state.Tracking;
                    return Set(n == 1 && Number(w[1], 0, 1, out a), () => state.Tracking = a);
                case "NOISESUP":
                    if (n == 0)
                        return "NOISESUP " + state.NoiseSup;
                    return Set(n == 1 && Number(w[1], 0, 1, out a), () => state.NoiseSup = a);
                case "EQ":
                    if (n == 1 && Number(w[1], 0, 2, out a))
                        return "EQ " + a + " " + state.EQ[a];
                    return Set(n == 2 && Number(w[1], 0, 2, out a) && Number(w[2], -20, 6, out int value), () => state.EQ[int.Parse(w[1])] = int.Parse(w[2]));
                default:
                    return null;
            }
        }

        /// <summary>
        /// SCH32 ch C=s, STS ch C=s (on/off) and SCH32B ch C=v, STSB ch C=v (level); the CH32 forms
        /// have no blue.
        /// </summary>
        private string SetColor(string[] w)
        {
            if (w.Length != 3)
                return null;
            bool level = w[0].EndsWith("B");
            string[] parts = w[2].Split('=');
            int color = parts.Length == 2 ? Array.IndexOf(Colors, parts[0]) : -1;
            int value = 0;
            bool valid = Channel(w[1]) && color >= 0 && !(w[0].StartsWith("SCH32") && color == 2)
                && Number(parts[1], 0, level ? ushort.MaxValue : 1, out value);
            int[,] target = level ? state.Level : state.Led;
            return Set(valid, () => { foreach (int c in Channels(int.Parse(w[1]), channels)) target[c, color] = value; });
        }

        /// <summary>
        /// "CMD 0" lists every channel, "CMD n" one; format takes the channel, red, green, blue and
        /// the three switch pins.
        /// </summary>
        private string Query(string[] w, string format, int[,] values)
        {
            if (w.Length != 2 || !Channel(w[1]))
                return null;
            int first = int.Parse(w[1]);
            IEnumerable<string> fields = Channels(first, channels).Select(c => string.Format(format, c + 1,
                values[c, 0], values[c, 1], values[c, 2], pins[c, 0], pins[c, 1], pins[c, 2]));
            return w[0] + " " + first + " " + string.Join(" ", fields);
        }

        private static string Set(bool valid, Action change)
        {
            if (!valid)
                return null;
            change();
            return "";
        }

        private bool Channel(string text)
        {
            return Number(text, 0, channels, out int ch);
        }

        /// <summary>
        /// Channel 0 means every channel; others count from 1.
        /// </summary>
        private static IEnumerable<int> Channels(int ch, int count)
        {
            return ch == 0 ? Enumerable.Range(0, count) : new[] { ch - 1 };
        }

        private static bool Number(string text, int min, int max, out int value)
        {
            return int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) && value >= min && value <= max;
        }

        private static string Word(int state)
        {
            return state != 0 ? "ON" : "OFF";
        }
    }
}
