/*
 * Drives a TIM-1000 unit, which has LEDs, tracking, APT, three EQ bands and noise suppression.
 * Arm, phantom, presets, async start and channel remapping are empty or pass-through overrides.
 * Initialization and switch polling both run PollFull, which queries every setting and then LED
 * state and brightness. LED brightness takes one of two forms chosen by brightnessType: RGB levels
 * for STANDARD or a per-color value for DUTY_CYCLE. Any other type sends nothing. After each LED
 * command a CTimer is re-armed so the other LED property is polled again once
 * Constants.REFRESH_TIME has passed.
 */
using System;
using Crestron.SimplSharp;
using CCI.SimplSharp.Library.IO.Utilities;

namespace TaltaRio
{
    public class TIM1000 : DeviceBase
    {
        /// <summary>
        /// Both timers stay null until first armed. Their Stop methods dispose and clear them, so
        /// each field holds at most one pending refresh.
        /// </summary>
        private CTimer refreshLedStateTimer;
        private CTimer refreshLedBrightTimer;

        // Constructor
        public TIM1000(IDebugger debugger, IDeviceListener listener) : base(debugger, listener, 15, 3, 0, 3) {
            refreshLedStateTimer = null;
            refreshLedBrightTimer = null;
        }

        public override void GetInitialized()
        {
            try
            {
                Debug("GetInitialized");
                // Initialization is just a full poll, with no address or mode query for this
                // model.
                PollFull();
            }
            catch (Exception x)
            {
                Debug("TIM1000.GetInitialized.Exception." + x.Message);
            }
        }
        public override bool IsInitialized()
        {
            // Readiness needs the LED, tracking, APT, EQ and noise-suppression caches. Address,
            // arm and switch state play no part.
            return ledsState.IsInitialized() && trackingState.IsInitialized() && aptState.IsInitialized() && eqState.IsInitialized() && noiseSupState.IsInitialized();
        }
        public override void PollSwitch()
        {
            // There is no switch query for this model, so a switch poll runs the whole PollFull.
            PollFull();
        }
        public override void PollLedState()
        {
            try
            {
                Debug("PollLedState");
                // Called both directly and from the LED-state refresh timer. Index 0 is the same
                // index that the All setters use.
                if (listener != null) listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
            }
            catch (Exception x)
            {
                Debug("TIM1000.PollLedState.Exception." + x.Message);
            }
        }
        public override void PollLedBright()
        {
            try
            {
                Debug("PollLedBright");
                if (listener != null)
                {
                     // The query must match the brightness form in use: RGB for STANDARD,
                     // per-color for DUTY_CYCLE. With any other brightnessType nothing is queried.
                     if (brightnessType.Equals(BrightnessMap.STANDARD)) listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), Constants.PRIORITY_QUERY);
                     else if (brightnessType.Equals(BrightnessMap.DUTY_CYCLE)) listener.ForwardMessage(CommandBuilder.GetLedTSBrightness(0), Constants.PRIORITY_QUERY);
                 }
            }
            catch (Exception x)
            {
                Debug("TIM1000.PollLedBright.Exception." + x.Message);
            }
        }
        public override void PollFull()
        {
            try
            {
                Debug("PollFull");
                if (listener != null)
                {
                     // Settings are queried first, then LED state, then brightness in whichever
                     // form brightnessType selects.
                     listener.ForwardMessage(CommandBuilder.GetApt(), Constants.PRIORITY_QUERY);
                     listener.ForwardMessage(CommandBuilder.GetTracking(), Constants.PRIORITY_QUERY);
                     // Each EQ band, LOW, MEDIUM and HIGH, gets its own query.
                     listener.ForwardMessage(CommandBuilder.GetEQ(EQMap.LOW), Constants.PRIORITY_QUERY);
                     listener.ForwardMessage(CommandBuilder.GetEQ(EQMap.MEDIUM), Constants.PRIORITY_QUERY);
                     listener.ForwardMessage(CommandBuilder.GetEQ(EQMap.HIGH), Constants.PRIORITY_QUERY);
                     listener.ForwardMessage(CommandBuilder.GetNoiseSup(), Constants.PRIORITY_QUERY);   
                    listener.ForwardMessage(CommandBuilder.GetLedTSState(0), Constants.PRIORITY_QUERY);
                    if (brightnessType.Equals(BrightnessMap.STANDARD)) listener.ForwardMessage(CommandBuilder.GetLedRGBBrightness(0), Constants.PRIORITY_QUERY);
                    else if (brightnessType.Equals(BrightnessMap.DUTY_CYCLE)) listener.ForwardMessage(CommandBuilder.GetLedTSBrightness(0), Constants.PRIORITY_QUERY);
               }
            }
            catch (Exception x)
            {
                Debug("TIM1000.PollFull.Exception." + x.Message);
            }
        }
        public override void SetLedStateAll(ushort color, ushort state)
        {
            SetLedState(0, color, state);
        }
        public override void SetLedState(ushort index, ushort color, ushort state)
        {
            if (listener != null)
            {
                listener.ForwardMessage(CommandBuilder.SetLedTSState(index, ColorMap.Find(color), StateMap.Find(state)), Constants.PRIORITY_COMMAND);
                // A state change re-arms the brightness refresh, so brightness is read again
                // Constants.REFRESH_TIME after the last state change. Repeated calls keep pushing
                // that poll back.
                RestartRefreshLedBrightTimer();
             }
        }
        public override void ToggleLedState(ushort index, ushort color)
        {
            if (ledsState != null)
            {
                // The cached state for this index and color is inverted and sent back through
                // SetLedState, which also re-arms the brightness refresh.
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(ledsState.GetState(index, color));
                SetLedState(index, color, CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetLedBrightAll(ushort color, ushort value)
        {
            // Unlike CUT4, a single command with index 0 covers all channels, in both brightness
            // forms.
            SetLedBright(0, color, value);
        }
        public override void SetLedBright(ushort index, ushort color, ushort value)
        {
            if (listener != null)
            {
                if (brightnessType.Equals(BrightnessMap.STANDARD))
                {
                    if (ledsState != null)
                    {
                        ushort channel = index;
                        // For index 0 the untouched colors come from channel 1's cache, while the
                        // command itself still carries index 0. Example: SetLedBrightAll(RED, v)
                        // with channel 1 cached at G1, B1 sends index 0 with scaled v, G1, B1.
                        if (index == 0) channel = 1;
                        ColorMap cm = ColorMap.Find(color);
                        ushort red = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(channel, (ushort)ColorMap.RED.index));
                        ushort green = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(channel, (ushort)ColorMap.GREEN.index));
                        ushort blue = LevelConverter.ScaleFromCrestronRGB(ledsState.GetBrightness(channel, (ushort)ColorMap.BLUE.index));
                        // Only the chosen component is replaced by the new value. The other two
                        // keep their cached levels, scaled the same way.
                        if (cm.Equals(ColorMap.RED)) red = LevelConverter.ScaleFromCrestronRGB(value);
                        else if (cm.Equals(ColorMap.GREEN)) green = LevelConverter.ScaleFromCrestronRGB(value);
                        else if (cm.Equals(ColorMap.BLUE)) blue = LevelConverter.ScaleFromCrestronRGB(value);
                        if (listener != null)
                        {
                            listener.ForwardMessage(CommandBuilder.SetLedRGBBright(index, red, green, blue), Constants.PRIORITY_COMMAND);
                            // A brightness change re-arms the LED-state refresh rather than the
                            // brightness one, so the state poll follows the last change by
                            // Constants.REFRESH_TIME.
                            RestartRefreshLedStateTimer();
                        }
                    }
                }
                else if (brightnessType.Equals(BrightnessMap.DUTY_CYCLE))
                {
                    // Duty-cycle brightness sends only the chosen color, scaled with the same CH32
                    // converter that CDT100MkI uses, so no cache is needed.
                    listener.ForwardMessage(CommandBuilder.SetLedTSBright(index, ColorMap.Find(color), LevelConverter.ScaleFromCrestronCH32(value)), Constants.PRIORITY_COMMAND);
                    RestartRefreshLedStateTimer();
                }
            }
        }
        public override void SetIdentify(ushort state)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetIdentify(StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }
        public override void SetFind()
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetFind(), Constants.PRIORITY_COMMAND);
        }
        public override void SetDefaults()
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetDefaults(), Constants.PRIORITY_COMMAND);
        }
        public override void SetTracking(ushort state)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetTracking(StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }       
        public override void ToggleTracking()
        {
            if (trackingState != null)
            {
                // TrackingState reports 0 until a value has been set, so a toggle before the first
                // reply starts from that 0.
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(trackingState.GetState());
                SetTracking(CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetNoiseSup(ushort state)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetNoiseSup(StateMap.Find(state)), Constants.PRIORITY_COMMAND);
        }
        public override void ToggleNoiseSup()
        {
            if (noiseSupState != null)
            {
                // Works from the cached noise-suppression value and sends nothing when no
                // noiseSupState object exists.
                bool state = !CrestronSimplPlusHelper.FromCrestronBool(noiseSupState.GetState());
                SetNoiseSup(CrestronSimplPlusHelper.ToCrestronBool(state));
            }
        }
        public override void SetApt(ushort state)
        {
            // The APT entry is found by value from the ushort. SetEQ below maps its index to an EQ
            // band the same way and scales the level with ScaleFromCrestronEQ.
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetApt(AptMap.FindByValue(state)), Constants.PRIORITY_COMMAND);
        }
        public override void SetEQ(ushort index, ushort value)
        {
            if (listener != null) listener.ForwardMessage(CommandBuilder.SetEQ(EQMap.FindByValue(index), LevelConverter.ScaleFromCrestronEQ(value)), Constants.PRIORITY_COMMAND);
        }
        public override void StartAsync(String localIP, int localPort)
        {
            // no such thing as StartAsync() for TIM-1000
        }
        public override ushort MapChannel(ushort button)
        {
            // No channel remapping here: each button number maps to itself, and MapSwitch below
            // does the same.
            return button;
        }
        public override ushort MapSwitch(ushort button)
        {
            return button;
        }
        /// <summary>
        /// The empty overrides from here on satisfy IDevice for features this model lacks.
        /// </summary>
        public override void SetArmC(ushort state)
        {
            // no such thing as SetArmC() for TIM-1000
        }
        public override void ToggleArmC()
        {
            // no such thing as ToggleArmC() for TIM-1000
        }
        public override void SetPhantomAll(ushort state)
        {
            // no such thing as SetPhantomAll() for TIM-1000
        }
        public override void SetPhantom(ushort index, ushort state)
        {
            // no such thing as SetPhantom() for TIM-1000
        }
        public override void TogglePhantom(ushort index)
        {
            // no such thing as TogglePhantom() for TIM-1000
        }
        public override void SavePreset()
        {
            // no such thing as SavePreset() for TIM-1000
        }
        public override void LoadPreset()
        {
            // no such thing as LoadPreset() for TIM-1000
        }
        /// <summary>
        /// Creates the timer only when none is held. The field is not cleared when the timer fires,
        /// so calling this again after a refresh does nothing until Stop clears it.
        /// </summary>
        public void StartRefreshLedStateTimer()
        {
            try
            {
                if (refreshLedStateTimer == null) refreshLedStateTimer = new CTimer(RefreshLedStateTimerEvent, Constants.REFRESH_TIME);
            }
            catch (Exception x)
            {
                Debug("TIM1000.StartRefreshLedStateTimer.Exception." + x.Message);
            }
        }
        public void StopRefreshLedStateTimer()
        {
            try
            {
                if (refreshLedStateTimer != null)
                {
                    // Stop and Dispose release the CTimer, and setting the field to null is what
                    // lets Start create a new one.
                    refreshLedStateTimer.Stop();
                    refreshLedStateTimer.Dispose();
                    refreshLedStateTimer = null;
                }
            }
            catch (Exception x)
            {
                Debug("TIM1000.StopRefreshLedStateTimer.Exception." + x.Message);
            }
        }
        public void RestartRefreshLedStateTimer()
        {
            try
            {
                // Stopping first is what makes a restart re-arm, because Start alone does nothing
                // while any timer object is held.
                StopRefreshLedStateTimer();
                StartRefreshLedStateTimer();
            }
            catch (Exception x)
            {
                Debug("TIM1000.RestartRefreshLedStateTimer.Exception." + x.Message);
            }
        }
        private void RefreshLedStateTimerEvent(Object sender)
        {
            try
            {
                // Runs from the timer callback. Exceptions are caught and logged so none escapes
                // the callback.
                PollLedState();
            }
            catch (Exception x)
            {
                Debug("TIM1000.RefreshLedStateTimerEvent.Exception." + x.Message);
            }
        }
        /// <summary>
        /// This is the brightness counterpart of the LED-state timer methods above. It drives
        /// PollLedBright and is re-armed by SetLedState.
        /// </summary>
        public void StartRefreshLedBrightTimer()
        {
            try
            {
                if (refreshLedBrightTimer == null) refreshLedBrightTimer = new CTimer(RefreshLedBrightTimerEvent, Constants.REFRESH_TIME);
            }
            catch (Exception x)
            {
                Debug("TIM1000.StartRefreshLedBrightTimer.Exception." + x.Message);
            }
        }
        public void StopRefreshLedBrightTimer()
        {
            try
            {
                if (refreshLedBrightTimer != null)
                {
                    refreshLedBrightTimer.Stop();
                    refreshLedBrightTimer.Dispose();
                    refreshLedBrightTimer = null;
                }
            }
            catch (Exception x)
            {
                Debug("TIM1000.StopRefreshLedBrightTimer.Exception." + x.Message);
            }
        }
        public void RestartRefreshLedBrightTimer()
        {
            try
            {
                // Stop then Start, as in the state timer, so that each LED state change delays the
                // brightness poll afresh.
                StopRefreshLedBrightTimer();
                StartRefreshLedBrightTimer();
            }
            catch (Exception x)
            {
                Debug("TIM1000.RestartRefreshLedBrightTimer.Exception." + x.Message);
            }
        }
        private void RefreshLedBrightTimerEvent(Object sender)
        {
            try
            {
                // Polls brightness in whichever form brightnessType selects when the timer fires.
                PollLedBright();
            }
            catch (Exception x)
            {
                Debug("TIM1000.RefreshLedBrightTimerEvent.Exception." + x.Message);
            }
        }
    }
}
