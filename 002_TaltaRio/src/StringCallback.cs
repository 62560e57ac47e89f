/*
 * Handler signature that takes a sender object and a StringEventArgs argument.
 */
namespace TaltaRio
{
    public delegate void StringCallback(object sender, StringEventArgs args);
}
