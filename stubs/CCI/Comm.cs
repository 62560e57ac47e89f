// Small working replacement for the CCI.SimplSharp.Library Comm namespaces, which no registry
// serves: the callbacks a send queue makes into its owner, and the priority send queue itself.
using System.Collections.Generic;
using System.Threading;
using CCI.SimplSharp.Library.Comm.Common;

namespace CCI.SimplSharp.Library.Comm
{
    /// <summary>
    /// The driver imports this namespace but takes no type from it; C# needs the namespace to hold
    /// a type.
    /// </summary>
    public static class ImportedOnly
    {
    }
}

namespace CCI.SimplSharp.Library.Comm.Common
{
    /// <summary>
    /// What a send queue calls on its owner.
    /// </summary>
    public interface ICommUtil<T>
    {
        void SendMessage(T message);
        void FailedResponse();
        int GetHeartbeatTime();
        void GetInitialized();
        int GetResponseTime();
        bool IsInitialized();
        void SendHeartbeat();
        void SendTrace(string message);
        void Strikeout();
    }
}

namespace CCI.SimplSharp.Library.Comm.Priority
{
    /// <summary>
    /// Send queue with one FIFO per priority, 0 first, and one command in flight at a time. A
    /// command is done when its owner reports a good response, or failed when no reply comes within
    /// the owner's response time; three failures in a row strike the owner out. While started, a
    /// heartbeat runs at once and then every heartbeat time. Thread-safe.
    /// </summary>
    public class PriorityCommUtil<T> where T : class
    {
        private const int MaxFailures = 3;

        private readonly ICommUtil<T> util;
        private readonly Queue<T>[] queues;
        private readonly object gate = new object();
        private Timer heartbeatTimer;
        private object heartbeatToken;
        private Timer replyTimer;
        private int sendCount;
        private T inFlight;
        private bool started;
        private int failures;

        public PriorityCommUtil(ICommUtil<T> util, int levels)
        {
            this.util = util;
            queues = new Queue<T>[levels];
            for (int i = 0; i < levels; i++)
                queues[i] = new Queue<T>();
        }

        /// <summary>
        /// When on, each heartbeat also asks the owner to initialize while it is not.
        /// </summary>
        public bool AutoInitialize { get; set; }

        /// <summary>
        /// Queues the item at its priority (past the last level, at the last) and sends it at once
        /// when nothing is in flight.
        /// </summary>
        public void Enqueue(T item, int priority)
        {
            lock (gate)
            {
                queues[System.Math.Clamp(priority, 0, queues.Length - 1)].Enqueue(item);
                SendNext();
            }
        }

        /// <summary>
        /// The command in flight is answered: the failure count starts again and the next is sent.
        /// </summary>
        public void GoodResponse()
        {
            lock (gate)
            {
                StopReplyTimer();
                inFlight = null;
                failures = 0;
                SendNext();
            }
        }

        public void Start()
        {
            lock (gate)
            {
                StopHeartbeat();
                started = true;
                heartbeatToken = new object();
                heartbeatTimer = new Timer(Heartbeat, heartbeatToken, 0, util.GetHeartbeatTime());
                SendNext();
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                started = false;
                StopHeartbeat();
                StopReplyTimer();
            }
        }

        /// <summary>
        /// Empties every queue and forgets the command in flight.
        /// </summary>
        public void Clear()
        {
            lock (gate)
            {
                foreach (Queue<T> queue in queues)
                    queue.Clear();
                StopReplyTimer();
                inFlight = null;
            }
        }

        /// <summary>
        /// Started, nothing in flight and nothing queued.
        /// </summary>
        public bool IsReady()
        {
            lock (gate)
            {
                if (!started || inFlight != null)
                    return false;
                foreach (Queue<T> queue in queues)
                    if (queue.Count > 0)
                        return false;
                return true;
            }
        }

        private void SendNext()
        {
            if (!started || inFlight != null)
                return;
            foreach (Queue<T> queue in queues)
            {
                if (queue.Count > 0)
                {
                    inFlight = queue.Dequeue();
                    replyTimer = new Timer(ReplyTimedOut, ++sendCount, util.GetResponseTime(), Timeout.Infinite);
                    util.SendMessage(inFlight);
                    return;
                }
            }
        }

        private void ReplyTimedOut(object sent)
        {
            lock (gate)
            {
                if (inFlight == null || (int)sent != sendCount)
                    return;
                StopReplyTimer();
                util.SendTrace("PriorityCommUtil.NoResponse." + inFlight);
                inFlight = null;
                util.FailedResponse();
                if (++failures >= MaxFailures)
                {
                    failures = 0;
                    util.Strikeout();
                }
                SendNext();
            }
        }

        private void Heartbeat(object token)
        {
            lock (gate)
            {
                if (token != heartbeatToken)
                    return;
                util.SendHeartbeat();
                if (AutoInitialize && !util.IsInitialized())
                    util.GetInitialized();
            }
        }

        private void StopReplyTimer()
        {
            if (replyTimer != null)
                replyTimer.Dispose();
            replyTimer = null;
        }

        private void StopHeartbeat()
        {
            if (heartbeatTimer != null)
                heartbeatTimer.Dispose();
            heartbeatTimer = null;
            heartbeatToken = null;
        }
    }
}
