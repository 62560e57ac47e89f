/*
 * Handler signature that takes a sender object and an AptStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void AptStateCallback(object sender, AptStateEventArgs args);
}
