/*
 * Event arguments that carry a string payload through the generic CustomEventArgs base.
 */
namespace TaltaRio
{
    public class StringEventArgs : CustomEventArgs<string>
    {
        public StringEventArgs() : base() { }
        public StringEventArgs(string payload) : base(payload) { }
    }
}
