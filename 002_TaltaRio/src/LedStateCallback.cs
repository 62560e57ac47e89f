/*
 * Handler signature that takes a sender object and a LedStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void LedStateCallback(object sender, LedStateEventArgs args);
}
