/*
 * Drives one device model by turning each control call into a CommandBuilder command and passing
 * it to the listener, with state changes at PRIORITY_COMMAND and queries at PRIORITY_QUERY.
 * Toggles and brightness changes read the inherited armState, phantomsState and ledsState but
 * never write them. Each send is skipped when listener is null. Channel and switch numbers are
 * mapped through ChannelMapper with DeviceMap.CDT100_MKII, and the overrides in the last region
 * have empty bodies.
 */
using System;

using CCI.SimplSharp.Library.IO.Utilities;

using Crestron.SimplSharp;

namespace TaltaRio
{
    public class CDT100MkIII : DeviceBase
    {
        public CDT100MkIII(IDebugger debugger,
                           IDeviceListener listener)
            : base(debugger,
                   listener,
                   4,
                   3,
                   3)
        {
        }

        #region IDevice Members
        /// <summary>
        /// Mode is sent first at command priority, ahead of the queries at query priority, so the
        /// unit answers in the expected mode.
        /// </summary>
        public override void GetInitialized()
        {
            try
            {
                // diagnostic
                Debug("GetInitialized");

                // GetAddress is sent only here and not by PollFull, so the address is requested
                // once per initialization.
                if (listener != null)
                {
                    // init for commander
                    listener.ForwardMessage(CommandBuilder.SetMode(ModeMap.CDT100_MKII), Constants.PRIORITY_COMMAND);
                    listener.ForwardMessage(CommandBuilder.GetAddress(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetArmC(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetPhantom(), Constants.PRIORITY_QUERY);
                    // Index 0 is the same value that SetPhantomAll and SetLedStateAll pass instead
                    // of a channel number.
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception e)
            {
                Debug(string.Format("CDT100MkIII.GetInitialized.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Requires all five state objects, including switchesState, for which this class sends no
        /// separate query; PollSwitch only sends GetLedTSState(0).
        /// </summary>
        public override bool IsInitialized()
        {
            // all must be initialized
            return addressState.IsInitialized() &&
                   armState.IsInitialized() &&
                   switchesState.IsInitialized() &&
                   ledsState.IsInitialized() &&
                   phantomsState.IsInitialized();
        }

        /// <summary>
        /// A lighter poll than PollFull that sends only the LED state query at query priority.
        /// </summary>
        public override void PollSwitch()
        {
            // init for commander
            try
            {
                // diagnostic
                Debug("PollSwitch");

                if (listener != null)
                {
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception e)
            {
                Debug(string.Format("CDT100MkIII.PollSwitch.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Repeats the queries of GetInitialized except SetMode and GetAddress, which are sent only
        /// during initialization.
        /// </summary>
        public override void PollFull()
        {
            // init for commander
            try
            {
                // diagnostic
                Debug("PollFull");

                if (listener != null)
                {
                    listener.ForwardMessage(CommandBuilder.GetArmC(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetPhantom(), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
                    listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), Constants.PRIORITY_QUERY);
                }
            }
            catch (Exception e)
            {
                Debug(string.Format("CDT100MkIII.PollFull.Exception.{0}", e.Message));
            }
        }

        public override void StartAsync(string localIP, int localPort)
        {
            if (listener != null)
                listener.ForwardMessage(CommandBuilder.StartAsync(localIP, localPort), Constants.PRIORITY_COMMAND);
        }

        public override ushort MapChannel(ushort index)
        {
            return ChannelMapper.MapChannel(DeviceMap.CDT100_MKII, index);
        }

        public override ushort MapSwitch(ushort index)
        {
            return ChannelMapper.MapSwitch(DeviceMap.CDT100_MKII, index);
        }

        public override void SetArmC(ushort state)
        {
            // StateMap.Find turns 0 into OFF and 1 into ON; any other value yields null, which is
            // passed to CommandBuilder as it is.
            if (listener != null)
                listener.ForwardMessage(CommandBuilder.SetArmC(StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }

        public override void ToggleArmC()
        {
            if (armState != null)
            {
                // The opposite of the cached state is sent, but armState itself is not changed
                // here, so it keeps the old value until something else updates it.
                bool toggle = !armState.GetState().FromCrestronBool();
                SetArmC(toggle.ToCrestronBool());
            }
        }

        public override void SetPhantomAll(ushort state)
        {
            SetPhantom(0, state);
        }

        public override void SetPhantom(ushort index,
                                        ushort state)
        {
            if (listener != null)
                listener.ForwardMessage(CommandBuilder.SetPhantom(index, StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }

        public override void TogglePhantom(ushort index)
        {
            if (phantomsState != null)
            {
                // For index 0, or any index past the phantom count, PhantomsState.GetState returns
                // 0, so the toggle is worked out from that default.
                bool toggle = !phantomsState.GetState(index).FromCrestronBool();
                SetPhantom(index, toggle.ToCrestronBool());
            }
        }

        public override void SetLedStateAll(ushort color,
                                            ushort state)
        {
            SetLedState(0, color, state);
        }

        public override void SetLedState(ushort index,
                                         ushort color,
                                         ushort state)
        {
            // ColorMap.Find and StateMap.Find turn the raw numbers into map instances before the
            // command is built.
            if (listener != null)
                listener.ForwardMessage(CommandBuilder.SetLedTSState(index, ColorMap.Find(color), StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }

        public override void ToggleLedState(ushort index,
                                            ushort color)
        {
            if (ledsState != null)
            {
                bool toggle = !ledsState.GetState(index, color).FromCrestronBool();
                SetLedState(index, color, toggle.ToCrestronBool());
            }
        }

        public override void SetLedBrightAll(ushort color,
                                             ushort value)
        {
            // Unlike SetPhantomAll and SetLedStateAll, which send one command with index 0, this
            // sends brightness once per channel from 1 to channelCount, each with that channel's
            // own cached RGB triple.
            for (ushort i = 1; i <= channelCount; i++)
                SetLedBright(i, color, value);
        }

        public override void SetLedBright(ushort index,
                                          ushort color,
                                          ushort value)
        {
            // Nothing is sent when ledsState is null, because the other two colours could not be
            // filled in.
            if (ledsState != null)
            {
                // The command always carries red, green and blue together, so the two colours not
                // being changed are read back from ledsState and resent as they are. For example,
                // setting green on channel 2 sends channel 2's cached red and blue with the new
                // green.
                ColorMap brightColor = ColorMap.Find(color);
                ushort red = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(index, (ushort)ColorMap.RED.index));
                ushort green = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(index, (ushort)ColorMap.GREEN.index));
                ushort blue = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(index, (ushort)ColorMap.BLUE.index));

                // apply levels to the returned gtb levels
                if (brightColor.Equals(ColorMap.RED))
                    red = LevelConverter.ScaleFromCrestronRGB(value);
                else if (brightColor.Equals(ColorMap.GREEN))
                    green = LevelConverter.ScaleFromCrestronRGB(value);
                else if (brightColor.Equals(ColorMap.BLUE))
                    blue = LevelConverter.ScaleFromCrestronRGB(value);

                // A colour other than red, green or blue changes none of the three, so the cached
                // levels are resent unchanged.
                if (listener != null)
                    listener.ForwardMessage(CommandBuilder.SetLedRGBBright(index, red, green, blue), Constants.PRIORITY_COMMAND);
            }
        }

        public override void SavePreset()
        {
            if (listener != null)
                listener.ForwardMessage(CommandBuilder.PresetSave(), Constants.PRIORITY_COMMAND);
        }

        public override void LoadPreset()
        {
            if (listener != null)
                listener.ForwardMessage(CommandBuilder.PresetLoad(), Constants.PRIORITY_COMMAND);
        }
        #endregion

        #region NOTUSED/DEPRECATED
        /// <summary>
        /// Each of these overrides returns at once without sending anything, so calling them has no
        /// effect on this model.
        /// </summary>
        public override void PollLedState()
        { }

        public override void PollLedBright()
        { }

        public override void SetIdentify(ushort state)
        { }

        public override void SetFind()
        { }

        public override void SetDefaults()
        { }

        public override void SetTracking(ushort state)
        { }

        public override void ToggleTracking()
        { }

        public override void SetNoiseSup(ushort state)
        { }

        public override void ToggleNoiseSup()
        { }

        public override void SetApt(ushort state)
        { }

        public override void SetEQ(ushort index,
                                   ushort value)
        { }
        #endregion
    }
}
