/*
 * Extends IDebugger with a ProcessResponse hook that receives Response objects.
 */
namespace TaltaRio
{
    public interface ITransportListener : IDebugger
    {
        void ProcessResponse(Response msg);
    }
}
