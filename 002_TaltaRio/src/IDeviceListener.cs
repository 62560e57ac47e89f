/*
 * Receives every Command that the device classes build, along with a priority constant from
 * Constants.
 */
namespace TaltaRio
{
    public interface IDeviceListener
    {
        void ForwardMessage(Command message, ushort priority);
    }
}
