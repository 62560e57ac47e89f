/*
 * Handler signature that takes a sender object and an EQStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void EQStateCallback(object sender, EQStateEventArgs args);
}
