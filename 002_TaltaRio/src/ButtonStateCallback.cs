/*
 * Handler signature that takes a sender object and a ButtonStateEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void ButtonStateCallback(object sender, ButtonStateEventArgs args);
}
