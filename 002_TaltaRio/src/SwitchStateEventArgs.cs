/*
 * Event arguments that carry a SwitchesState payload through the generic CustomEventArgs base.
 */
namespace TaltaRio
{
    public class SwitchStateEventArgs : CustomEventArgs<SwitchesState>
    {
        public SwitchStateEventArgs() : base() { }
        public SwitchStateEventArgs(SwitchesState payload) : base(payload) { }
    }
}
