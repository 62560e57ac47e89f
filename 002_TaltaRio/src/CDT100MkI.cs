/*
 * Drives a CDT-100 MkI unit by turning each call into a Command from CommandBuilder and handing it
 * to the listener, with settings sent at command priority and reads at query priority.
 * GetInitialized sets the mode to ModeMap.CDT100_MKI and then queries address, arm, phantom, and
 * LED state and brightness. PollFull repeats those queries but leaves out mode and address. The
 * toggle methods read the cached state objects kept by DeviceBase, invert the value and call the
 * matching setter, so they rely on earlier replies having filled that cache. Features this model
 * lacks are empty overrides.
 */
using System;
using CCI.SimplSharp.Library.IO.Utilities;

namespace TaltaRio
{
    public class CDT100MkI : DeviceBase
    {
        // Constructor
        public CDT100MkI(IDebugger debugger, IDeviceListener listener) : base(debugger, listener, 4, 3, 1) { }

        public override void GetInitialized()
        {
            try
            {
                Debug("GetInitialized");
                if (listener != null)
                {
                    // The mode is set at command priority before the five queries. Index 0 in the
                    // LED queries is the same index that the All setters pass.
                    listener.ForwardMessage(CommandBuilder.SetMode(ModeMap.CDT100_MKI), Constants.PRIORITY_COMMAND);
                    listener.ForwardMessage(CommandBuilder.GetAddress(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetArmC(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetPhantom(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedCH32State(0), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedCH32Brightness(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception x)
            {
                // Any exception while building or forwarding is only logged, so a failure partway
                // through leaves the later queries unsent.
                Debug("CDT100MkI.GetInitialized.Exception." + x.Message);
            }
        }
        public override bool IsInitialized()
        {
            // True only once all five cached state objects report a value, so a single missing
            // reply keeps the whole device uninitialized.
            return addressState.IsInitialized() && armState.IsInitialized() && switchesState.IsInitialized() && ledsState.IsInitialized() && phantomsState.IsInitialized();
        }
        public override void PollSwitch()
        {
            try
            {
                Debug("PollSwitch");
                if (listener != null)
                {
                    // Switch polling only re-reads LED state for index 0, because no separate
                    // switch query is sent for this model.
                    listener.ForwardMessage(CommandBuilder.GetLedCH32State(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception x)
            {
                Debug("CDT100MkI.PollSwitch.Exception." + x.Message);
            }
        }
        public override void PollFull()
        {
            try
            {
                Debug("PollFull");
                if (listener != null)
                {
                    // A full poll repeats the GetInitialized queries except mode and address.
                    listener.ForwardMessage(CommandBuilder.GetArmC(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetPhantom(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedCH32State(0), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedCH32Brightness(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception x)
            {
                Debug("CDT100MkI.PollFull.Exception." + x.Message);
            }
        }
        public override void StartAsync(String localIP, int localPort)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.StartAsync(localIP, localPort), Constants.PRIORITY_COMMAND);
        }
        public override ushort MapChannel(ushort index)
        {
            // Channel and switch numbers are translated through the ChannelMapper table for
            // DeviceMap.CDT100_MKI.
            return ChannelMapper.MapChannel(DeviceMap.CDT100_MKI, index);
        }
        public override ushort MapSwitch(ushort index)
        {
            return ChannelMapper.MapSwitch(DeviceMap.CDT100_MKI, index);
        }
        public override void SetArmC(ushort state)
        {
            // StateMap.Find turns the ushort into a StateMap entry before the command is built.
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetArmC(StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }
        public override void ToggleArmC()
        {
            // Toggling uses the cached arm state, not a fresh query, so it flips whatever the last
            // reply recorded. Without an armState object nothing is sent.
            if (armState != null)
            {
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(armState.GetState());
                SetArmC(CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetPhantomAll(ushort state)
        {
            // The All variant is index 0 passed straight through to SetPhantom and into the
            // command.
            SetPhantom(0, state);
        }
        public override void SetPhantom(ushort index, ushort state)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetPhantom(index, StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }
        public override void TogglePhantom(ushort index)
        {
            if (phantomsState != null)
            {
                // The cached value for this index is inverted and sent back through SetPhantom.
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(phantomsState.GetState(index));
                SetPhantom(index, CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetLedStateAll(ushort color, ushort state)
        {
            // All LEDs of one color are addressed by index 0 in a single command.
            SetLedState(0, color, state);
        }
        public override void SetLedState(ushort index, ushort color, ushort state)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetLedCH32State(index, ColorMap.Find(color), StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }
        public override void ToggleLedState(ushort index, ushort color)
        {
            if (ledsState != null)
            {
                // State is looked up per index and color, so toggling RED on one channel leaves
                // that channel's other colors alone.
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(ledsState.GetState(index, color));
                SetLedState(index, color, CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetLedBrightAll(ushort color, ushort value)
        {
            SetLedBright(0, color, value);
        }
        public override void SetLedBright(ushort index, ushort color, ushort value)
        {
            // The value is converted by LevelConverter.ScaleFromCrestronCH32 before it goes into
            // the command. ColorMap.Find returns null for a color index other than 1 to 3.
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetLedCH32Bright(index, ColorMap.Find(color), LevelConverter.ScaleFromCrestronCH32(value)), Constants.PRIORITY_COMMAND);
        }
        public override void SavePreset()
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.PresetSave(), Constants.PRIORITY_COMMAND);
        }
        public override void LoadPreset()
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.PresetLoad(), Constants.PRIORITY_COMMAND);
        }
        /// <summary>
        /// The empty overrides from here on keep the IDevice contract for features this model
        /// lacks, and calls to them do nothing.
        /// </summary>
        public override void PollLedState()
        {
            // no such thing as PollLedState for CDT-100 MkI
        }
        public override void PollLedBright()
        {
            // no such thing as PollLedBright for CDT-100 MkI
        }
        public override void SetIdentify(ushort state)
        {
            // no such thing as SetIdentify for CDT-100 MkI
        }
        public override void SetFind()
        {
            // no such thing as SetFind for CDT-100 MkI
        }
        public override void SetDefaults()
        {
            // no such thing as SetDefaults for CDT-100 MkI
        }
        public override void SetTracking(ushort state)
        {
            // no such thing as SetTracking for CDT-100 MkI
        }
        public override void ToggleTracking()
        {
            // no such thing as ToggleTracking for CDT-100 MkI
        }
        public override void SetNoiseSup(ushort state)
        {
            // no such thing as SetNoiseSup for CDT-100 MkI
        }
        public override void ToggleNoiseSup()
        {
            // no such thing as ToggleNoiseSup for CDT-100 MkI
        }
        public override void SetApt(ushort state)
        {
            // no such thing as SetApt for CDT-100 MkI
        }
        public override void SetEQ(ushort index, ushort value)
        {
            // no such thing as SetEQ for CDT-100 MkI
        }
    }
}
