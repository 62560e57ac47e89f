/*
 * Drives one networked unit over UDP from a Crestron SIMPL# program and republishes its state as
 * events. Configure picks one of six per-model IDevice objects by index and works out the local
 * adapter address, then calls Reinitialize. Reinitialize clears all state, builds a new UDP
 * transport and restarts the PriorityCommUtil queue. Outbound commands go into that queue through
 * Passthrough, ForwardMessage and SendHeartbeat, and SendMessage writes a Command to the
 * transport. Each reply enters ProcessResponse, which parses it for the configured model, passes
 * it to a typed handler that updates the model's state object, and then acknowledges it to the
 * queue. Heartbeat replies start the model's initialization, and Strikeout schedules a delayed
 * Reinitialize through a one-shot timer.
 */
using CCI.SimplSharp.Library.Comm;
using CCI.SimplSharp.Library.Comm.Common;
using CCI.SimplSharp.Library.Comm.Priority;
using CCI.SimplSharp.Library.IO.Utilities;
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes
using Crestron.SimplSharpPro;

namespace TaltaRio
{
    /// <summary>
    /// Driver for one TaltaRio unit. Configure picks the model and addresses, Reinitialize
    /// restarts UDP and the priority queue, and replies arriving through ProcessResponse update the
    /// per-model state objects, which are then raised as events.
    /// </summary>
    public class TaltaRioDevice : ICommUtil<Command>, ITransportListener, IDebugger, IDeviceListener
    {
        // Event Delegates
        public event StringCallback OnDebugChange;
        /// <summary>
        /// Status events carry their flag as a Crestron integer produced by ToCrestronBool, not as
        /// a bool.
        /// </summary>
        public event IntegerCallback OnCommunicatingChange;
        public event IntegerCallback OnInitializedChange;
        public event IntegerCallback OnDebugEnableChange;
        public event IntegerCallback OnPassbackEnableChange;

        // Events Device
        public event AddressStateCallback OnAddressChange;
        /// <summary>
        /// Device events pass the active model's own state object as it is. They are skipped while
        /// no model has been chosen.
        /// </summary>
        public event ArmStateCallback OnArmCChange;
        public event PhantomStateCallback OnPhantomChange;
        public event LedStateCallback OnLedChange;
        public event SwitchStateCallback OnSwitchChange;
        public event IntegerCallback OnPresetChange;
        public event StringCallback OnPassbackChange;
        public event IntegerCallback OnTrackingChange;
        public event AptStateCallback OnAptChange;
        public event EQStateCallback OnEQChange;
        public event IntegerCallback OnNoiseSupChange;
        /// <summary>
        /// Button events are built fresh from each button response. Unlike the other device events,
        /// their value is never stored in a model state object.
        /// </summary>
        public event ButtonStateCallback OnButtonChange;

        /// <summary>
        /// Null until the first Reinitialize, which stops and replaces it on every call.
        /// </summary>
        private UDPTransportComm transport;
        /// <summary>
        /// Created once in the constructor and reused for the life of the object; Reinitialize only
        /// clears, stops and restarts it.
        /// </summary>
        private PriorityCommUtil<Command> comm;
        /// <summary>
        /// The entry of deviceList chosen by Configure, or null before a valid Configure. Every
        /// device command and every response handler works through it.
        /// </summary>
        private IDevice device;
        /// <summary>
        /// Passed to ResponseParser.Parse and used for the TIM_1000 checks, so it must describe the
        /// same model as the device field. It stays UNKNOWN until Configure accepts a type.
        /// </summary>
        private DeviceMap deviceType;
        /// <summary>
        /// The position in this list is the device type number that Configure receives, so the
        /// insertion order in the constructor is part of the interface.
        /// </summary>
        private List<IDevice> deviceList;

        /// <summary>
        /// Unit endpoint as given to Configure. It is also the prefix of every debug line and is
        /// copied into the address state on each Reinitialize.
        /// </summary>
        private string remoteIP;
        private int remotePort;
        /// <summary>
        /// Taken from the adapter override or the chosen adapter. It is handed to the model's
        /// StartAsync once initialization completes.
        /// </summary>
        private string localIP;
        /// <summary>
        /// Chosen once in the constructor, so each new transport built by Reinitialize binds the
        /// same local port.
        /// </summary>
        private int localPort;

        // state as passed in
        private bool communicating;
        /// <summary>
        /// Guard that stops GetInitialized from starting the model's initialization again on every
        /// heartbeat. It is cleared when initialization completes or on Reinitialize.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// Becomes true at most once per Reinitialize cycle, at the first reply after the model
        /// reports initialized.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Gates all UpdateDebug output.
        /// </summary>
        private bool debug;
        /// <summary>
        /// Gates raw reply text going out through OnPassbackChange.
        /// </summary>
        private bool passback;

        // state saved
        private Command lastOut;

        // timer
        private CTimer reinitTimer;
        
        
        /// <summary>
        /// Only sets up state; no network activity begins until Configure calls Reinitialize.
        /// </summary>
        public TaltaRioDevice()
        {
            // A failure here only prints to the console, which can leave fields such as comm or
            // deviceList unset for later calls.
            try
            {
                // runtime vars
                this.transport = null;
                // This object is passed in as the queue's callback owner, which is how the queue
                // reaches the heartbeat, timing and reconnect members below.
                this.comm = new PriorityCommUtil<Command>(this, Constants.PRIORITY_LEVELS);
                this.comm.AutoInitialize = true;
                this.device = null;
                this.deviceType = DeviceMap.UNKNOWN;

                // input vars
                this.remoteIP = String.Empty;
                this.remotePort = 0;
                this.localIP = String.Empty;
                // Reserved once here, not on each Reinitialize, so reconnects keep the same local
                // port.
                this.localPort = PortUtil.GetNextLocalPort();

                // state
                this.communicating = false;
                this.initializing = false;
                this.initialized = false;
                this.debug = false;
                this.passback = false;

                // runtime members
                this.lastOut = null;
                this.reinitTimer = null;

                // specific device list
                this.deviceList = new List<IDevice>();
                // Every model object receives this instance for both constructor arguments. The
                // six entries take indexes 0 through 5, matching the type numbers Configure
                // accepts.
                this.deviceList.Add(new CDT100MkI(this, this));
                this.deviceList.Add(new CDT100MkII(this, this));
                this.deviceList.Add(new CDT100MkIII(this, this));
                this.deviceList.Add(new C303D(this, this));
                this.deviceList.Add(new TIM1000(this, this));
                this.deviceList.Add(new CUT4(this, this));
            }
            catch (Exception e)
            {
                // Written straight to the console because UpdateDebug is silent until debug is
                // enabled, and no subscriber can be attached yet during construction.
                CrestronConsole.PrintLine(String.Format("TaltaRio.Constructor.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Adds the remote IP as a prefix, so lines from several instances can be told apart.
        /// Nothing is emitted while debug is off. It has no try of its own, so an exception thrown
        /// by a subscriber reaches the caller.
        /// </summary>
        private void UpdateDebug(string msg)
        {
            // The debug flag is tested before the subscriber check, so with debug off nothing is
            // formatted at all.
            if (debug)
            {
                if (this.OnDebugChange != null)
                {
                    this.OnDebugChange(this, new StringEventArgs(String.Format("TaltaRio[{0}][{1}]", remoteIP, msg)));
                }
            }
        }

        /// <summary>
        /// Raises the current communicating flag as a Crestron integer. It is called when the flag
        /// first becomes true and through UpdateAll.
        /// </summary>
        private void UpdateCommunicating()
        {
            try
            {
                if (this.OnCommunicatingChange != null)
                {
                    // Reads the field at call time, so the event always shows the current value
                    // rather than the one that caused the call.
                    this.OnCommunicatingChange(this, new IntegerEventArgs(this.communicating.ToCrestronBool()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateCommunicating.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Raises the initialized flag. It is called when initialization completes and through
        /// UpdateAll after a reset.
        /// </summary>
        private void UpdateInitialized()
        {
            try
            {
                if (this.OnInitializedChange != null)
                {
                    this.OnInitializedChange(this, new IntegerEventArgs(this.initialized.ToCrestronBool()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateInitialized.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Echoes the debug setting back, both after SetDebug and in UpdateAll.
        /// </summary>
        private void UpdateDebugEnabled()
        {
            try
            {
                if (this.OnDebugEnableChange != null)
                {
                    this.OnDebugEnableChange(this, new IntegerEventArgs(this.debug.ToCrestronBool()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateDebugEnabled.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Echoes the passback setting back, both after SetPassback and in UpdateAll.
        /// </summary>
        private void UpdatePassbackEnabled()
        {
            try
            {
                if (this.OnPassbackEnableChange != null)
                {
                    this.OnPassbackEnableChange(this, new IntegerEventArgs(this.passback.ToCrestronBool()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdatePassbackEnabled.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Publishes the active model's address state. It is called from the address handler, from
        /// UpdateAll, and from Reinitialize for the TIM_1000 type.
        /// </summary>
        private void UpdateAddressInfo()
        {
            try
            {
                if ((this.OnAddressChange != null) && (this.device != null))
                {
                    // The state object is handed out directly rather than as a copy made here, so
                    // subscribers see the live object.
                    this.OnAddressChange(this, new AddressStateEventArgs(this.device.GetAddressState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateAddressInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Publishes the arm state object of the active model.
        /// </summary>
        private void UpdateArmInfo()
        {
            try
            {
                if ((this.OnArmCChange != null) && (this.device != null))
                {
                    this.OnArmCChange(this, new ArmStateEventArgs(this.device.GetArmState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateArmInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Publishes the whole phantom state object, even when only one channel changed.
        /// </summary>
        private void UpdatePhantomInfo()
        {
            try
            {
                if ((this.OnPhantomChange != null) && (this.device != null))
                {
                    this.OnPhantomChange(this, new PhantomStateEventArgs(this.device.GetPhantomState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdatePhantomInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Publishes the whole LED state object after any LED state or brightness update.
        /// </summary>
        private void UpdateLedInfo()
        {
            try
            {
                if ((this.OnLedChange != null) && (this.device != null))
                {
                    this.OnLedChange(this, new LedStateEventArgs(this.device.GetLedState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateLedInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Publishes the switch state object. It is only called after a combined LED and switch
        /// list reply and from UpdateAll.
        /// </summary>
        private void UpdateSwitchInfo()
        {
            try
            {
                if ((this.OnSwitchChange != null) && (this.device != null))
                {
                    this.OnSwitchChange(this, new SwitchStateEventArgs(this.device.GetSwitchState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateSwitchInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Raises the preset number taken from a save reply. It does not depend on a model being
        /// selected and does not record the number.
        /// </summary>
        private void UpdatePresetSaved(ushort preset)
        {
            try
            {
                if (this.OnPresetChange != null)
                {
                    this.OnPresetChange(this, new IntegerEventArgs(preset));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdatePresetSaved.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Forwards raw reply text when passback is enabled. It has no try of its own, so a
        /// subscriber exception reaches ProcessResponse's catch, and the rest of that reply is then
        /// not processed.
        /// </summary>
        private void UpdatePassback(string msg)
        {
            if (this.passback)
            {
                if (this.OnPassbackChange != null)
                {
                    this.OnPassbackChange(this, new StringEventArgs(msg));
                }
            }
        }

        /// <summary>
        /// Reduces the tracking state to its integer value through GetState before raising it.
        /// </summary>
        private void UpdateTrackingInfo()
        {
            try
            {
                if ((this.OnTrackingChange != null) && (this.device != null))
                {
                    this.OnTrackingChange(this, new IntegerEventArgs(this.device.GetTrackingState().GetState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateTrackingInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Publishes the APT state object of the active model.
        /// </summary>
        private void UpdateAptInfo()
        {
            try
            {
                if ((this.OnAptChange != null) && (this.device != null))
                {
                    this.OnAptChange(this, new AptStateEventArgs(this.device.GetAptState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateAptInfo.Exception.{0}", e.Message));
            }
        }
        
        /// <summary>
        /// Publishes the EQ state object, which holds all levels, after any single level changes.
        /// </summary>
        private void UpdateEQInfo()
        {

            try
            {
                if ((this.OnEQChange != null) && (this.device != null))
                {
                    this.OnEQChange(this, new EQStateEventArgs(this.device.GetEQState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateEQInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Reduces the noise suppression state to its integer value before raising it.
        /// </summary>
        private void UpdateNoiseSupInfo()
        {
            
            try
            {
                if ((this.OnNoiseSupChange != null) && (this.device != null))
                {
                    this.OnNoiseSupChange(this, new IntegerEventArgs(this.device.GetNoiseSupState().GetState()));
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateNoiseSupInfo.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Republishes every flag and every device state, in that order. Reinitialize calls it
        /// right after the model reset, so subscribers see cleared values and zeroed flags.
        /// </summary>
        private void UpdateAll()
        {
            try
            {
                // Logged first so the burst of events that follows can be identified in a trace.
                this.UpdateDebug("UpdateAll");
                this.UpdateCommunicating();
                this.UpdateInitialized();
                this.UpdateDebugEnabled();
                this.UpdatePassbackEnabled();

                // device level
                this.UpdateAddressInfo();
                this.UpdateArmInfo();
                this.UpdateSwitchInfo();
                this.UpdateLedInfo();
                this.UpdatePhantomInfo();
                this.UpdateTrackingInfo();
                this.UpdateAptInfo();
                this.UpdateEQInfo();
                this.UpdateNoiseSupInfo();
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("UpdateAll.Exception.{0}", e.Message));
            }
        }

        // interface
        public string GetIP()
        {
            // Returns the address given to the last Configure, or an empty string before one.
            return this.remoteIP;
        }

        /// <summary>
        /// Both IP fields are stored before the type check, so they are kept even when the type is
        /// rejected. Only a type below the list count, currently 0 to 5, selects a model and
        /// reconnects. For example, type 3 selects deviceList[3], and type 6 only logs an error and
        /// leaves the previous model and connection in place.
        /// </summary>
        public void Configure(ushort deviceType, string remoteIP, ushort remotePort,
            ushort adapterType, ushort brightnessType, string adapterIPOverride)
        {
            try
            {                
                // save the device IP
                this.remoteIP = remoteIP;
                this.remotePort = remotePort;

                if ((adapterIPOverride != "") && (adapterIPOverride != "0.0.0.0"))
                {
                    this.localIP = adapterIPOverride;
                }
                else
                {
                    // retrieve adapter IP for specific adapter
                    short adapterId = CrestronEthernetHelper.GetAdapterdIdForSpecifiedAdapterType(
                        (Crestron.SimplSharp.EthernetAdapterType)adapterType);
                    // Reads the address that the selected adapter holds at this moment. It is not
                    // read again on later reconnects.
                    this.localIP = CrestronEthernetHelper.GetEthernetParameter(
                        CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_CURRENT_IP_ADDRESS, adapterId);
                }

                // set the base functionality based on device type
                // each device type is unique in response and capabiltiies types
                if (deviceType < this.deviceList.Count)
                {
                    // set the list entry
                    this.device = this.deviceList[deviceType];
                    // The parser relies on this value, so it is set together with the list entry.
                    this.deviceType = DeviceMap.Find(deviceType);

                    // set the brightness type for the TIM1000
                    if (this.device != null)
                    {
                        // The brightness type matters only for the TIM_1000 model; for any other
                        // model the brightnessType argument is ignored.
                        if (this.deviceType.Equals(DeviceMap.TIM_1000))
                        {
                            this.device.SetBrightnessType(BrightnessMap.Find(brightnessType));
                        }
                    }

                    // Logs the resolved settings, including the adapter-derived local IP, before
                    // the reconnect starts.
                    this.UpdateDebug(String.Format("Configure[{0}|{1}|{2}|{3}|{4}]", 
                        this.deviceType.value, this.remoteIP, this.remotePort, this.localIP, this.localPort));

                    // initialize communication
                    this.Reinitialize();
                }
                else
                {
                    // Nothing is reinitialized on this path, so an older connection keeps running.
                    this.UpdateDebug(String.Format("Configure.Error.Device Type Not Recognized"));
                }

            }
            catch (Exception e)
            {
                // An exception after the model has been chosen can leave device set without a
                // Reinitialize having run.
                this.UpdateDebug(String.Format("Configure.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Resets all state and rebuilds the connection. It is called by Configure, by Reconnect
        /// and by the reinit timer. The model reset and UpdateAll come before the transport restart
        /// so that subscribers see cleared state before any new reply arrives.
        /// </summary>
        public void Reinitialize()
        {
            try
            {
                this.UpdateDebug("Reinitialize");

                // reset 
                this.communicating = false;
                // Clearing initializing lets the next heartbeat reply start model initialization
                // again.
                this.initializing = false;
                this.initialized = false;

                // reset responses
                if (this.device != null) this.device.Reset();
                this.UpdateAll();

                // primary address
                AddressState state = (this.device != null) ? this.device.GetAddressState() : null;
                if (state != null)
                {
                    // The address state's IP is filled in locally from the configured address
                    // rather than from a reply. This is needed because Reset has just cleared it.
                    state.SetIpAddress(this.remoteIP);
                }

                // update TIM address info
                if (this.device != null)
                {
                    if (this.deviceType.Equals(DeviceMap.TIM_1000))
                    {
                        // Only the TIM_1000 model republishes its address here, right after the IP
                        // has been set locally.
                        this.UpdateAddressInfo();
                    }
                }

                // stop transport comm, create new and start
                if (this.transport != null)
                {
                    // The old transport is stopped before the replacement is built on the same
                    // local port.
                    this.transport.Stop();
                }
                // A new transport is built on every call, so a changed remote IP or port from
                // Configure takes effect here.
                this.transport = new UDPTransportComm(this, this.remoteIP, this.remotePort, this.localPort);
                this.transport.Start();
                    
                // reset priority comm 
                if (this.comm != null)
                {
                    // Clearing before the restart drops any commands still queued from the
                    // previous session, so they are not sent to the new connection.
                    this.comm.Clear();
                    this.comm.Stop();
                    this.comm.Start();
                }
            }
            catch (Exception e)
            {
                this.UpdateDebug(String.Format("Reinitialize.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Enabling debug takes effect before the echo event. A debug-enable exception can only be
        /// logged if debug ends up on.
        /// </summary>
        public void SetDebug(ushort state)
        {
            try
            {
                // FromCrestronBool turns the Crestron integer into the flag.
                this.debug = state.FromCrestronBool();
                this.UpdateDebugEnabled();
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetDebug.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Requests a full state refresh from the model. The request is dropped silently until the
        /// model reports initialized.
        /// </summary>
        public void Poll()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.PollFull();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("Poll.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Only gates future replies; earlier replies are not replayed.
        /// </summary>
        public void SetPassback(ushort state)
        {
            try
            {
                this.passback = state.FromCrestronBool();
                this.UpdatePassbackEnabled();
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetPassback.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Like every command below, this is passed to the active model only when one is selected
        /// and reports initialized. Otherwise it is dropped without queueing or logging.
        /// </summary>
        public void SetArmC(ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetArmC(state);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetArmC.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Toggling is delegated to the model, which decides the new state from its own stored arm
        /// state.
        /// </summary>
        public void ToggleArmC()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.ToggleArmC();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ToggleArmC.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Applies one phantom state to every channel the model has.
        /// </summary>
        public void SetPhantomAll(ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetPhantomAll(state);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetPhantomAll.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// The channel index and state are passed to the model without any range checks here.
        /// </summary>
        public void SetPhantom(ushort index, ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetPhantom(index, state);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetPhantom.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Toggles one phantom channel through the model, with the same initialization gate.
        /// </summary>
        public void TogglePhantom(ushort index)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.TogglePhantom(index);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("TogglePhantom.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Sets one color's on/off state on every LED. The color is the raw ushort the caller
        /// supplies.
        /// </summary>
        public void SetLedStateAll(ushort color, ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetLedStateAll(color, state);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetLedStateAll.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Sets one color on one LED; the model interprets the index and the color.
        /// </summary>
        public void SetLedState(ushort index, ushort color, ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetLedState(index, color, state);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetLedState.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Toggles one color of one LED through the model.
        /// </summary>
        public void ToggleLedState(ushort index, ushort color)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.ToggleLedState(index, color);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ToggleLedState.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Sets one color's brightness on every LED.
        /// </summary>
        public void SetLedBrightAll(ushort color, ushort value)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetLedBrightAll(color, value);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetLedBrightAll.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Sets one color's brightness on one LED, with the value passed through unchanged.
        /// </summary>
        public void SetLedBright(ushort index, ushort color, ushort value)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetLedBright(index, color, value);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetLedBright.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// The preset number is not chosen here; the save reply reports it through OnPresetChange.
        /// </summary>
        public void SavePreset()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SavePreset();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SavePreset.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// A load reply triggers a full poll in ProcessPresetLoadResponse, so the loaded values
        /// come back as state events.
        /// </summary>
        public void LoadPreset()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.LoadPreset();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("LoadPreset.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Unlike the model commands, raw text is queued even before Configure or initialization,
        /// at command priority. It is only written out once the queue hands it to SendMessage with
        /// a transport in place.
        /// </summary>
        public void Passthrough(string text)
        {
            try
            {
                // send it
                if (this.comm != null)
                {
                    this.comm.Enqueue(new Command(text), Constants.PRIORITY_COMMAND);
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("Passthrough.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Passes the identify state to the model.
        /// </summary>
        public void SetIdentify(ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetIdentify(state);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetIdentify.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Sends the find request through the model once it reports initialized.
        /// </summary>
        public void SetFind()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetFind();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetFind.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// A defaults reply triggers a full poll, so the reset values are republished.
        /// </summary>
        public void SetDefaults()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetDefaults();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetDefaults.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// The new value is published when the tracking reply arrives, not when this call is made.
        /// </summary>
        public void SetTracking(ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetTracking(state);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetTracking.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Toggles tracking through the model, which holds the current value.
        /// </summary>
        public void ToggleTracking()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.ToggleTracking();
                    }
                }

            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ToggleTracking.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Sets noise suppression through the model; the change comes back through
        /// ProcessNoiseSupResponse.
        /// </summary>
        public void SetNoiseSup(ushort state)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetNoiseSup(state);
                    }
                }

            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetNoiseup.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Toggles noise suppression through the model. Its log text reads "SetNoiseup", the same
        /// as SetNoiseSup.
        /// </summary>
        public void ToggleNoiseSup()
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.ToggleNoiseSup();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetNoiseup.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Passes the APT value to the model unchanged.
        /// </summary>
        public void SetApt(ushort value)
        {

            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetApt(value);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetApt.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// The index picks the EQ band; a reply is stored by the band kind's numeric value in
        /// ProcessEQResponse.
        /// </summary>
        public void SetEQ(ushort index, ushort value)
        {
            try
            {
                if (this.device != null)
                {
                    if (this.device.IsInitialized())
                    {
                        this.device.SetEQ(index, value);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SetEQ.Exception.{0}", e.Message));
            }
        }

        // devices and transports
        public void SendMessage(Command msg)
        {
            try
            {
                if ((msg != null) && (this.transport != null))
                {
                    // keep a ref of last out
                    this.lastOut = msg;
                    this.transport.SendMessage(this.lastOut);
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SendMessage.Exception.{0}", e.Message));
            }
        }

        // message bus 
        public void FailedResponse()
        {
            try
            {
                this.UpdateDebug("FailedResponse");
                this.lastOut = null;
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("FailedResponse.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Interval from Constants, given to the queue for its heartbeat timing.
        /// </summary>
        public int GetHeartbeatTime()
        {
            return Constants.HEARTBEAT_TIME;
        }

        /// <summary>
        /// Starts the model's initialization sequence once per cycle; heartbeat replies call it.
        /// Without the initializing guard, every heartbeat would restart the sequence. With no
        /// model, the flag is still set, which blocks retries until the next Reinitialize.
        /// </summary>
        public void GetInitialized()
        {
            if (!this.initializing)
            {
                this.UpdateDebug("GetInitialized");

                this.initializing = true;
                if (this.device != null)
                {
                    this.device.GetInitialized();
                }
            }
        }

        /// <summary>
        /// Reply timeout from Constants, given to the queue.
        /// </summary>
        public int GetResponseTime()
        {
            return Constants.RESPONSE_TIME;
        }

        /// <summary>
        /// True only when a reply has arrived since the last Reinitialize and the selected model
        /// reports itself initialized.
        /// </summary>
        public bool IsInitialized()
        {
            if (!this.communicating) return false; 

            if (this.device != null)
            {
                return this.device.IsInitialized();
            }

            return false;
        }

        /// <summary>
        /// A reconnect is a full Reinitialize, which also resets model state and publishes the
        /// cleared values.
        /// </summary>
        public void Reconnect()
        {
            this.UpdateDebug("Reconnect");
            this.Reinitialize();
        }

        /// <summary>
        /// A heartbeat is only queued when the queue reports ready, so heartbeats do not pile up
        /// behind pending traffic. It uses the same priority as user commands.
        /// </summary>
        public void SendHeartbeat()
        {
            try
            {
                if (this.comm != null)
                {
                    if (this.comm.IsReady())
                    {
                        this.UpdateDebug("SendHeartbeat");
                        this.comm.Enqueue(CommandBuilder.DoHeartbeat(), Constants.PRIORITY_COMMAND);
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("SendHeartbeat.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Trace text goes through the same debug gate and prefix as the driver's own messages.
        /// </summary>
        public void SendTrace(string msg)
        {
            this.UpdateDebug(msg);
        }

        /// <summary>
        /// The reinit is delayed, not done at once. Repeated strikeouts restart the delay, so the
        /// reinit runs REINIT_TIME after the last one.
        /// </summary>
        public void Strikeout()
        {
            this.UpdateDebug("Strikeout");
            this.RestartReinitTimer();
        }

        // interfaces
        public void ProcessResponse(Response response)
        {
            try
            {
                // Passback and debug receive the raw text before any parsing, so even replies the
                // parser cannot classify are visible.
                this.UpdatePassback(response.GetData().ToString());
                this.UpdateDebug(String.Format("ProcessResponse.{0}", response.GetData().ToString()));

                // message is valid and we are communicating
                if (!this.communicating)
                {
                    // Any reply counts as proof of communication, even one no handler recognizes.
                    // This is the only place the flag becomes true.
                    this.communicating = true;
                    // The event is raised only on the transition, not for every reply.
                    this.UpdateCommunicating();
                }

                // process response
                Response r = ResponseParser.Parse(this.deviceType, response);

                // response types are generic across all devices
                // allows for individual device response handling
                // base class > specialized classes >  specialized classes + device
                if (r is ResponseHeartbeat)
                    this.ProcessHeartbeatResponse(r as ResponseHeartbeat);
                else if (r is ResponseAddress)
                    this.ProcessAddressResponse(r as ResponseAddress);
                else if (r is ResponseArm)
                    this.ProcessArmResponse(r as ResponseArm);
                else if (r is ResponsePhantom)
                    this.ProcessPhantomResponse(r as ResponsePhantom);
                else if (r is ResponsePhantomList)
                    this.ProcessPhantomListResponse(r as ResponsePhantomList);
                else if (r is ResponseLedState)
                    this.ProcessLedStateResponse(r as ResponseLedState);
                else if (r is ResponseLedColorState)
                    this.ProcessLedColorStateResponse(r as ResponseLedColorState);
                else if (r is ResponseLedColorStateList)
                    this.ProcessLedColorStateListResponse(r as ResponseLedColorStateList);
                else if (r is ResponseLedColorBrightness)
                    this.ProcessLedColorBrightnessResponse(r as ResponseLedColorBrightness);
                else if (r is ResponseLedColorBrightnessList)
                    this.ProcessLedColorBrightnessListResponse(r as ResponseLedColorBrightnessList);
                else if (r is ResponseLedColorBrightnessGroup)
                    this.ProcessLedColorBrightnessGroupResponse(r as ResponseLedColorBrightnessGroup);
                else if (r is ResponseLedColorBrightnessGroupList)
                    this.ProcessLedColorBrightnessGroupListResponse(r as ResponseLedColorBrightnessGroupList);
                else if (r is ResponseLedBrightness)
                    this.ProcessLedBrightnessResponse(r as ResponseLedBrightness);
                else if (r is ResponseLedBrightnessList)
                    this.ProcessLedBrightnessListResponse(r as ResponseLedBrightnessList);
                else if (r is ResponseLedAndSwitchStateList)
                    this.ProcessLedAndSwitchStateListResponse(r as ResponseLedAndSwitchStateList);
                else if (r is ResponsePresetLoad)
                    this.ProcessPresetLoadResponse(r as ResponsePresetLoad);
                else if (r is ResponsePresetSave)
                    this.ProcessPresetSaveResponse(r as ResponsePresetSave);
                else if (r is ResponseApt)
                    this.ProcessAptResponse(r as ResponseApt);
                else if (r is ResponseTracking)
                    this.ProcessTrackingResponse(r as ResponseTracking);
                else if (r is ResponseEQ)
                    this.ProcessEQResponse(r as ResponseEQ);
                else if (r is ResponseDefaults)
                    this.ProcessDefaultsResponse(r as ResponseDefaults);
                else if (r is ResponseNoiseSup)
                    this.ProcessNoiseSupResponse(r as ResponseNoiseSup);
                else if (r is ResponseButtonState)
                    this.ProcessButtonResponse(r as ResponseButtonState);

                
                // base build does not have four message types and call GoodResponse
                // this class needs to call GoodResponse for every response except
                // for GetButton responses since they are unsolicited and a 
                // false good response is sent to the message bus
                if (!(r is ResponseButtonState))
                    this.comm.GoodResponse();
                
                // clear the saved out
                this.lastOut = null;

                // Checked after every reply because the model can become initialized on any of
                // them. Once set, this block is skipped until the next Reinitialize.
                if (!this.initialized)
                {
                    // look for the initialized
                    if ((this.device != null) && this.device.IsInitialized())
                    {
                        // mark initialized and stop initializing
                        this.initialized = true;
                        // Raised before StartAsync so subscribers learn of initialization even if
                        // StartAsync throws into the catch below.
                        this.UpdateInitialized();

                        // Clearing initializing here means a later heartbeat would call
                        // GetInitialized again, but it only does so after the next Reinitialize
                        // clears initialized.
                        this.initializing = false;

                        // on initialization, start polling for unsolicited events
                        if (this.device != null)
                        {
                            // The local address and port are handed over so the model can receive
                            // unsolicited traffic. This happens once per cycle.
                            this.device.StartAsync(this.localIP, this.localPort);
                        }
                    }
                }
                    
            }
            catch (Exception e)
            {
                // Any handler or parser exception ends up here. GoodResponse may then be skipped
                // for that reply.
                UpdateDebug(String.Format("ProcessResponse.Exception.{0}", e.Message));
            }
            finally
            {
                // Runs on both paths, so a reply can never leave lastOut set.
                this.lastOut = null;
            }
        }

        /// <summary>
        /// Lets other components write through this instance's debug gate and IP prefix.
        /// </summary>
        public void Debug(string message)
        {
            this.UpdateDebug(message);
        }

        /// <summary>
        /// Queues a command at the caller's priority, with no model or initialization check.
        /// </summary>
        public void ForwardMessage(Command message, ushort priority)
        {
            try
            {
                if (this.comm != null)
                {
                    this.comm.Enqueue(message, priority);
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ForwardMessage.Exception.{0}", e.Message));
            }
        }

        // response handlers

        private void ProcessHeartbeatResponse(ResponseHeartbeat response)
        {
            // Heartbeat replies are the trigger for initialization. GetInitialized does nothing
            // while a sequence is already running.
            try
            {
                // process heartbeat
                this.UpdateDebug("ProcessHeartbeatResponse");
                
                // trigger initialize when processing heartbeat
                this.GetInitialized();
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessHeartbeatResponse.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Every handler below follows the same pattern: write the reply into the model's state
        /// object, then publish that object only once it reports initialized, so partly filled
        /// state stays hidden. With a null reply, nothing is written but the event can still fire.
        /// With no model selected, the state getter throws and the catch logs it.
        /// </summary>
        private void ProcessAddressResponse(ResponseAddress response)
        {
            try
            {
                this.UpdateDebug("ProcessAddressResponse");
                AddressState state = this.device.GetAddressState();
                if (response != null)
                {
                    // Only the switch address comes from the reply; the IP part was set locally in
                    // Reinitialize.
                    state.SetSwitchAddress(response.GetAddress());
                }

                // update the address state
                if (state.IsInitialized())
                {
                    this.UpdateAddressInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessAddressResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessArmResponse(ResponseArm response)
        {
            try
            {
                this.UpdateDebug("ProcessArmResponse");
                ArmState state = this.device.GetArmState();
                if (response != null)
                {
                    // Arm state is a single value per unit, overwritten by each reply.
                    state.SetState(response.GetState());
                }
            
                // update them arm state
                if (state.IsInitialized())
                {
                    this.UpdateArmInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessArmResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessPhantomResponse(ResponsePhantom response)
        {
            try
            {
                this.UpdateDebug("ProcessPhantomResponse");
                PhantomsState state = this.device.GetPhantomState();
                if (response != null)
                {
                    // Updates only the channel named in the reply; other channels keep their
                    // stored values.
                    state.SetState(response.GetChannel(), response.GetState());
                }

                // update the phantom state
                if (state.IsInitialized())
                {
                    this.UpdatePhantomInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessPhantomResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessPhantomListResponse(ResponsePhantomList response)
        {
            try
            {
                this.UpdateDebug("ProcessPhantomListResponse");
                PhantomsState state = this.device.GetPhantomState();
                if (response != null)
                {
                    // Channels are 1-based and the bound is inclusive: a count of 4 writes
                    // channels 1 to 4, and a count of 0 writes nothing.
                    for (ushort i = 1; i <= response.GetCount(); i++)
                    {
                        state.SetState(i, response.GetState(i));
                    }
                }

                // update the phantom state
                if (state.IsInitialized())
                {
                    this.UpdatePhantomInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessPhantomListResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedStateResponse(ResponseLedState response)
        {
            try
            {
                this.UpdateDebug("ProcessLedStateResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // One reply carries all three colors for a single channel, so all three are
                    // written before the single event.
                    state.SetState(response.GetChannel(), ColorMap.RED, response.GetState(ColorMap.RED));
                    state.SetState(response.GetChannel(), ColorMap.GREEN, response.GetState(ColorMap.GREEN));
                    state.SetState(response.GetChannel(), ColorMap.BLUE, response.GetState(ColorMap.BLUE));
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedStateResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedColorStateResponse(ResponseLedColorState response)
        {
            try
            {
                this.UpdateDebug("ProcessLedColorStateResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // Only the one color named in the reply changes; the other two colors of that
                    // channel are kept.
                    state.SetState(response.GetChannel(), response.GetColor(), response.GetState());
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedColorStateResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedColorStateListResponse(ResponseLedColorStateList response)
        {
            try
            {
                this.UpdateDebug("ProcessLedColorStateListResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    for (ushort i = 1; i <= response.GetCount(); i++)
                    {
                        // List entries whose color the reply cannot provide are skipped instead of
                        // being stored.
                        ColorMap color = response.GetColor(i);
                        if (color != null)
                        {
                            state.SetState(i, color, response.GetState(i));
                        }
                    }
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedColorStateListResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedColorBrightnessResponse(ResponseLedColorBrightness response)
        {
            try
            {
                this.UpdateDebug("ProcessLedColorBrightnessResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // Brightness for one channel and one color, using the same LedsState object as
                    // the on/off state.
                    state.SetBrightness(response.GetChannel(), response.GetColor(), response.GetValue());
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedColorBrightnessResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedColorBrightnessListResponse(ResponseLedColorBrightnessList response)
        {
            try
            {
                this.UpdateDebug("ProcessLedColorBrightnessListResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // Entry i is written to channel i, so list positions stand for channel numbers
                    // starting at 1.
                    for (ushort i = 1; i <= response.GetCount(); i++)
                    {
                        ColorMap color = response.GetColor(i);
                        if (color != null)
                        {
                            state.SetBrightness(i, color, response.GetValue(i));
                        }
                    }
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedColorBrightnessListResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedColorBrightnessGroupResponse(ResponseLedColorBrightnessGroup response)
        {
            try
            {
                this.UpdateDebug("ProcessLedColorBrightnessGroupResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // A group reply gives red, green and blue brightness for one channel in
                    // separate fields.
                    state.SetBrightness(response.GetChannel(), ColorMap.RED, response.GetRed());
                    state.SetBrightness(response.GetChannel(), ColorMap.GREEN, response.GetGreen());
                    state.SetBrightness(response.GetChannel(), ColorMap.BLUE, response.GetBlue());
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedColorBrightnessGroupResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedColorBrightnessGroupListResponse(ResponseLedColorBrightnessGroupList response)
        {
            try
            {
                this.UpdateDebug("ProcessLedColorBrightnessGroupListResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // For each channel from 1 to the count, the three group values are written to
                    // that channel.
                    for (ushort i = 1; i <= response.GetCount(); i++)
                    {
                        state.SetBrightness(i, ColorMap.RED, response.GetRed(i));
                        state.SetBrightness(i, ColorMap.GREEN, response.GetGreen(i));
                        state.SetBrightness(i, ColorMap.BLUE, response.GetBlue(i));
                    }
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedColorBrightnessGroupListResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedBrightnessResponse(ResponseLedBrightness response)
        {
            try
            {
                this.UpdateDebug("ProcessLedBrightnessResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // The channel is read once and reused for all three colors.
                    ushort index = response.GetChannel();
                    state.SetBrightness(index, ColorMap.RED, response.GetBrightness(ColorMap.RED));
                    state.SetBrightness(index, ColorMap.GREEN, response.GetBrightness(ColorMap.GREEN));
                    state.SetBrightness(index, ColorMap.BLUE, response.GetBrightness(ColorMap.BLUE));
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedBrightnessResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessLedBrightnessListResponse(ResponseLedBrightnessList response)
        {
            try
            {
                this.UpdateDebug("ProcessLedBrightnessListResponse");
                LedsState state = this.device.GetLedState();
                if (response != null)
                {
                    // This list type uses GetLedCount rather than GetCount, with per-color lookups
                    // for each channel.
                    for (ushort i = 1; i <= response.GetLedCount(); i++)
                    {
                        state.SetBrightness(i, ColorMap.RED, response.GetLedBrightness(i, ColorMap.RED));
                        state.SetBrightness(i, ColorMap.GREEN, response.GetLedBrightness(i, ColorMap.GREEN));
                        state.SetBrightness(i, ColorMap.BLUE, response.GetLedBrightness(i, ColorMap.BLUE));
                    }
                }

                // update the LED state
                if (state.IsInitialized())
                {
                    this.UpdateLedInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedBrightnessListResponse.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// One reply updates two state objects. Each is published separately, and unlike the other
        /// handlers both events sit inside the null check, so a null reply publishes nothing.
        /// </summary>
        private void ProcessLedAndSwitchStateListResponse(ResponseLedAndSwitchStateList response)
        {
            try
            {
                UpdateDebug("ProcessLedAndSwitchStateListResponse");
                LedsState ledState = this.device.GetLedState();
                SwitchesState switchState = this.device.GetSwitchState();
                if (response != null)
                {
                    // update the LED states
                    for (ushort i = 1; i <= response.GetLedCount(); i++)
                    {
                        ledState.SetState(i, ColorMap.RED, response.GetLedState(i, ColorMap.RED));
                        ledState.SetState(i, ColorMap.GREEN, response.GetLedState(i, ColorMap.GREEN));
                        ledState.SetState(i, ColorMap.BLUE, response.GetLedState(i, ColorMap.BLUE));
                    }

                    // notify back
                    if (ledState.IsInitialized())
                    {
                        this.UpdateLedInfo();
                    }

                    // update the Switch state
                    // switch are a more complicated multidimentional list from device to device we
                    // need a generic function to update all of them at once
                    for (ushort i = 1; i <= response.GetSwitchCount(); i++)
                    {
                        // Each switch can report a different number of pins. For example, switch
                        // counts of 2 with pin counts 3 and 1 write (1,1), (1,2), (1,3) and (2,1).
                        ushort switchPins = response.GetSwitchPinCount(i);
                        for (ushort j = 1; j <= switchPins; j++)
                            switchState.SetState(i, j, response.GetSwitchPinState(i, j));
                    }

                    // notify back
                    if (switchState.IsInitialized())
                    {
                        this.UpdateSwitchInfo();
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessLedAndSwitchStateListResponse.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// A load reply carries no state of its own here; a full poll is requested so every changed
        /// value returns through the other handlers.
        /// </summary>
        private void ProcessPresetLoadResponse(ResponsePresetLoad response)
        {

            try
            {
                this.UpdateDebug("ProcessPresetLoadResponse");
                if (response != null)
                {
                    // do a full poll when a load response comes in to get all states update
                    if (this.device != null)
                    {
                        if (this.device.IsInitialized())
                        {
                            // Skipped while the model is not initialized, so a load reply that
                            // arrives during startup does not trigger a poll.
                            this.device.PollFull();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessPresetLoadResponse.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// The saved preset number is published once and not kept, so UpdateAll never repeats it.
        /// </summary>
        private void ProcessPresetSaveResponse(ResponsePresetSave response)
        {
            try
            {
                this.UpdateDebug("ProcessPresetSaveResponse");
                if (response != null)
                {
                    // announce the saved preset back out
                    this.UpdatePresetSaved(response.GetPreset());
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessPresetSaveResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessAptResponse(ResponseApt response)
        {
            try
            {
                this.UpdateDebug("ProcessAptResponse");
                // APT is a single value, replaced by each reply.
                AptState state = this.device.GetAptState();
                if (response != null)
                {
                    state.SetState(response.GetState());
                }

                // update the APT state
                if (state.IsInitialized())
                {
                    this.UpdateAptInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessAptResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessTrackingResponse(ResponseTracking response)
        {
            try
            {
                this.UpdateDebug("ProcessTrackingResponse");
                // The stored value is later reduced to an integer by UpdateTrackingInfo.
                TrackingState state = this.device.GetTrackingState();
                if (response != null)
                {
                    state.SetState(response.GetState());
                }

                // update the tracking state
                if (state.IsInitialized())
                {
                    this.UpdateTrackingInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessTrackingResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessEQResponse(ResponseEQ response)
        {
            try
            {
                this.UpdateDebug("ProcessEQResponse");
                // EQ levels are kept per band in one state object.
                EQState state = this.device.GetEQState();
                if (response != null)
                {
                    EQMap kind = response.GetKind();
                    // The band kind's numeric value, cast to ushort, is the level index. For
                    // example, a kind with value 2 stores the reply value at index 2.
                    state.SetLevel((ushort)kind.value, response.GetValue());
                }

                // update the EQ state
                if (state.IsInitialized())
                {
                    this.UpdateEQInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessEQResponse.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Like a preset load, a defaults reply only triggers a full poll so the restored values
        /// come back as normal replies.
        /// </summary>
        private void ProcessDefaultsResponse(ResponseDefaults response)
        {
            try
            {
                this.UpdateDebug("ProcessDefaultsResponse");
                if (response != null)
                {
                    // do a full poll when a defaults response comes in to transmit update all states
                    if (this.device != null)
                    {
                        if (this.device.IsInitialized())
                        {
                            this.device.PollFull();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessDefaultsResponse.Exception.{0}", e.Message));
            }
        }

        private void ProcessNoiseSupResponse(ResponseNoiseSup response)
        {
            try
            {
                UpdateDebug("ResponseNoiseSup");

                // Noise suppression is a single value per unit, replaced by each reply.
                NoiseSupState state = this.device.GetNoiseSupState();
                if (response != null)
                {
                    state.SetState(response.GetState());
                }

                // update the Noise Sup state
                if (state.IsInitialized())
                {
                    this.UpdateNoiseSupInfo();
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessNoiseSupResponse.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Button replies are published at once, without any initialized check or stored state.
        /// ProcessResponse does not acknowledge them to the queue because they arrive unsolicited.
        /// </summary>
        private void ProcessButtonResponse(ResponseButtonState response)
        {
            try
            {
                this.UpdateDebug("ProcessButtonResponse");
                if (response != null)
                {
                    // Built from the reply's index and state for this single event only.
                    ButtonState state = new ButtonState(response.GetIndex(), response.GetState());
                    if (state != null)
                    {
                        if (this.OnButtonChange != null)
                        {
                            this.OnButtonChange(this, new ButtonStateEventArgs(state));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ProcessButtonResponse.Exception.{0}", e.Message));
            }
        }


        /// <summary>
        /// Creates the one-shot delay timer only if none exists. Callers go through
        /// RestartReinitTimer because a fired timer is still held in the field.
        /// </summary>
        private void StartReinitTimer()
        {
            try
            {
                if (this.reinitTimer == null)
                {
                    // The timer fires once after REINIT_TIME milliseconds and calls
                    // ReinitTimerEvent.
                    this.reinitTimer = new CTimer(new CTimerCallbackFunction(ReinitTimerEvent), Constants.REINIT_TIME);
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("StartReinitTimer.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Disposing cancels a pending reinit. Nulling the field lets StartReinitTimer create a new
        /// timer.
        /// </summary>
        private void StopReinitTimer()
        {
            try
            {
                if (this.reinitTimer != null)
                {
                    this.reinitTimer.Dispose();
                    this.reinitTimer = null;
                }
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("StopReinitTimer.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Stopping first means that a pending or already fired timer is always replaced, so the
        /// delay counts from this call.
        /// </summary>
        private void RestartReinitTimer()
        {
            try
            {
                this.StopReinitTimer();
                this.StartReinitTimer();
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("RestartReinitTimer.Exception.{0}", e.Message));
            }
        }

        /// <summary>
        /// Runs on the timer's thread and performs the same full Reinitialize as Reconnect.
        /// </summary>
        private void ReinitTimerEvent(object sender)
        {
            try
            {
                this.Reinitialize();
            }
            catch (Exception e)
            {
                UpdateDebug(String.Format("ReinitTimerEvent.Exception.{0}", e.Message));
            }
        }
    }
}
