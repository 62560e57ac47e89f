/*
 * Holds phantom state for a unit as one PhantomState per channel, created by the constructor.
 * Channels are numbered from 1, so channel 1 is list slot 0. Out-of-range numbers make GetState
 * return 0 and make the toggle do nothing. IsInitialized needs every channel to be initialized,
 * and a count of 0 leaves it true at once.
 */
using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

namespace TaltaRio
{
    public class PhantomsState : IInitialized
    {
        IDebugger debugger;
        List<PhantomState> list; 

        /// <summary>
        /// This leaves list null, so GetPhantomCount and IsInitialized throw NullReferenceException
        /// on an object built this way.
        /// </summary>
        public PhantomsState()
        { }

        public PhantomsState(IDebugger debugger,
                             ushort phantomCount)
        {
            try
            {
                this.debugger = debugger;
                list = new List<PhantomState>();
                for (ushort i = 0; i < phantomCount; i++)
                    list.Add(new PhantomState(this.debugger));
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine(string.Format("PhantomsState.Constructor.Exception.{0}", e.Message));
            }
        }

        void Debug(string message)
        {
            if (debugger != null)
                debugger.Debug(message);
        }

        public ushort GetPhantomCount()
        {
            return (ushort)list.Count;
        }

        public ushort GetState(ushort index)
        {
            // With three channels, GetState(3) reads list[2], while GetState(0) and GetState(4)
            // return 0.
            if (index > 0 && index <= list.Count)
                return list[index - 1].GetState();

            return 0;
        }

        /// <summary>
        /// Out-of-range channel numbers, including 0, are ignored silently.
        /// </summary>
        public void SetState(ushort channel,
                             bool state)
        {
            if (channel > 0 && channel <= list.Count)
                list[channel - 1].SetState(state);
        }

        public void ToggleState(ushort channel)
        {
            // This flips the cached value only; no command is sent from here.
            if (channel > 0 && channel <= list.Count)
                list[channel - 1].ToggleState();
        }

        #region IInitialized Members
        public bool IsInitialized()
        {
            foreach (PhantomState state in list)
            {
                if (!state.IsInitialized())
                    return false;
            }
            return true;
        }
        #endregion
    }
}
