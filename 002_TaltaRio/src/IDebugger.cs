/*
 * A sink for debug text, which TrackingState calls whenever it has one.
 */
using System;

namespace TaltaRio
{
    public interface IDebugger
    {
        void Debug(String message);
    }
}
