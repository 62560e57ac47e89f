// Stand-in for the processor's UDP server (Crestron.SimplSharp.CrestronSockets): a real UDP socket
// bound to the local port on every address, sending to one remote address and port.
using System;
using System.Net;
using System.Net.Sockets;

namespace Crestron.SimplSharp.CrestronSockets
{
    public delegate void UDPServerReceiveCallback(UDPServer server, int numberOfBytesReceived);

    public class UDPServer
    {
        private readonly IPEndPoint remote;
        private readonly int localPort;
        private Socket socket;

        public byte[] IncomingDataBuffer { get; private set; }

        public UDPServer(string remoteIP, int localPort, int bufferSize, int remotePort)
        {
            this.remote = new IPEndPoint(IPAddress.Parse(remoteIP), remotePort);
            this.localPort = localPort;
            this.IncomingDataBuffer = new byte[bufferSize];
        }

        public void EnableUDPServer()
        {
            DisableUDPServer();
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Any, localPort));
        }

        public void DisableUDPServer()
        {
            Socket old = socket;
            socket = null;
            if (old != null)
                old.Close();
        }

        /// <summary>
        /// Waits for one datagram from anyone, copies it into IncomingDataBuffer and calls back
        /// with its length. Does nothing once the server is disabled.
        /// </summary>
        public async void ReceiveDataAsync(UDPServerReceiveCallback callback)
        {
            Socket current = socket;
            while (current != null && current == socket)
            {
                try
                {
                    int count = await current.ReceiveAsync(IncomingDataBuffer, SocketFlags.None);
                    callback(this, count);
                    return;
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset || e.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    // an ICMP report for an earlier datagram: keep waiting
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    return;
                }
            }
        }

        public void SendData(byte[] data, int count)
        {
            Socket current = socket;
            if (current != null)
                current.SendTo(data, 0, count, SocketFlags.None, remote);
        }
    }
}
