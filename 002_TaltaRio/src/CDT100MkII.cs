using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;
using System;

namespace TaltaRio
{
    /// <summary>
    /// The CDT100MkII class defines the cdt100mkii object.
    /// </summary>
    public class CDT100MkII : DeviceBase
    {
        #region public contructors

        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="debugger">the debugger</param>
        /// <param name="listener">the device listener</param>
        public CDT100MkII(IDebugger debugger, IDeviceListener listener) : base(debugger, listener, 4, 3, 3)
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// gets the initialized states
        /// </summary>
        public override void GetInitialized()
        {
            // Failures are logged and swallowed, so a failed request leaves the states
            // uninitialized rather than throwing.
            try
            {
                // The mode is queued on the run queue before the reads, so the device is in this
                // model's mode when the queries are answered.
                Debug("GetInitialized");

                // ensure listener is valid
                if (listener != null)
                {
                    // run queue mode set
                    listener.ForwardMessage(CommandBuilder.SetMode(ModeMap.CDT100_MKII), (ushort)DqsQueueType.RUNSET);

                    // add get address to queue
                    listener.ForwardMessage(CommandBuilder.GetAddress(), (ushort)DqsQueueType.GETSET);
                    // The reads go on the GETSET queue; their replies fill the states that
                    // IsInitialized checks.
                    listener.ForwardMessage(CommandBuilder.GetArmC(), (ushort)DqsQueueType.GETSET);
                    listener.ForwardMessage(CommandBuilder.GetPhantom(), (ushort)DqsQueueType.GETSET);
                    // Index 0 addresses every channel in a single request.
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), (ushort)DqsQueueType.GETSET);
                    // Brightness is read for all channels so SetLedBright has current values to
                    // merge with.
                    listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), (ushort)DqsQueueType.GETSET);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace is lost.
                Debug(string.Format("CDT100MkII.GetInitialized.Exception.{0}", ex.Message));
            }       
        }

        /// <summary>
        /// determines if all states are initialized
        /// </summary>
        public override bool IsInitialized()
        {
            // ensure all states are initialized
            return this.addressState.IsInitialized() && this.armState.IsInitialized() && this.switchesState.IsInitialized() && this.ledsState.IsInitialized() && this.phantomsState.IsInitialized();
        }

        /// <summary>
        /// polls only the switch states
        /// </summary>
        public override void PollSwitch()
        {
            // This is the lighter poll: it only queues the LED touch-switch state request.
            try
            {
                Debug("PollSwitch");

                // ensure listener is valid
                if (listener != null)
                {
                    // get the meeting states
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), (ushort)DqsQueueType.GETSET);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed.
                Debug(string.Format("CDT100MkII.PollSwitch.Exception.{0}", ex.Message));
            }       
        }

        /// <summary>
        /// polls full states
        /// </summary>
        public override void PollFull()
        {
            // Address is not re-read here; it is requested only once during initialization.
            try
            {
                Debug("PollFull");

                // ensure listener is valid
                if (listener != null)
                {
                    // get the meeting states
                    listener.ForwardMessage(CommandBuilder.GetArmC(), (ushort)DqsQueueType.GETSET);
                    // Each poll re-queues these reads, so frequent polls can fill the queue.
                    listener.ForwardMessage(CommandBuilder.GetPhantom(), (ushort)DqsQueueType.GETSET);
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), (ushort)DqsQueueType.GETSET);
                    listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), (ushort)DqsQueueType.GETSET);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed.
                Debug(string.Format("CDT100MkII.PollFull.Exception.{0}", ex.Message));
            }   
        }
    
        /// <summary>
        /// starts async
        /// </summary>
        /// <param name="localIP">the local ip address</param>
        /// <param name="localPort">the local port</param>
        public override void StartAsync(string localIP, int localPort)
        {
            // ensure listener is valid
            if (listener != null) listener.ForwardMessage(CommandBuilder.StartAsync(localIP, localPort), (ushort)DqsQueueType.RUNSET);
        }

        /// <summary>
        /// maps a device channel to a projected channel
        /// </summary>
        /// <param name="index">the channel to map</param>
        /// <returns>the mapped channel</returns>
        public override ushort MapChannel(ushort index)
        {
            // The mapping depends on the device type as well as the index.
            return ChannelMapper.MapChannel(DeviceMap.CDT100_MKII, index);
        }

        /// <summary>
        /// maps a device switch to a projected switch
        /// </summary>
        /// <param name="index">the switch to map</param>
        /// <returns>the mapped switch</returns>
        public override ushort MapSwitch(ushort index)
        {
            // Switches use a separate mapping from channels.
            return ChannelMapper.MapSwitch(DeviceMap.CDT100_MKII, index);
        }

        /// <summary>
        /// sets the ArmC state
        /// </summary>
        /// <param name="state">the new state</param>
        public override void SetArmC(ushort state)
        {
            // ensure listener is valid
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetArmC(StateMap.Find(state)), (ushort)DqsQueueType.RUNSET);
        }

        /// <summary>
        /// toggles the ArmC state
        /// </summary>
        public override void ToggleArmC()
        {
            // ensure state is initialized
            if (this.armState != null)
            {
                // get new state
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(this.armState.GetState());

                // set the new state
                this.SetArmC(CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }

        /// <summary>
        /// sets the phantom all state
        /// </summary>
        /// <param name="state">the new state</param>
        public override void SetPhantomAll(ushort state)
        {
            // add all command to queue
            this.SetPhantom(0, state);
        }

        /// <summary>
        /// sets the phantom state
        /// </summary>
        /// <param name="index">the index of state to change</param>
        /// <param name="state">the new state</param>
        public override void SetPhantom(ushort index, ushort state)
        {
            // ensure listener is valid
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetPhantom(index, StateMap.Find(state)), (ushort)DqsQueueType.RUNSET);
        }

        /// <summary>
        /// toggles the phantom state
        /// </summary>
        /// <param name="index">the index of state to change</param>
        public override void TogglePhantom(ushort index)
        {
            // ensure state is initialized
            if (this.phantomsState != null)
            {
                // get new state
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(this.phantomsState.GetState(index));

                // set the new state
                this.SetPhantom(index, CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }

        /// <summary>
        /// sets the led color state all
        /// </summary>
        /// <param name="color">the color to change</param>
        /// <param name="state">the new color state</param>
        public override void SetLedStateAll(ushort color, ushort state)
        {
            // add all command to queue
            this.SetLedState(0, color, state);
        }

        /// <summary>
        /// sets the led color state
        /// </summary>
        /// <param name="index">the index of color to change</param>
        /// <param name="color">the color to change</param>
        /// <param name="state">the new color state</param>
        public override void SetLedState(ushort index, ushort color, ushort state)
        {
            // ensure listener is valid
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetLedTSState(index, ColorMap.Find(color), StateMap.Find(state)), (ushort)DqsQueueType.RUNSET);
        }

        /// <summary>
        /// toggles the led color state
        /// </summary>
        /// <param name="index">the index of color to change</param>
        /// <param name="color">the color to change</param>
        public override void ToggleLedState(ushort index, ushort color)
        {
            // ensure state is initialized
            if (this.ledsState != null)
            {
                // get new state
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(this.ledsState.GetState(index, color));

                // set the new state
                this.SetLedState(index, color, CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }

        /// <summary>
        /// sets the led color brightness all
        /// </summary>
        /// <param name="color">the color to change</param>
        /// <param name="value">the new color brightness</param>
        public override void SetLedBrightAll(ushort color, ushort value)
        {
            // loop all indexes
            for (ushort index = 1; index <= this.channelCount; index++)
            {
                // set the new value queue
                this.SetLedBright(index, color, value);
            }
        }

        /// <summary>
        /// sets the led color brightness
        /// </summary>
        /// <param name="index">the index of led to change</param>
        /// <param name="color">the color to change</param>
        /// <param name="value">the new color brightness</param>
        public override void SetLedBright(ushort index, ushort color, ushort value)
        {
            // ensure led state is initialized
            if (this.ledsState != null)
            {
                // get color map
                ColorMap map = ColorMap.Find(color);

                // get current brightness
                ushort red = LevelConverter.ScaleFromCrestronRGB(this.ledsState.GetBrightness(index, (ushort)ColorMap.RED.index));
                // All three colours are read first because the RGB command sets red, green and
                // blue together; an unchanged colour must be resent at its current value.
                ushort green = LevelConverter.ScaleFromCrestronRGB(this.ledsState.GetBrightness(index, (ushort)ColorMap.GREEN.index));
                // Stored levels are in Crestron scale and are converted back to device scale
                // before sending.
                ushort blue = LevelConverter.ScaleFromCrestronRGB(this.ledsState.GetBrightness(index, (ushort)ColorMap.BLUE.index));

                // update state
                if (map.Equals(ColorMap.RED)) red = LevelConverter.ScaleFromCrestronRGB(value);
                else if (map.Equals(ColorMap.GREEN)) green = LevelConverter.ScaleFromCrestronRGB(value);
                else if (map.Equals(ColorMap.BLUE)) blue = LevelConverter.ScaleFromCrestronRGB(value);

                // ensure listener is valid
                if (listener != null) listener.ForwardMessage(CommandBuilder.SetLedRGBBright(index, red, green, blue), (ushort)DqsQueueType.RUNSET);
            }
        }

        /// <summary>
        /// saves the current preset
        /// </summary>
        public override void SavePreset()
        {
            // ensure listener is valid
            if (listener != null) listener.ForwardMessage(CommandBuilder.PresetSave(), (ushort)DqsQueueType.RUNSET);
        }

        /// <summary>
        /// loads the previous preset
        /// </summary>
        public override void LoadPreset()
        {
            // ensure listener is valid
            if (listener != null) listener.ForwardMessage(CommandBuilder.PresetLoad(), (ushort)DqsQueueType.RUNSET);
        }

        #endregion

        #region not implemented methods

        /// <summary>
        /// polls only the switch states
        /// </summary>
        public override void PollLedState()
        {
            // not implemented
        }

        /// <summary>
        /// polls full states
        /// </summary>
        public override void PollLedBright()
        {
            // not implemented
        }

        /// <summary>
        /// sets the identify state
        /// </summary>
        /// <param name="state">the new identify state</param>
        public override void SetIdentify(ushort state)
        {
            // not implemented
        }

        /// <summary>
        /// sets the find command
        /// </summary>
        public override void SetFind()
        {
            // not implemented
        }

        /// <summary>
        /// sets the default command
        /// </summary>
        public override void SetDefaults()
        {
            // not implemented
        }

        /// <summary>
        /// sets the device tracking state
        /// </summary>
        /// <param name="state">the new tracking state</param>
        public override void SetTracking(ushort state)
        {
            // not implemented
        }

        /// <summary>
        /// toggles the tracking state
        /// </summary>
        public override void ToggleTracking()
        {
            // not implemented
        }

        /// <summary>
        /// sets the output noise suppresion state
        /// </summary>
        /// <param name="state">the new noise suppression state</param>
        public override void SetNoiseSup(ushort state)
        {
            // not implemented
        }

        /// <summary>
        /// toggles the noise suppression state
        /// </summary>
        public override void ToggleNoiseSup()
        {
            // not implemented
        }

        /// <summary>
        /// sets the apt state
        /// </summary>
        /// <param name="state">the new apt state</param>
        public override void SetApt(ushort state)
        {
            // not implemented
        }

        /// <summary>
        /// sets the equalizer state
        /// </summary>
        /// <param name="index">the index of eq channel</param>
        /// <param name="value">the new eq state</param>
        public override void SetEQ(ushort index, ushort value)
        {
            // not implemented
        } 

        #endregion
    }
}
