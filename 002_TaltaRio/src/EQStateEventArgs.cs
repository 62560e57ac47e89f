/*
 * Event arguments that carry an EQState through the CustomEventArgs base.
 */
namespace TaltaRio
{
    public class EQStateEventArgs : CustomEventArgs<EQState>
    {
        public EQStateEventArgs()
        { }

        public EQStateEventArgs(EQState payload)
            : base(payload)
        { }
    }
}
