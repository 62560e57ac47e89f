/*
 * Holds LED state for a whole unit as one LedState per LED, each built with the same colour count,
 * so a value is addressed by a 1-based LED number and then a colour. Getters take the colour as a
 * raw number and resolve it with ColorMap.Find, while setters take a ColorMap directly. An LED
 * number of 0, or one past the count, makes getters return 0 and setters do nothing. IsInitialized
 * needs every LED, and so every colour, to report initialized.
 */
using System;
using System.Collections.Generic;

using Crestron.SimplSharp;

namespace TaltaRio
{
    public class LedsState : IInitialized
    {
        IDebugger debugger;
        List<LedState> list; 

        public LedsState()
        { }

        public LedsState(IDebugger debugger,
                         ushort ledCount,
                         ushort colorCount)
        {
            try
            {
                this.debugger = debugger;
                list = new List<LedState>();
                // LedsState(debugger, 4, 3) builds four LEDs with three colours each.
                for (ushort i = 0; i < ledCount; i++)
                    list.Add(new LedState(this.debugger, colorCount));
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine(string.Format("LedsState.Constructor.Exception.{0}", e.Message));
            }
        }

        void Debug(string message)
        {
            if (debugger != null)
                debugger.Debug(message);
        }

        public ushort GetLedCount()
        {
            return (ushort)list.Count;
        }

        public ushort GetState(ushort index,
                               ushort color)
        {
            if (index > 0 && index <= list.Count)
                return list[index - 1].GetState(ColorMap.Find(color));

            return 0;
        }

        public ushort GetBrightness(ushort index,
                                    ushort color)
        {
            // The LED range is checked before ColorMap.Find runs, so GetBrightness(5, c) on four
            // LEDs returns 0 without any colour lookup.
            if (index > 0 && index <= list.Count)
                return list[index - 1].GetBrightness(ColorMap.Find(color));

            return 0;
        }

        public void SetState(ushort index,
                             ColorMap color,
                             bool state)
        {
            if (index > 0 && index <= list.Count)
                list[index - 1].SetState(color, state);
        }

        public void ToggleState(ushort index,
                                ColorMap color)
        {
            // This flips the stored value only; nothing is sent to the device.
            if (index > 0 && index <= list.Count)
                list[index - 1].ToggleState(color);
        }

        public void SetBrightness(ushort index,
                                  ColorMap color,
                                  ushort value)
        {
            if (index > 0 && index <= list.Count)
                list[index - 1].SetBrightness(color, value);
        }

        #region IInitialized Members
        public bool IsInitialized()
        {
            foreach (LedState state in list)
            {
                if (!state.IsInitialized())
                    return false;
            }
            return true;
        }
        #endregion
    }
}
