/*
 * Drives a CUT4 unit through the same listener path as CDT100MkI: address, arm, LED state and RGB
 * brightness queries go out at query priority, and settings at command priority. LED brightness
 * works differently. Each command carries all three color levels of a channel, so SetLedBright
 * rebuilds the two unchanged colors from the cached LedsState before sending. Channel and switch
 * mapping use the DeviceMap.CDT100_MKII table. Phantom power and the other unsupported features
 * are empty overrides.
 */
using System;
using CCI.SimplSharp.Library.IO.Utilities;

namespace TaltaRio
{
    public class CUT4 : DeviceBase
    {
        // Constructor
        public CUT4(IDebugger debugger, IDeviceListener listener) : base(debugger, listener, 4, 3, 3) { }

        public override void GetInitialized()
        {
            try
            {
                Debug("GetInitialized");
                if (listener != null)
                {
                    // No mode command is sent for this model, so initialization starts with the
                    // address query.
                    listener.ForwardMessage(CommandBuilder.GetAddress(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetArmC(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
                    // Brightness is read in RGB form, matching the RGB command that SetLedBright
                    // sends.
                    listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception x)
            {
                Debug("CDT100MkIII.GetInitialized.Exception." + x.Message);
            }
        }
        public override bool IsInitialized()
        {
            // Phantom state is not part of readiness here, so only four cached states must report
            // a value.
            return addressState.IsInitialized() && armState.IsInitialized() && switchesState.IsInitialized() && ledsState.IsInitialized();
        }
        public override void PollSwitch()
        {
            try
            {
                Debug("PollSwitch");
                if (listener != null)
                {
                    // Switch polling re-reads the LedTS state for index 0 and nothing else.
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception x)
            {
                Debug("CDT100MkIII.PollSwitch.Exception." + x.Message);
            }
        }
        public override void PollFull()
        {
            try
            {
                Debug("PollFull");
                if (listener != null)
                {
                    // A full poll is the GetInitialized set without the address query.
                    listener.ForwardMessage(CommandBuilder.GetArmC(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception x)
            {
                Debug("CDT100MkIII.PollFull.Exception." + x.Message);
            }
        }
        public override void StartAsync(String localIP, int localPort)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.StartAsync(localIP, localPort), Constants.PRIORITY_COMMAND);
        }
        public override ushort MapChannel(ushort index)
        {
            // Channel and switch lookups both use the DeviceMap.CDT100_MKII table.
            return ChannelMapper.MapChannel(DeviceMap.CDT100_MKII, index);
        }
        public override ushort MapSwitch(ushort index)
        {
            return ChannelMapper.MapSwitch(DeviceMap.CDT100_MKII, index);
        }
        public override void SetArmC(ushort state)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetArmC(StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }
        public override void ToggleArmC()
        {
            if (armState != null)
            {
                // The toggle works from the cached arm value and sends nothing when no armState
                // object exists.
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(armState.GetState());
                SetArmC(CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetLedStateAll(ushort color, ushort state)
        {
            // Setting state on all channels is a single command with index 0, unlike brightness
            // below.
            SetLedState(0, color, state);
        }
        public override void SetLedState(ushort index, ushort color, ushort state)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetLedTSState(index, ColorMap.Find(color), StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }
        public override void ToggleLedState(ushort index, ushort color)
        {
            if (ledsState != null)
            {
                // The cached state for this index and color is inverted and sent back through
                // SetLedState.
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(ledsState.GetState(index, color));
                SetLedState(index, color, CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetLedBrightAll(ushort color, ushort value)
        {
            // Brightness for all channels is sent one channel at a time, from 1 through
            // channelCount, because each RGB command needs that channel's own cached levels for
            // the colors left alone. Example: with channelCount 4 and color RED, four commands go
            // out, and each keeps its channel's cached green and blue.
            for (ushort i = 1; i <= channelCount; i++) SetLedBright(i, color, value);
        }
        public override void SetLedBright(ushort index, ushort color, ushort value)
        {
            // Nothing is sent without a LedsState cache, since the other two levels could not be
            // filled in.
            if (ledsState != null)
            {
               ColorMap cm = ColorMap.Find(color);
                // The cached levels go through ScaleFromCrestronRGB just like the new value, so
                // all three components reach the command on the same scale.
                ushort red = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(index, (ushort)ColorMap.RED.index));
                ushort green = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(index, (ushort)ColorMap.GREEN.index));
                ushort blue = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(index, (ushort)ColorMap.BLUE.index));
                // Only the chosen component is replaced. Example: cached levels R, G, B plus a new
                // GREEN value v send R, scaled v, B for the same index.
                if (cm.Equals(ColorMap.RED)) red = LevelConverter.ScaleFromCrestronRGB(value);
                else if (cm.Equals(ColorMap.GREEN)) green = LevelConverter.ScaleFromCrestronRGB(value);
                else if (cm.Equals(ColorMap.BLUE)) blue = LevelConverter.ScaleFromCrestronRGB(value);
                if (listener != null) listener.ForwardMessage(CommandBuilder.SetLedRGBBright(index, red, green, blue), Constants.PRIORITY_COMMAND);
            }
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
        /// The empty overrides from here on satisfy IDevice for features this model does not offer.
        /// </summary>
        public override void PollLedState()
        {
            // no such thing as PollLedState for CDT-100 MkIII
        }
        public override void PollLedBright()
        {
            // no such thing as PollLedBright for CDT-100 MkIII
        }
        public override void SetIdentify(ushort state)
        {
            // no such thing as SetIdentify for CDT-100 MkIII
        }
        public override void SetFind()
        {
            // no such thing as SetFind for CDT-100 MkIII
        }
        public override void SetDefaults()
        {
            // no such thing as SetDefaults for CDT-100 MkIII
        }
        public override void SetTracking(ushort state)
        {
            // no such thing as SetTracking for CDT-100 MkIII
        }
        public override void ToggleTracking()
        {
            // no such thing as ToggleTracking for CDT-100 MkIII
        }
        public override void SetNoiseSup(ushort state)
        {
            // no such thing as SetNoiseSup for CDT-100 MkIII
        }
        public override void ToggleNoiseSup()
        {
            // no such thing as ToggleNoiseSup for CDT-100 MkIII
        }
        public override void SetApt(ushort state)
        {
            // no such thing as SetApt for CDT-100 MkIII
        }
        public override void SetEQ(ushort index, ushort value)
        {
            // no such thing as SetEQ for CDT-100 MkIII
        }
        public override void SetPhantomAll(ushort state)
        {
            // no such thing as SetPhantomAll for CDT-100 MkIII
        }
        public override void SetPhantom(ushort index, ushort state)
        {
            // no such thing as SetPhantom for CDT-100 MkIII
        }
        public override void TogglePhantom(ushort index)
        {
            // no such thing as TogglePhantom for CDT-100 MkIII
        }
    }
}
