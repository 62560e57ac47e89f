/*
 * Event arguments that carry an AptState through the CustomEventArgs base.
 */
namespace TaltaRio
{
    public class AptStateEventArgs : CustomEventArgs<AptState>
    {
        public AptStateEventArgs()
        { }

        public AptStateEventArgs(AptState payload)
            : base(payload)
        { }
    }
}
