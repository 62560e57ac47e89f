/*
 * Holds a device's switch address and IP address as strings and reports itself initialized only
 * once both hold a non-empty value. Null going in and null coming out both become an empty string,
 * so the getters never return null.
 */
using System;

using Crestron.SimplSharp;

namespace TaltaRio
{
    public class AddressState : IInitialized
    {
        IDebugger debugger;  
        string switchAddress;
        string ipAddress;

        public AddressState()
        { }

        public AddressState(IDebugger debugger)
        {
            try
            {
                this.debugger = debugger;
                // Both fields start null, so IsInitialized stays false until each setter has
                // received a non-empty value.
                switchAddress = null;
                ipAddress = null;
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine(string.Format("AddressState.Constructor.Exception.{0}", e.Message));
            }
        }

        void Debug(string message)
        {
            if (debugger != null)
                debugger.Debug(message);
        }

        public string GetSwitchAddress()
        {
            return string.IsNullOrEmpty(switchAddress) ? string.Empty : switchAddress;
        }

        public string GetIpAddress()
        {
            return string.IsNullOrEmpty(ipAddress) ? string.Empty : ipAddress;
        }

        public void SetSwitchAddress(string value)
        {
            // Passing null or empty stores an empty string, which IsInitialized still treats as
            // unset.
            switchAddress = string.IsNullOrEmpty(value) ? string.Empty : value;
        }

        public void SetIpAddress(string value)
        {
            ipAddress = string.IsNullOrEmpty(value) ? string.Empty : value;
        }

        #region IInitialized Members
        public bool IsInitialized()
        {
            return !string.IsNullOrEmpty(switchAddress) && !string.IsNullOrEmpty(ipAddress);
        }
        #endregion
    }
}
