/*
 * Sends commands to a device and receives its replies over one Crestron UDPServer bound to a local
 * port and aimed at a remote IP and port. Start clears the receive buffer, enables the server and
 * arms an asynchronous receive. Stop clears the buffer and disables the server, and Restart runs
 * Stop then Start. Outgoing commands get a carriage return appended. Each received datagram is
 * appended to the buffer and cut at DEV_RSP_DELIM or a carriage return; each piece goes to the
 * listener as a Response, and then the receive is armed again.
 */
using System;

using CCI.SimplSharp.Library.IO.Common;
using CCI.SimplSharp.Library.IO.Utilities;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.CrestronSockets;

namespace TaltaRio
{
    public class UDPTransportComm : IUDPTransport
    {
        string remoteIP;
        int remotePort;
        int localPort;
        ITransportListener listener;
        /// <summary>
        /// Collects received bytes until a delimiter is found; Reset replaces it, and it is emptied
        /// after each datagram.
        /// </summary>
        ByteBuffer buffer;
        UDPServer server;

        public UDPTransportComm(ITransportListener listener,
                                string remoteIP,
                                int remotePort,
                                int localPort)
        {
            try
            {
                this.listener = listener;
                this.remoteIP = remoteIP;
                this.remotePort = remotePort;
                this.localPort = localPort;

                buffer = new ByteBuffer();
                // MAX_BUFFER is passed to UDPServer as its buffer size.
                server = new UDPServer(this.remoteIP, this.localPort, Constants.MAX_BUFFER, this.remotePort);
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine(string.Format("UDPComm.Constructor.Exception.{0}", e.Message));
            }
        }

        #region ITransport Members
        public void Start()
        {
            try
            {
                // diagnostic
                Debug("Start");

                // Clearing before enabling keeps bytes from an earlier session out of the first
                // new reply.
                Reset();

                if (server != null)
                {
                    // reset/enable server socket
                    server.EnableUDPServer();
                    // place server socket in receive mode
                    server.ReceiveDataAsync(ReceiveData);

                    Debug(string.Format("UDPComm.Start.LocalPort.{0}", localPort));
                }
            }
            catch (Exception e)
            {
                Debug(string.Format("UDPComm.Start.Exception.{0}", e.Message));
            }
        }

        public void Stop()
        {
            try
            {
                // diagnostic
                Debug("Stop");

                Reset();

                if (server != null)
                    server.DisableUDPServer();
            }
            catch (Exception e)
            {
                Debug(string.Format("UDPComm.Stop.Exception.{0}", e.Message));
            }
        }

        public void Restart()
        {
            try
            {
                // restart device communication
                Stop();
                Start();
            }
            catch (Exception e)
            {
                Debug(string.Format("UDPComm.Restart.Exception.{0}", e.Message));
            }
        }

        public void SendMessage(Command message)
        {
            try
            {
                // A null message is skipped. If the constructor failed and server is null,
                // SendData throws and the catch below logs it.
                if (message != null)
                {
                    // encode cr
                    byte[] buffer = StringUtil.toByteArray(string.Format("{0}{1}", message.GetData(), "\r"));

                    // send
                    server.SendData(buffer, buffer.Length);
                    // The logged text leaves out the appended carriage return.
                    Debug(string.Format("SendMessage.{0}", message.GetData()));
                }
            }
            catch (Exception e)
            {
                Debug(string.Format("UDPComm.SendMessage.Exception.{0}", e.Message));
            }
        }
        #endregion

        void Debug(string message)
        {
            if (listener != null)
                listener.Debug(message);
        }

        void Reset()
        {
            try
            {
                buffer = new ByteBuffer();
            }
            catch (Exception e)
            {
                Debug(string.Format("UDPComm.Reset.Exception.{0}", e.Message));
            }
        }

        // UDP server starts receiving data immediately after enable & Listen
        void ReceiveData(UDPServer sender,
                         int byteReceived)
        {
            try
            {
                try
                {
                    // A zero-byte callback parses nothing, but the finally block still arms the
                    // next receive.
                    if (byteReceived != 0)
                    {
                        if (buffer == null)
                            buffer = new ByteBuffer();
                        buffer.Append(sender.IncomingDataBuffer, byteReceived);

                        while (true)
                        {
                            // DEV_RSP_DELIM takes priority over a carriage return even when the
                            // return comes first. So A, a carriage return, B and then
                            // DEV_RSP_DELIM come out as one body that still contains the carriage
                            // return.
                            int delimCommand = buffer.IndexOf(Constants.DEV_RSP_DELIM); // dev
                            int delimTerm = buffer.IndexOf("\r"); // local
                            int delimSearch = delimCommand >= 0 ? delimCommand : delimTerm;

                            if (delimSearch >= 0)
                            {
                                // The length matches the delimiter actually chosen, so Delete
                                // removes exactly the body plus its delimiter.
                                int delimLength = delimCommand >= 0 ? Constants.DEV_RSP_DELIM.Length : "\r".Length;
                                ByteBuffer body = buffer.SubByteBuffer(0, delimSearch);
                                Debug(string.Format("ReceiveData.{0}", body.ToString()));

                                // Deleting before ProcessResponse lets the next pass of the loop
                                // find the following delimiter from position 0.
                                buffer.Delete(0, delimSearch + delimLength);
                                if (listener != null)
                                    listener.ProcessResponse(new Response(body));
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Bytes after the last delimiter are dropped, so each datagram is split on
                        // its own and an incomplete tail is not carried into the next one.
                        buffer.Clear();
                    }
                }
                catch (Exception ex)
                {
                    Debug(string.Format("UDPComm.ReceiveData.Exception.{0}", ex.Message));
                }
            }
            finally
            {
                // This arms the next receive even after an exception, so one bad datagram does not
                // stop reception.
                server.ReceiveDataAsync(ReceiveData);
            }
        }
    }
}
