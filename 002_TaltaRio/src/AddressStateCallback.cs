/*
 * Handler signature that takes a sender object and an AddressStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void AddressStateCallback(object sender, AddressStateEventArgs args);
}
