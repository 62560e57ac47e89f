/*
 * Handler signature that takes a sender object and an IntegerEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void IntegerCallback(object sender, IntegerEventArgs args);
}
