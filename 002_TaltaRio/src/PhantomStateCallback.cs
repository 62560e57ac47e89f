/*
 * Handler signature that takes a sender object and a PhantomStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void PhantomStateCallback(object sender, PhantomStateEventArgs args);
}
