// Stand-in for the control processor's SIMPL# API (Crestron.SimplSharp): only the members the
// driver and the module call, working on this machine's console, timers, threads and network.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace Crestron.SimplSharp
{
    public static class CrestronConsole
    {
        public static void PrintLine(string message)
        {
            Console.WriteLine(message);
        }
    }

    public delegate void CTimerCallbackFunction(object userSpecific);

    /// <summary>
    /// One-shot timer: the callback runs once, dueTime ms after creation, on a pool thread.
    /// </summary>
    public class CTimer : IDisposable
    {
        private readonly Timer timer;

        public CTimer(CTimerCallbackFunction callback, long dueTime)
        {
            timer = new Timer(state => callback(null), null, dueTime, Timeout.Infinite);
        }

        public void Stop()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    public class CCriticalSection
    {
        private readonly object gate = new object();

        public void Enter()
        {
            Monitor.Enter(gate);
        }

        public void Leave()
        {
            Monitor.Exit(gate);
        }
    }

    /// <summary>
    /// Auto-reset event: Wait returns true when Set was called, false on time-out.
    /// </summary>
    public class CEvent
    {
        private readonly AutoResetEvent handle = new AutoResetEvent(false);

        public void Close()
        {
            handle.Close();
        }

        public bool Reset()
        {
            return handle.Reset();
        }

        public bool Set()
        {
            return handle.Set();
        }

        public bool Wait(int timeOutInMs)
        {
            return handle.WaitOne(timeOutInMs);
        }
    }

    /// <summary>
    /// Mutex that any thread may release, as the module's wrapper expects.
    /// </summary>
    public class CMutex
    {
        private readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);

        public void Close()
        {
            gate.Dispose();
        }

        public void ReleaseMutex()
        {
            gate.Release();
        }

        public bool WaitForMutex()
        {
            gate.Wait();
            return true;
        }
    }

    public static class Interlocked
    {
        public static int Increment(ref int location)
        {
            return System.Threading.Interlocked.Increment(ref location);
        }
    }

    /// <summary>
    /// The processor's adapter kinds; this machine numbers its adapters in the order it lists them.
    /// </summary>
    public enum EthernetAdapterType
    {
    }

    public static class CrestronEthernetHelper
    {
        public enum ETHERNET_PARAMETER_TO_GET
        {
            GET_CURRENT_IP_ADDRESS
        }

        public static short GetAdapterdIdForSpecifiedAdapterType(EthernetAdapterType type)
        {
            return (short)type;
        }

        /// <summary>
        /// The IPv4 address of this machine's adapter number adapterId, among those that are up;
        /// "0.0.0.0" when there is no such adapter.
        /// </summary>
        public static string GetEthernetParameter(ETHERNET_PARAMETER_TO_GET parameter, short adapterId)
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString())
                .ToList();
            return adapterId >= 0 && adapterId < addresses.Count ? addresses[adapterId] : "0.0.0.0";
        }
    }

    public static class InitialParametersClass
    {
        public delegate string ResolveHostNameFunctionDelegate(string hostName);

        public static ResolveHostNameFunctionDelegate ResolveHostName;
    }
}
