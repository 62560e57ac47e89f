/*
 * The contract that the device classes implement. It has accessors for the cached state objects,
 * polls that send queries, and setters and toggles that send commands. CDT100MkI, CUT4 and TIM1000
 * each implement the members for features their model lacks as empty methods, so callers can drive
 * any of them through this one interface. The toggles rely on the cached state objects, which the
 * replies to these polls keep current.
 */
using System;

namespace TaltaRio
{
    public interface IDevice
    {
        void Reset();
        void SetBrightnessType(BrightnessMap type);
        AddressState GetAddressState();
        ArmState GetArmState();
        SwitchesState GetSwitchState();
        LedsState GetLedState();
        PhantomsState GetPhantomState();
        TrackingState GetTrackingState();
        AptState GetAptState();
        EQState GetEQState();
        NoiseSupState GetNoiseSupState();
        void GetInitialized();
        bool IsInitialized();
        void PollSwitch();
        void PollLedState();
        void PollLedBright();
        void PollFull();
        void StartAsync(String localIP, int localPort);
        /// <summary>
        /// The parameter is called button here but index in CDT100MkI and CUT4. TIM1000 returns it
        /// unchanged.
        /// </summary>
        ushort MapChannel(ushort button);
        ushort MapSwitch(ushort button);
        void SetArmC(ushort state);
        void ToggleArmC();
        void SetPhantomAll(ushort state);
        void SetPhantom(ushort index, ushort state);
        void TogglePhantom(ushort index);
        void SetLedStateAll(ushort color, ushort state);
        void SetLedState(ushort index, ushort color, ushort state);
        void ToggleLedState(ushort index, ushort color);
        void SetLedBrightAll(ushort color, ushort value);
        void SetLedBright(ushort index, ushort color, ushort value);
        void SavePreset();
        void LoadPreset();
        void SetIdentify(ushort state);
        void SetFind();
        void SetDefaults();
        void SetTracking(ushort state);
        void ToggleTracking();
        void SetNoiseSup(ushort state);
        void ToggleNoiseSup();
        void SetApt(ushort state);
        void SetEQ(ushort index, ushort value);
    }
}
