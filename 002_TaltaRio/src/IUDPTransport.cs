/*
 * A transport that can also be started, stopped and restarted on demand.
 */
namespace TaltaRio
{
    public interface IUDPTransport : ITransport
    {
        void Start();
        void Stop();
        void Restart();
    }
}
