/*
 * Handler signature that takes a sender object and an ArmStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void ArmStateCallback(object sender, ArmStateEventArgs args);
}
