/*
 * Sends a Command. IUDPTransport extends this with start, stop and restart.
 */
namespace TaltaRio
{
    public interface ITransport
    {
        void SendMessage(Command msg);
    }
}
