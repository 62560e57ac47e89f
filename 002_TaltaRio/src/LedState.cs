/*
 * Holds the state of one LED as one LedColorState per colour, created by the constructor. Colours
 * are addressed by ColorMap.index, which counts from 1, so index 1 is list slot 0. An index of 0,
 * or one past the colour count, makes setters do nothing and getters return 0. IsInitialized holds
 * once every colour reports initialized, so an LED built with zero colours counts as initialized
 * at once.
 */
using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

namespace TaltaRio
{
    public class LedState : IInitialized
    {
        IDebugger debugger;
        List<LedColorState> list; 

        /// <summary>
        /// This leaves list null, so GetColorCount and IsInitialized throw NullReferenceException
        /// on an object built this way.
        /// </summary>
        public LedState()
        { }

        public LedState(IDebugger debugger,
                        ushort colorCount)
        {
            try
            {
                this.debugger = debugger;
                list = new List<LedColorState>();
                for (ushort i = 0; i < colorCount; i++)
                    list.Add(new LedColorState(this.debugger));
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine(string.Format("LedState.Constructor.Exception.{0}", e.Message));
            }
        }

        void Debug(string message)
        {
            if (debugger != null)
                debugger.Debug(message);
        }

        public ushort GetColorCount()
        {
            return (ushort)list.Count;
        }

        public ushort GetState(ColorMap color)
        {
            // With three colours, index 3 reads list[2] and index 4 returns 0.
            if (color.index > 0 && color.index <= list.Count)
                return list[color.index - 1].GetState();

            return 0;
        }

        public ushort GetBrightness(ColorMap color)
        {
            if (color.index > 0 && color.index <= list.Count)
                return list[color.index - 1].GetBrightness();

            return 0;
        }

        public void SetState(ColorMap color,
                             bool state)
        {
            if (color.index > 0 && color.index <= list.Count)
                list[color.index - 1].SetState(state);
        }

        public void ToggleState(ColorMap color)
        {
            if (color.index > 0 && color.index <= list.Count)
                list[color.index - 1].ToggleState();
        }

        public void SetBrightness(ColorMap color,
                                  ushort value)
        {
            if (color.index > 0 && color.index <= list.Count)
                list[color.index - 1].SetBrightness(value);
        }

        #region IInitialized Members
        public bool IsInitialized()
        {
            foreach (LedColorState state in list)
            {
                if (!state.IsInitialized())
                    return false;
            }
            return true;
        }
        #endregion
    }
}
