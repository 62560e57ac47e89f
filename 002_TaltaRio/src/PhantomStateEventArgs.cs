/*
 * Event arguments that carry a PhantomsState payload through the generic CustomEventArgs base.
 */
namespace TaltaRio
{
    public class PhantomStateEventArgs : CustomEventArgs<PhantomsState>
    {
        public PhantomStateEventArgs() : base() { }
        public PhantomStateEventArgs(PhantomsState payload) : base(payload) { }
    }
}
