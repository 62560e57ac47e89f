/*
 * Handler signature that takes a sender object and a SwitchStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void SwitchStateCallback(object sender, SwitchStateEventArgs args);
}
